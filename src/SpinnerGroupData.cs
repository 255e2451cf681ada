/*
 * Serializable settings for a spinner group, read from JSON by the constructor.
 */
using System;

[Serializable]
public class SpinnerGroupData
{
    private const string CLOCKWISE_KEY = "clockwise";
    private const string SIZE_KEY = "size";
    private const string ROW_KEY = "row";
    private const string COL_KEY = "col";

    public bool Clockwise;
    public int Size;
    public int Row;
    public int Col;

    /// <summary>
    /// Reads the direction flag and three integers from the "clockwise", "size", "row" and "col"
    /// keys.
    /// </summary>
    public SpinnerGroupData(JsonObject.JSON json)
    {
        Clockwise = json.ToBoolean(CLOCKWISE_KEY);
        Size = json.ToInt(SIZE_KEY);
        Row = json.ToInt(ROW_KEY);
        Col = json.ToInt(COL_KEY);
    }
}
