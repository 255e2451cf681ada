/*
 * Copies a level's drop settings from a BaseDrop. The constructor creates nine input flags and
 * then calls the virtual Read, so a subclass override already runs during construction.
 */
using LevelLoading;

public class BaseLevelDropData
{
    public int Quantity;
    public int MaxOnField;
    public int Period;
    public bool[] TargetInputs;
    public int OnFieldItems;
    public bool IsInfinity;
    
    public BaseLevelDropData(BaseDrop drop)
    {
        TargetInputs = new bool[9];
        Read(drop);
    }

    public virtual bool Read(BaseDrop drop)
    {
        // A disabled drop returns false and leaves every field at its default.
        if (drop.ability)
        {
            Period = drop.step;
            Quantity = drop.max;
            // A max of 0 is treated as an unlimited supply.
            IsInfinity = Quantity == 0;
            MaxOnField = drop.maxOnField;

            for (var i = 0; i < drop.targetInputs.Length; i++)
            {
                TargetInputs[i] = drop.targetInputs[i];
            }
            return true;
        }

        return false;
    }
}
