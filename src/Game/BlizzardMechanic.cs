/*
 * Grows each blizzard by one segment per step. InitializeBlizzards builds a controller for every
 * head blocker on the field. Execute then moves each live head onto a random neighbouring cell
 * that holds an allowed item and fills the vacated cell with a new part linked behind the head.
 * Initialize and Dispose register and remove the blizzard event handlers, and ResetDamageToggle
 * clears the damage flag on all controllers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EventHandlers;
using Zenject;

namespace Game
{
    public class BlizzardMechanic : BaseMechanic, IBlizzardMechanic
    {
        private readonly FieldRepository _field;
        private readonly IItemsFactory _itemsPool;
        private readonly IInstantiator _instantiator;

        /// <summary>
        /// Only items of these types can be overrun by a head; any other item blocks the cell.
        /// </summary>
        private static readonly List<ItemType> _availableMainItemsForMove;
        /// <summary>
        /// A cell with any of these substrates is never a target.
        /// </summary>
        private static readonly List<ItemType> _disabledSubstratesForMove;

        /// <summary>
        /// Filled by InitializeBlizzards; Execute walks it in order.
        /// </summary>
        private List<BlizzardController> _blizzards = new List<BlizzardController>();

        static BlizzardMechanic()
        {
            _availableMainItemsForMove = new List<ItemType>()
            {
                ItemType.Tile,
                ItemType.Bird,
                ItemType.DownItem,
                ItemType.Diamond,
                ItemType.Spirit,
                ItemType.Cookie
            };

            _disabledSubstratesForMove = new List<ItemType>()
            {
                ItemType.SpinnerCell
            };
        }

        public BlizzardMechanic(FieldRepository field, IItemsFactory itemsPool, IInstantiator instantiator)
        {
            _field = field;
            _itemsPool = itemsPool;
            _instantiator = instantiator;
        }

        public override MechanicType MechanicType => MechanicType.Blizzard;

        public override IEnumerator Execute()
        {
            bool anyItemMoved = false;

            foreach (var blizzard in _blizzards)
            {
                //Если близзард уже работал в этом ходу - убираем тоггл и пропускаем(т.к. между соседними эффекта быть не должно)
                if (blizzard.DamagedInThisMove)
                {
                    blizzard.DamagedInThisMove = false;
                    continue;
                }
                
                //Если близзард не жив - пропускаем
                if (!blizzard.IsAlive())
                {
                    continue;
                }
                
                var head = blizzard.GetHead();
                var coordsSource = head.Coords;
                // The head's old coordinates are kept because the new part is placed there after
                // the head moves.
                var targetCoords = GetTargetCoords(head);

                //Если нет итемов для сдвига - пропускаем
                if (targetCoords.Count == 0)
                {
                    continue;
                }
                
                //Приращиваем новую часть близзарда
                var coordsTarget = targetCoords[UnityEngine.Random.Range(0, targetCoords.Count)];

                // The field's blocker entry is moved before the head's own coordinates and view
                // are updated.
                _field.MoveBlocker(head, coordsTarget);
                head.Coords = coordsTarget;
                head.Move(coordsTarget);

                // The new part is created at the old head position, with a Prev link pointing to
                // the head's new cell.
                var blizzardPart = _itemsPool.GetItem(ItemType.Blizzard, new BlizzardData(null,
                    new BlizzardLinkData(BlizzardLinkType.Prev, head.Coords)), coordsSource, ItemInitializationType.AtRuntime) as Blizzard;

                _field.AddAsBlocker(blizzardPart, blizzardPart.Coords);

                // Sharing the head's controller ties the part to the same blizzard, and the head's
                // Next link and facing then point back to the part.
                blizzardPart.BlizzardController = head.BlizzardController;
                head.Data.Next = new BlizzardLinkData(BlizzardLinkType.Next, blizzardPart.Coords);
                head.TurnAway(head.Data.Next.Coords);
                
                // Inserting directly after the head keeps the chain ordered with the head first.
                blizzard.InsertPartAfterHead(blizzardPart);

                anyItemMoved = true;
            }
    
            // The pause covers the head moves and is skipped when no blizzard grew.
            if (anyItemMoved)
            {
                yield return new WaitForSeconds(0.6f);
            }
            
            WasCompleted = true;
        }

        public override void Initialize()
        {
            base.Initialize();
            EventSubscriptions.Add<global::EventHandlers.Blizzard.FieldInitializedEventHandler>();
            EventSubscriptions.Add<global::EventHandlers.Blizzard.FieldHasBeenChangedHandler>();
        }

        public override void Dispose()
        {
            base.Dispose();
            EventSubscriptions.Remove<global::EventHandlers.Blizzard.FieldInitializedEventHandler>();
            EventSubscriptions.Remove<global::EventHandlers.Blizzard.FieldHasBeenChangedHandler>();
        }

        /// <summary>
        /// Each head found on the field gets its own controller from the instantiator, which
        /// gathers the rest of its parts. The new controllers are appended to _blizzards.
        /// </summary>
        public void InitializeBlizzards()
        {
            var blizzards = _field.GetAllBlockers<Blizzard>(ItemType.Blizzard);

            var allBlizzardsHeads = blizzards.FindAll(c => c.IsHead);
            
            foreach (var head in allBlizzardsHeads)
            {
                var blizzardController = _instantiator.Instantiate<BlizzardController>();
                blizzardController.InitializeParts(head);
                
                _blizzards.Add(blizzardController);
            }
        }

        public void ResetDamageToggle()
        {
            _blizzards.ForEach(c => c.ResetDamageToggle());
        }
        
        /// <summary>
        /// Checks the 3x3 block around the head and skips off-field rows and columns and any cell
        /// that IsNearby rejects. It keeps cells holding an allowed item that is not under a hiding
        /// blocker, not in a hole and not on a SpinnerCell substrate. An empty result leaves the
        /// head in place this step.
        /// </summary>
        private List<ItemCoords> GetTargetCoords(Blizzard head)
        {
            var result = new List<ItemCoords>();

            Cell cell;

            for (int i = head.Coords.I - 1; i <= head.Coords.I + 1; i++)
            {
                if (!_field.IsCorrectCoord(i))
                {
                    continue;
                }

                for (int j = head.Coords.J - 1; j <= head.Coords.J + 1; j++)
                {
                    if (!_field.IsCorrectCoord(j))
                    {
                        continue;
                    }

                    if (!head.Coords.IsNearby(new ItemCoords(i, j)))
                    {
                        continue;
                    }
                    cell = _field.GetCell(i, j);

                    if (cell.Item == null || cell.IsUnderHidingBlocker() || cell.IsAnyHole() ||
                        !_availableMainItemsForMove.Contains(cell.Item.ItemType))
                    {
                        continue;
                    }

                    if (cell.Substrate.Any(substrate => _disabledSubstratesForMove.Contains(substrate.Key)))
                    {
                        continue;
                    }

                    // The item's own coordinates are returned for the cell.
                    result.Add(_field.GetCell(i, j).Item.Coords);
                }
            }

            return result;
        }
    }
}
