/*
 * Counts the items handled during a level and turns them into tree quest progress when the level
 * ends. Each CheckTask event raises one of several static counters, for tiles by color, yeti by
 * type, birds, diamonds or petards. A WinWindowRequested or GameLostEvent then calls SendProgress.
 * SendProgress reports each non-zero counter to the data controller, resets the counters to zero
 * and writes the data. Because the counters are static, they are shared by all instances and keep
 * accumulating until the next win or loss.
 */
using TreeData;
using Events;
using Events.GameEvents;
using Zenject;
using System;
using System.Collections.Generic;

namespace EventHandlers.TreeQuests
{
    public class TreeItemsQuestsHandler : IEventHandler<CheckTask>, IEventHandler<WinWindowRequested>, IEventHandler<GameLostEvent>, IEventHandler<dummyEvent>
    {
        [Inject] private readonly ITree17DataController _dataController;

        /// <summary>
        /// Only colors listed here get their own counter, and any counts every colored tile, so any
        /// is always at least as large as each single color.
        /// </summary>
        private static Dictionary<ItemColor, int> tiles = new Dictionary<ItemColor, int>()
        {
            {ItemColor.blue,   0},
            {ItemColor.green,  0},
            {ItemColor.red,    0},
            {ItemColor.yellow, 0},
            {ItemColor.purple, 0},
            {ItemColor.orange, 0},
            {ItemColor.any,    0}
        };
        private static Dictionary<YetiType, int> yeti = new Dictionary<YetiType, int>()
        {
            {YetiType.Regular, 0},
            {YetiType.Chief,   0},
        };
        /// <summary>
        /// These three counters, like the dictionaries above, are reset only inside SendProgress.
        /// </summary>
        private static int birds = 0;
        private static int diamonds = 0;
        private static int petards = 0;

        public void Handle(CheckTask @event)
        {
            BaseItem item = @event.Item;
            // Only continues when item converts to true. Each case checks both ItemType and the
            // runtime class, so an item whose type tag and class disagree is not counted.
            if (item) {
                switch (item.ItemType)
                {
                    case ItemType.Tile:
                        if (item is Tile)
                        {
                            var colorableItem = item.GetColorableProperty();
                            if (colorableItem != null)
                            {
                                ItemColor color = colorableItem.Color;
                                // The any counter rises for every colored tile before the color
                                // lookup, so a tile whose color has no key still counts toward
                                // any.
                                tiles[ItemColor.any]++;
                                if (tiles.ContainsKey(color))
                                {
                                    tiles[color]++;
                                }
                            }
                        }
                        break;

                    case ItemType.Yeti:
                        if (item is Yeti)
                        {
                            YetiType type = (item as Yeti).Data.Type;
                            // A YetiType without a key is skipped, so only Regular and Chief are
                            // counted.
                            if (yeti.ContainsKey(type))
                            {
                                yeti[type]++;
                            }
                        }
                        break;

                    case ItemType.Bird:
                        if (item is Bird)
                        {
                            birds++;
                        }
                        break;

                    case ItemType.Diamond:
                        if(item is Diamond)
                        {
                            diamonds++;
                        }
                        break;

                    case ItemType.Petard:
                        if(item is Petard)
                        {
                            petards++;
                        }
                        break;
                }
            }
        }

        public void Handle(WinWindowRequested @event)
        {
            SendProgress();
        }

        public void Handle(GameLostEvent @event)
        {
            SendProgress();
        }

        private void SendProgress()
        {
            // tiles that have quests
            List<ItemColor> keys = new List<ItemColor>(tiles.Keys);
            foreach(ItemColor key in keys)
            {
                if (tiles[key] > 0)
                {
                    // Each color maps by its distance from ItemColor.any. For any itself the
                    // offset is 0, giving SmashBlue; a color k steps before any in the enum
                    // becomes the quest type k steps before SmashBlue.
                    global::Tree.TreeQuestType questType = (global::Tree.TreeQuestType)((int)global::Tree.TreeQuestType.SmashBlue - ((int)ItemColor.any - (int)key));
                    _dataController.QuestProgress(questType, tiles[key]);
                    // A color is reset only when it had progress; zero counters are skipped and
                    // left at zero.
                    tiles[key] = 0;
                }
            }

            if (yeti[YetiType.Regular] > 0)
            {
                _dataController.QuestProgress(global::Tree.TreeQuestType.Yeti, yeti[YetiType.Regular]);
            }

            if (yeti[YetiType.Chief] > 0)
            {
                _dataController.QuestProgress(global::Tree.TreeQuestType.Chiefs, yeti[YetiType.Chief]);
            }
            // Both yeti counters are reset together after reporting, whether or not either was
            // reported.
            yeti[YetiType.Regular] = yeti[YetiType.Chief] = 0;

            if(birds > 0)
            {
                _dataController.QuestProgress(global::Tree.TreeQuestType.Birds, birds);
            }

            if(diamonds > 0)
            {
                _dataController.QuestProgress(global::Tree.TreeQuestType.Diamonds, diamonds);
            }

            if (petards > 0)
            {
                _dataController.QuestProgress(global::Tree.TreeQuestType.Petards, petards);
            }

            // These counters are reset even when zero. WriteData below then persists the progress
            // recorded through QuestProgress, which does not write by itself.
            diamonds = petards = birds = 0;

            _dataController.WriteData();
        }

        /// <summary>
        /// Empty handler; incoming dummyEvent instances are accepted and ignored.
        /// </summary>
        public void Handle(dummyEvent @event)
        {
        }
    }
}
