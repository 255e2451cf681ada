/*
 * Params for a post request: ppid, type, name, and a list of strings whose key depends on the
 * message type fixed at construction.
 */
using System.Collections.Generic;
using JsonObject;

public class PostServerMessageParams
{
    public string ppid;
    public string type;
    public string name;
    public List<string> @params;
    
    private const string PPID_KEY = "ppid";
    private const string TYPE_KEY = "type";
    private const string NAME_KEY = "name";
    private const string PARAMS_KEY = "params";
    private const string PPIDS_KEY = "ppids";
    private PostMessageType _messageType;

    public PostServerMessageParams(PostMessageType messageType)
    {
        @params = new List<string>();
        _messageType = messageType;
    }
    
    public JSON ToJsonObject()
    {
        var result = new JSON();
        
        result.fields.Add(PPID_KEY,ppid);
        result.fields.Add(TYPE_KEY,type);
        // A LivesGift message sends the list under "ppids" and every other type sends it under
        // "params"; e.g. two ids with LivesGift give "ppids": [id1, id2].
        result.fields.Add(_messageType != PostMessageType.LivesGift ? PARAMS_KEY : PPIDS_KEY, @params.ToArray());
        result.fields.Add(NAME_KEY,name);
        
        return result;
    }
}
