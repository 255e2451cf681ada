/*
 * Base for generators that decide whether a special item may drop into a field cell. It counts
 * down a period of generated items reported by the items generator; subclasses check the counter
 * and reset it after each drop. Initialize subscribes to that event and Dispose removes the
 * subscription.
 */
using UnityEngine;

public abstract class BaseDropGenerator
{
    protected readonly IItemsGenerator _itemsGenerator;
    protected readonly FieldRepository _fieldRepository;
    protected readonly IItemsFactory _itemsFactory;
    protected int _itemsCountForNextGeneration;

    public BaseDropGenerator(IItemsGenerator itemsGenerator, FieldRepository fieldRepository,
        IItemsFactory itemsFactory)
    {
        _itemsGenerator = itemsGenerator;
        _fieldRepository = fieldRepository;
        _itemsFactory = itemsFactory;
    }

    public abstract BaseItem TryToGenerate(ItemCoords coords, Vector3 position);

    /// <summary>
    /// Starts the countdown at data.Period. Pair each call with one Dispose, since every call adds
    /// another subscription.
    /// </summary>
    public virtual void Initialize(BaseLevelDropData data)
    {
        _itemsGenerator.OnItemGenerated += OnItemGenerated;
        _itemsCountForNextGeneration = data.Period;
    }

    public virtual void Dispose()
    {
        _itemsGenerator.OnItemGenerated -= OnItemGenerated;
    }

    protected virtual void OnItemGenerated(BaseItem item)
    {
        // Stops at zero so the countdown never goes below it; zero is the value the subclasses
        // treat as the period having elapsed.
        if (_itemsCountForNextGeneration == 0)
        {
            return;
        }

        _itemsCountForNextGeneration--;
    }
}
