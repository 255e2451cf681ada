/*
 * Handles GenerateRandomSuperTilesRequested by visiting every cell of the FIELD_SIZE square and
 * randomly upgrading plain tiles to super types. It skips cells under blockers, empty cells, items
 * without a superable part and items that are already super, so existing super items are never
 * rerolled.
 */
using Events.GameEvents;
using UnityEngine;

namespace EventHandlers.GameEventHandlers
{
    public class GenerateRandomSuperTiles : IEventHandler<GenerateRandomSuperTilesRequested>
    {
        private readonly FieldRepository _fieldRepository;

        public GenerateRandomSuperTiles(FieldRepository fieldRepository)
        {
            _fieldRepository = fieldRepository;
        }

        public void Handle(GenerateRandomSuperTilesRequested eventMessage)
        {
            for (int i = 0; i < Constants.FIELD_SIZE; i++)
            {
                for (int j = 0; j < Constants.FIELD_SIZE; j++)
                {
                    if (_fieldRepository.Cells[i, j].IsUnderBlockers()) continue;
                    BaseItem item = _fieldRepository.Cells[i, j].Item;
                    if (item == null) continue;
                    ISuperable superable = item.GetSuperableProperty();
                    if (superable == null || superable.SuperType != SuperType.Simple) continue;
                    // The integer overload of Random.Range excludes its upper bound, so the roll
                    // runs from 0 to 8. Values 0 to 3 pick Cross, LongHorizontal, LongVertical or
                    // SuperLong, a 1 in 9 chance each. Values 4 to 8 leave the item Simple, a 5 in
                    // 9 chance.
                    switch (Random.Range(0, 9))
                    {
                        case 0:
                            {
                                superable.SetSuperType(SuperType.Cross, SuperTypeSetReason.ChangeInCombination);
                            }
                            break;
                        case 1:
                            {

                                superable.SetSuperType(SuperType.LongHorizontal, SuperTypeSetReason.ChangeInCombination);
                            }
                            break;
                        case 2:
                            {
                                superable.SetSuperType(SuperType.LongVertical, SuperTypeSetReason.ChangeInCombination);
                            }
                            break;
                        case 3:
                            {
                                superable.SetSuperType(SuperType.SuperLong, SuperTypeSetReason.ChangeInCombination);
                            }
                            break;
                    }
                }
            }
        }
    }
}
