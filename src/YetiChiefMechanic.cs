/*
 * Reuses the yeti movement of YetiMechanic but selects only Chief yetis, then marks the step
 * complete.
 */
using System.Collections;
using System.Collections.Generic;

public class YetiChiefMechanic : YetiMechanic
{
    public YetiChiefMechanic(FieldRepository fieldRepository, ItemsPriority itemsPriority)
        : base(fieldRepository, itemsPriority)
    {
    }

    public override MechanicType MechanicType
    {
        get
        {
            return MechanicType.YetiAlpha;
        }
    }

    public override IEnumerator Execute()
    {
        // Regular yetis are left out here, unlike in the base Execute.
        List<Yeti> yetis = GetYeti(new List<YetiType>() { YetiType.Chief });

        yield return MoveYeti(yetis).Execute();
        WasCompleted = true;
    }
}
