/*
 * Base class for data that round-trips through a JSON string. Subclasses override FromJSON and
 * ToJSON, and the public string methods wrap those two overrides.
 */
using JsonObject;

/// <summary>
/// New scheme data.
/// </summary>
public class NewSchemeData {
    private int _build = 0;
    private string _dataName = string.Empty;
    
    protected NewSchemeData ( int build, string name, int secretKey ) {
        _build = build;
        _dataName = name;
        SecretKey = secretKey;
    }
    
    protected string REG_KEY {
        // Joins the build number and the name as text, so build 3 with name "user" gives "3user".
        get { return _build + _dataName; }
    }

    #region ToFromJsonString
    public void FromJsonString ( string jsonString ) {
        // Null or empty input returns before FromJSON runs, so the object keeps its current
        // values.
        if ( string.IsNullOrEmpty( jsonString ) ) return;

        FromJSON(new JSON(jsonString));
    }

    public string ToJsonString () {
        return ToJSON().serialized;
    }
    #endregion

    
    protected virtual void FromJSON ( JSON json ) { }
    protected virtual JSON ToJSON () { return new JSON(); }

    public int SecretKey { get; private set; }
}
