/*
 * Describes one level goal by task type, subtype, quantity and key, and reports every assignment
 * to IsUnknownMode through OnUnknownModeChanged; subclasses parse SubType and override Clone.
 */
#region Using Directives

using System;

#endregion

[Serializable]
public class LevelTarget
{
    public TaskType Type;
    public string SubType;
    public int Quantity;
    public string Key;

    public Action<bool> OnUnknownModeChanged;

    private bool _isUnknownMode;

    public LevelTarget(TaskType type, string subType, int quantity, string key, bool isUnkownMode)
    {
        Type = type;
        SubType = subType;
        Quantity = quantity;
        Key = key;
        // Goes through the property setter, but no handler can be attached yet, so construction
        // raises nothing.
        IsUnknownMode = isUnkownMode;
    }

    public bool IsUnknownMode
    {
        get
        {
            return _isUnknownMode;
        }
        set
        {
            _isUnknownMode = value;
            // Fires on every set, even when the value is unchanged.
            OnUnknownModeChanged?.Invoke(value);
        }
    }

    public virtual LevelTarget Clone()
    {
        // Handlers on OnUnknownModeChanged are not carried over to the clone.
        return new LevelTarget(Type, SubType, Quantity, Key, IsUnknownMode);
    }

    public override string ToString()
    {
        return string.Format("{0}({1}): {2}", Type, SubType, Quantity);
    }
}
