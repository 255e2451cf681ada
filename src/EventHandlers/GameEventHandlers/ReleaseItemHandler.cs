/*
 * Releases an item in two separate steps. The field repository drops the item as soon as the
 * message is handled. The items factory gets the item back only after the message's ReleaseDelay,
 * measured in seconds by WaitForSeconds, inside a coroutine started with Execute.
 */
using System.Collections;
using EventHandlers;
using Events.GameEvents;
using Game;
using UnityEngine;
using Utils;

namespace EventHandlers.GameEventHandlers
{
    public class ReleaseItemHandler : IEventHandler<ReleaseItem>
    {
        #region Variables

        private readonly IItemsFactory _itemsFactory;
        private readonly FieldRepository _fieldRepository;

        #endregion

        #region Constructor
        public ReleaseItemHandler(IItemsFactory itemsFactory, FieldRepository fieldRepository)
        {
            _itemsFactory = itemsFactory;
            _fieldRepository = fieldRepository;
        }
        #endregion

        #region Event Handling
        public void Handle(ReleaseItem eventMessage)
        {
            _fieldRepository.RemoveItem(eventMessage.Item);
            HandleCoroutine(eventMessage).Execute();
        }

        private IEnumerator HandleCoroutine(ReleaseItem eventMessage)
        {
            yield return new WaitForSeconds(eventMessage.ReleaseDelay);
            _itemsFactory.ReleaseItem(eventMessage.Item);
        }
        #endregion
    }
}
