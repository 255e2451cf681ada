using System.Collections.Generic;
using GameEvents = Events.GameEvents;

/// <summary>
/// Joins the four parts of one wreath: every hit on a part takes one level off all parts, and the
/// hit that reaches zero removes the whole wreath, counting it once for the task and score.
/// </summary>
public class WreathController
{
    private readonly List<Wreath> _parts = new List<Wreath>();

    public void AddPart(Wreath part)
    {
        _parts.Add(part);
    }

    /// <summary>
    /// Only the hit part reports ItemDamaged; the other parts leave through ReleaseItem, so the
    /// destroy controller still gets one report per hit.
    /// </summary>
    public void Damage(Wreath damagedPart)
    {
        _parts.ForEach(c => c.DecreaseLevel());

        SoundController.Play(GetDamageSound(damagedPart.Level));

        if (damagedPart.Level > 0)
        {
            EventPublisher.Publish(new GameEvents.ItemDamaged(damagedPart, false));
        }
        else
        {
            foreach (Wreath part in _parts)
            {
                if (part != damagedPart)
                    EventPublisher.Publish(new GameEvents.ReleaseItem(part));
            }
            _parts.Clear();

            EventPublisher.Publish(new GameEvents.CheckTask(damagedPart));
            EventPublisher.Publish(new GameEvents.ItemDamaged(damagedPart, true));
        }

        EventPublisher.Publish(new GameEvents.ItemLevelChanged());
    }

    /// <summary>
    /// Decorations come off in sound order: ribbons, then bows, and the bell rings when the wreath
    /// goes.
    /// </summary>
    private SoundType GetDamageSound(int level)
    {
        switch (level)
        {
            case 2:
                return SoundType.g_wreath_ribbons;
            case 1:
                return SoundType.g_wreath_bows;
            default:
                return SoundType.g_wreath_bell;
        }
    }
}
