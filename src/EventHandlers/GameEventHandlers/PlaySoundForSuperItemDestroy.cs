/*
 * Plays an explosion sound when a super item is destroyed, choosing the clip from the item's super
 * type. No sound plays for damage that does not destroy the item, for items without a superable
 * property, or for super types other than the four listed.
 */
using EventHandlers;
using Events.GameEvents;
using UnityEngine;

namespace EventHandlers.GameEventHandlers
{
    public class PlaySoundForSuperItemDestroy : IEventHandler<ItemDamaged>
    {
        public void Handle(ItemDamaged eventMessage)
        {
            if (eventMessage.IsDestroyed)
            {
                var superableProperty = eventMessage.Item.GetSuperableProperty();
                if(superableProperty == null)
                    return;

                // For example, a destroyed item whose SuperType is LongVertical plays
                // g_bomb_vlong_explode. SoundController is called statically, not injected.
                switch (superableProperty.SuperType)
                {
                    case SuperType.LongHorizontal:
                        SoundController.Play(SoundType.g_bomb_hlong_explode);
                        break;
                    case SuperType.LongVertical:
                        SoundController.Play(SoundType.g_bomb_vlong_explode);
                        break;
                    case SuperType.SuperLong:
                        SoundController.Play(SoundType.g_bomb_slong_explode);
                        break;
                    case SuperType.Cross:
                        SoundController.Play(SoundType.g_bomb_cross_explode);
                        break;
                }
            }
        }
    }
}
