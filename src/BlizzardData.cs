using Game;

/// <summary>
/// Данные о лавине
/// </summary>
public class BlizzardData : BaseItemData
{
    /// <summary>
    /// Часть лавины, следующая за текущей
    /// </summary>
    public BlizzardLinkData Next;

    /// <summary>
    /// Часть лавины, предыдущая текущей
    /// </summary>
    public BlizzardLinkData Prev;

    /// <summary>
    /// Инициализация с конкретными параметрами
    /// </summary>
    /// <param name="next">Часть лавины, следующая за текущей</param>
    /// <param name="prev">Часть лавины, предыдущая текущей</param>
    public BlizzardData(BlizzardLinkData next, BlizzardLinkData prev)
    {
        // Next and Prev are stored as given; nothing is set on the neighbouring parts.
        ItemType = ItemType.Blizzard;
        Next = next;
        Prev = prev;
    }
}
