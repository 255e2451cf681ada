/*
 * Generates items, reporting each one through OnItemGenerated, and resets column heights.
 */
using System;

public interface IItemsGenerator
{
    Action<BaseItem> OnItemGenerated { get; set; }
    bool GenerateItems();
    void ResetColumnHeights();
}
