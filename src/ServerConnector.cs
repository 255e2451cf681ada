/*
 * Sends string messages to the selected game server. Each message is UTF-8 encoded as a POST body,
 * wrapped with its callback in a ManagedRequestData, and queued on the RequestController.
 */
using System;
using System.Text;
using Data;

public class ServerConnector
{
    private const string PRODUCT_SERVER_URL = "https://game-prod.example/";
	private const string TEST_A_SERVER_URL = "http://game-test-a.example/";
	private const string TEST_B_SERVER_URL = "http://game-test-b.example/";

    private ServerPicked _server;

    public RequestController _requestController;

    private string _serverUrl = PRODUCT_SERVER_URL;

    public ServerConnector( RequestController requestController )
    {
        this._requestController = requestController;
    }

	public ServerPicked Server
	{
		get
		{
			return this._server;
		}
		set
		{
			this._server = value;

			// Unknown values fall back to the production URL, which is also the URL used before
			// Server is ever set.
			switch ( this.Server )
			{
			    case ServerPicked.TestAServer:
					this._serverUrl = TEST_A_SERVER_URL;
				    break;
			    case ServerPicked.TestBServer:
					this._serverUrl = TEST_B_SERVER_URL;
				    break;
			    case ServerPicked.ProductServer:
			    default:
					this._serverUrl = PRODUCT_SERVER_URL;
				    break;
			}	
		}
	}

	public string SERVER_URL
    {
        get
        {
            return this._serverUrl;
        }
    }

    public void Send( string message, Action<string> callback )
    {
        var request = new ManagedRequestData();

        request.Request.url = this._serverUrl;
        request.Callback = callback;

        // The body is never null, so RequestObject always posts, even for an empty message.
        request.Request.postData = Encoding.UTF8.GetBytes( message );

        this._requestController.AddRequest ( request );
    }
}
