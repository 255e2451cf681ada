/*
 * Runs one WWW request and gives its callback one string: the response text, or an error constant
 * for no connection, an empty URL, an HTTP error, a timeout or a missing request. Send either
 * fails at once or records a start time, and Update polls while that time is set. Every outcome
 * ends in CloseRequest, which destroys the object, so each instance serves a single request.
 */
using System;
using UnityEngine;

public class RequestObject : MonoBehaviour
{
    public bool disposeRequest = false;
    public const string TIMEOUT_RESPONSE = "timeout";
    public const string NO_CONNECTION_RESPONSE = "no-connection";
    public const string HTTP_ERROR_RESPONSE = "server-error";
    public const string UNKNOWN_ERROR_RESPONSE = "unknown-error";
    public float timeOut = 30;
    private Action<string> _callback;
    private float sendStartTime;
    private WWW request;

    private void Start()
    {
       // Keeps the object through scene loads, so a request in flight outlives the scene changes
       // that ScenesController starts.
       GameObject.DontDestroyOnLoad(this.gameObject);
    }

    public void Send( RequestObjectData data, Action<string> callback = null )
    {
        this._callback = callback;
        // With no network reachable, the callback fires before Send returns and receives the
        // no-connection string.
        if ( Application.internetReachability != NetworkReachability.NotReachable )
        {
            if ( String.IsNullOrEmpty( data.url ) )
            {
                OnReqeustFailed( UNKNOWN_ERROR_RESPONSE );
            }
            else
            {
                StartRequest( data.url, data.postData );
            }
        }
        else
        {
            request = null;
            OnReqeustFailed( NO_CONNECTION_RESPONSE );
        }
    }

    private void StartRequest( string url, byte[] postData )
    {
        // A non-zero start time is what turns on polling in Update. A null body makes a GET;
        // otherwise the bytes are POSTed.
        sendStartTime = Time.realtimeSinceStartup;
        if ( postData != null )
        {
            request = new WWW( url, postData );
        }
        else
        {
            request = new WWW( url );
        }
    }

    public void CloseRequest()
    {
        // Zeroing the start time stops Update from polling. The WWW is disposed only when
        // disposeRequest is set.
        sendStartTime = 0;

        if ( request != null )
        {
            if ( disposeRequest )
            {
                request.Dispose();
            }
            request = null;
        }

        GameObject.Destroy( gameObject );
    }

    private void Update()
    {
        // With the default 30-second timeout, a request that started at 10 s and is still not done
        // at 40 s reports the timeout string.
        if ( sendStartTime > 0 )
        {
            if ( request != null )
            {
                if ( request.isDone )
                {
                    if ( !String.IsNullOrEmpty ( request.error ) )
                    {
                        Debug.LogError( request.error );
                        Debug.Log( request.url );

                        OnReqeustFailed( HTTP_ERROR_RESPONSE );
                    }
                    else
                    {
                        // Exceptions from the callback are logged, so CloseRequest still runs and
                        // the object is still destroyed.
                        try
                        {
                            if ( this._callback != null )
                            {
                               this._callback( request.text );
                               this._callback = null;
                            }
                        }
                        catch ( System.Exception e)
                        {
                            Debug.LogError( e );
                        }
                        CloseRequest();
                    }
                }
                else if ( Time.realtimeSinceStartup - sendStartTime >= timeOut )
                {
                    OnReqeustFailed( TIMEOUT_RESPONSE );
                }
            }
            else
            {
                OnReqeustFailed( UNKNOWN_ERROR_RESPONSE );
            }
        }
    }

    private void OnReqeustFailed( string error )
    {
        try
        {
            // Clearing the callback after the call keeps any single request from reporting twice.
            if ( this._callback != null )
            {
                this._callback( error );
                this._callback = null;
            }
        }
        catch ( System.Exception e )
        {
            Debug.LogError( e );
        }

        CloseRequest();
    }
}
