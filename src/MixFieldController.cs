/*
 * Shuffles the positions of every mixable item on the field and animates them to their new cells.
 * GetAllMixableItems collects items that sit in unblocked cells and carry the Mixerable property.
 * MixField plays a wind sound, randomly permutes those items' coordinates and writes each item
 * into its new cell. It then queues a move for each item and starts the move controller with the
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MixFieldController : IMixFieldController
{
    #region Constructors

    public MixFieldController(MixFieldView view, FieldRepository fieldRepository, IItemsMoveController itemsMoveController)
    {
        _view = view;
        _fieldRepository = fieldRepository;
        _itemsMoveController = itemsMoveController;
    }

    #endregion

    #region Private Fields

    private readonly MixFieldView _view;
    private readonly FieldRepository _fieldRepository;
    private readonly IItemsMoveController _itemsMoveController;

    #endregion

    #region Public Methods

    public void MixField(Action callback)
    {
        SoundController.Play(SoundType.g_bonus_wind);
        var mixableItems = GetAllMixableItems();
        var allCoords = mixableItems.Select(c => c.Coords);
        // Sorting by fresh Guids gives a random permutation of the same coordinates, so each old
        // cell is refilled by one of the mixed items and none keeps a stale reference; e.g. three
        // items at A, B, C might end at C, A, B.
        var resultCoords = allCoords.OrderBy(a => Guid.NewGuid()).ToList();
        for (var i = 0; i < mixableItems.Count; i++)
        {
            mixableItems[i].Coords = resultCoords[i];    
        }
        
        for (var i = 0; i < mixableItems.Count; i++)
        {
            var item = mixableItems[i];
            _fieldRepository.GetCell(item.Coords).Item = item;
            var moveInfo = new MoveInfo(item, resultCoords[i]);
            _itemsMoveController.AddItemToQueue(moveInfo);
        }
        _itemsMoveController.StartMove(callback, MovingType.Mixer);
    }

    #endregion

    #region Private Methods

    private List<BaseItem> GetAllMixableItems()
    {
        var mixableItems = new List<BaseItem>();
        for (int i = 0; i < Constants.FIELD_SIZE; i++)
        {
            for (int j = 0; j < Constants.FIELD_SIZE; j++)
            {
                var iCell = _fieldRepository.Cells[i, j];
                if (iCell.Item == null)
                {
                    continue;
                }
                if (iCell.IsUnderBlockers())
                {
                    continue;
                }
                if (!iCell.Item.HasProperty(ItemProperty.Mixerable))
                {
                    continue;
                }
                mixableItems.Add(iCell.Item);
            }
        }
        return mixableItems;
    }

    #endregion
}
