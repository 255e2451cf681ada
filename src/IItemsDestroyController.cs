/*
 * Destroys a container of combinations as a coroutine that calls back when done, reports each
 * destroyed item, and damages single items or nodes.
 */
using System;
using System.Collections;

public interface IItemsDestroyController
{
    Action<BaseItem> OnItemDestroyed { get; set; }
    bool IsDestroying { get; }
    IEnumerator Destroy(CombinationsContainer container, Action callback);
    void ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0f);
    void DamageNode(DestroyNode node);
}
