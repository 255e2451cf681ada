// The Map scene: what its scene file holds for MapInstaller; the prefabs the map loads (season
// backgrounds, the daily bonus days, the friends panel states) and the rewards panel's groups.
using System.Reflection;
using Map;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Map height 1920, levels from the bottom up, each MapOffset bringing its level to the
        /// middle of a 768 high screen.
        /// </summary>
        static void BuildMap()
        {
            var root = new GameObject("Map");
            var view = root.AddComponent<MapView>();
            var mapTransform = new GameObject("MapTransform").transform;
            mapTransform.SetParent(root.transform);
            view.Arrow.transform.SetParent(mapTransform);
            var arrowSprite = view.Arrow.gameObject.AddComponent<tk2dSprite>();
            view.TopRightButtons.TopY = 0;
            view.TopRightButtons.BottomY = -120;
            foreach (TextMeshController text in new[] { view.ComingSoonMessage, view.ClosedSeasonMessage, view.ComingSoonButton })
                text.transform.SetParent(view.ComingSoonGroup.transform);
            Localized(view.ComingSoonMessage, LangElement.ComingSoonMessage);
            Localized(view.ClosedSeasonMessage, LangElement.ClosedSeasonMessage);
            view.ComingSoonGroup.SetActive(false);

            for (int i = 0; i < 21; i++)
            {
                var node = new GameObject(i < 20 ? "Level" + i : "Paywall");
                node.transform.SetParent(mapTransform);
                float y = 100 + i * 85;
                node.transform.localPosition = new Vector3(i % 2 == 0 ? -150 : 150, y, 0);
                BaseLevelController level = i < 20 ? node.AddComponent<LevelController>() : (BaseLevelController)node.AddComponent<PaywallLevelController>();
                foreach (LevelState state in new[] { LevelState.Available, LevelState.Current, LevelState.Unavailable })
                    level.StatesData.Add(new StateData { LevelState = state, OutlineColor = Color.white, SpriteName = "Checkpoint" + state });
                for (int star = 0; i < 20 && star < 3; star++)
                    ((LevelController)level).Stars.Add(Add<tk2dSprite>(node.transform));
                view.Levels.Add(new MapView.LevelData { LevelController = level, MapOffset = 384 - y });
            }

            for (int index = 1; index <= 3; index++)
            {
                var bag = new GameObject("GiftsBag" + index).AddComponent<GiftsBagController>();
                bag.transform.SetParent(mapTransform);
                bag.GiftsBagIndex = index;
                bag.StarsLabel.transform.SetParent(bag.StarsGroup.transform);
                bag.StarsAmountLabel.transform.SetParent(bag.ToolTipObject.transform);
                Localized(bag.StarsAmountLabel, LangElement.GiftsBagToolTipText);
                bag.ToolTipObject.SetActive(false);
                view.GiftsBags.Add(bag);
            }

            var mover = new GameObject("MapMover").AddComponent<MapMover>();
            Set(mover, "_mapTransform", mapTransform);
            Set(mover, "_lerpSpeed", 10f);
            Set(mover, "_speedMul", 1f);
            Set(mover, "_maxCloudsOffset", 300f);
            Set(mover, "_minCloudsOffset", -300f);
            Set(mover, "_maxFadeOffset", 50f);
            foreach (CloudsType place in new[] { CloudsType.Top, CloudsType.Bottom })
            {
                var clouds = new GameObject(place + "Clouds").AddComponent<CloudsController>();
                int side = place == CloudsType.Top ? 1 : -1;
                Set(clouds, "_placeType", place);
                Set(clouds, "_arrowSprite", arrowSprite);
                Set(clouds, "_yWhenHiding", side * 900);
                Set(clouds, "_yWhenShowing", side * 500);
                Set(clouds, "_yWhenNextSeason", 0);
                Set(clouds, "_yWhenLastSeason", 0);
                Set(clouds, "_yStartWhenSwitchSeason", side * -900);
                Set(mover, place == CloudsType.Top ? "_topCloudsController" : "_bottomCloudsController", clouds);
            }

            Localized((TextMeshController)Get(new GameObject("LivesPanel").AddComponent<LivesController>(), "Full"), LangElement.FullLives);
            new GameObject("CoinsPanel").AddComponent<CoinsController>();
            new GameObject("BackgroundLoading").AddComponent<BackgroundLoadingView>();
            new GameObject("UIManager").AddComponent<tk2dUIManager>();

            // The hint that points at the tree button, its arrow beside the button.
            Tree.TreeTutor tutor = Tutor(view.TreeTutor, Tree.TutorType.Map);
            Set(tutor, "_arrowTF", TreeField<GameObject>(tutor, "_arrow").transform);
            Set(tutor, "_buttonTF", view.TreeButton.transform);
            Context(root, root.AddComponent<MapInstaller>(), false);
        }

        /// <summary>
        /// The offers in turn, the ones ActionsController opens: the novice, half price and double
        /// offers and the invite; a level click offers one after every third game.
        /// </summary>
        static void FillActions(ActionsView view)
        {
            view.Windows.AddRange(new[] { ActionWindowType.NoviceOffer, ActionWindowType.HalfPriceOffer, ActionWindowType.DoubleOffer, ActionWindowType.Invite });
            view.GamesCountBetweenOffers = 3;
        }

        /// <summary>
        /// Each season's background "SeasonBackgrounds/Season{n}" is a sprite collection whose
        /// first sprite is named after it.
        /// </summary>
        static void RegisterMapPrefabs()
        {
            for (int season = 0; season < 53; season++)
                UnityEngine.Resources.Prefabs["SeasonBackgrounds/Season" + season] = new[] { typeof(tk2dSpriteCollectionData) };
            UnityEngine.Resources.PrefabBuilt += AddMapPrefabParts;
        }

        /// <summary>
        /// A season background's sprite, a friends panel's states, and the daily bonus window's day
        /// cells DayNode1..7.
        /// </summary>
        static void AddMapPrefabParts(string path, GameObject prefab)
        {
            if (path.StartsWith("SeasonBackgrounds/"))
                prefab.GetComponent<tk2dSpriteCollectionData>().EnsureSprite(prefab.name);
            var friends = prefab.GetComponentInChildren<FriendsPanel>(true);
            if (friends != null)
                AddFriendsPanelStates(friends, WindowPrefabs[path]);
            if (path != "DailyBonusWindow")
                return;
            var nodesParent = (Transform)Get(Get(prefab.GetComponent<Windows.DailyBonusWindow>(), "NodeSpawner"), "NodesParent");
            for (int day = 0; day < Constants.EVERYDAY_GIFTS.Length; day++)
            {
                var node = Add<DailyBonusNode>(nodesParent);
                node.Day = day;
                node.gameObject.name = "DayNode" + (day + 1);
            }
        }

        /// <summary>
        /// The rewards panel's group for each RewardType: an icon sprite and a count label.
        /// </summary>
        static void AddRewardGroups(RewardsPanel panel)
        {
            var groups = (System.Collections.IList)Get(panel, "_rewardGroupsList");
            foreach (RewardType reward in System.Enum.GetValues(typeof(RewardType)))
            {
                var group = Add<BaseRewardGroup>(panel.transform);
                group.gameObject.name = reward + "Group";
                Set(group, "_spriteTransform", group.Sprite.transform);
                Set(group, "_countTransformIfUsedFormat", ((Component)Get(group, "_count")).transform);
                AddEntry(groups, "Reward", reward, "Group", group);
            }
        }

        /// <summary>
        /// A friends panel's group for each of its states, the window that holds it, the sign-in
        /// groups under the Auth group (the language groups under the never-signed-in one), and
        /// under the Friends group its scroll strip: four slots on screen and one to scroll in,
        /// the player's and the friends' slots drawn apart.
        /// </summary>
        static void AddFriendsPanelStates(FriendsPanel panel, WindowType parentWindow)
        {
            var states = (System.Collections.IList)Get(panel, "StatesData");
            foreach (object state in System.Enum.GetValues(states.GetType().GetGenericArguments()[0].GetField("State").FieldType))
            {
                var group = new GameObject(state + "Group");
                group.transform.SetParent(panel.transform);
                AddEntry(states, "State", state, "Group", group);
            }
            Set(panel, "ParentWindow", parentWindow);
            var auth = panel.transform.Find("AuthGroup");
            var neverSignedIn = ((GameObject)Get(panel, "WasntLoggedBeforeGroup")).transform;
            foreach (Transform group in new[] { neverSignedIn, ((GameObject)Get(panel, "WasLoggedBeforeGroup")).transform })
                group.SetParent(auth);
            foreach (string language in new[] { "RuGroup", "EnGroup" })
                ((GameObject)Get(panel, language)).transform.SetParent(neverSignedIn);

            var scroll = (FriendsScrollPanel)Get(panel, "FriendsScrollPane");
            scroll.transform.SetParent(panel.transform.Find("FriendsGroup"));
            var content = Child(scroll.transform, "Content").transform;
            Set(scroll, "_contentTransform", (object)content);
            Set(scroll, "_distanceBetweenSlots", 120);
            Set(scroll, "_slotsOnScreen", 4f);
            var slots = (System.Collections.Generic.List<TopPerson>)Get(scroll, "Slots");
            for (int i = 0; i < 5; i++)
            {
                var slot = Child<TopPerson>(content.gameObject, "Slot" + i);
                slot.transform.localPosition = new Vector3(i * 120, 0, 0);
                var graphics = (System.Collections.IList)Get(slot, "_graphicsData");
                foreach (string person in new[] { "Player", "Friend" })
                {
                    AddEntry(graphics, "IsPlayer", person == "Player", "FrameSpriteName", "TopFrame_" + person);
                    Set(graphics[graphics.Count - 1], "PositionBackSpriteName", "TopPlace_" + person);
                    Set(graphics[graphics.Count - 1], "PositionTextColor", Color.white);
                }
                slots.Add(slot);
            }
        }

        /// <summary>
        /// Adds to an inspector list an entry of its element class with two fields set.
        /// </summary>
        static void AddEntry(System.Collections.IList list, string field, object value, string otherField, object otherValue)
        {
            object entry = System.Activator.CreateInstance(list.GetType().GetGenericArguments()[0], true);
            Set(entry, field, value);
            Set(entry, otherField, otherValue);
            list.Add(entry);
        }

        /// <summary>
        /// A text that shows the element in the current language once it wakes.
        /// </summary>
        static void Localized(TextMeshController text, LangElement element)
        {
            Set(text.gameObject.AddComponent<GUILocalizedText>(), "_element", element);
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
