// What the pop-up window prefabs hold beyond their blanks: the lists, numbers and enum choices that
// the windows index into, and the child objects with components that they look up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Payment;
using UnityEngine;
using Windows;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The boosters' names in the texts, rewards and sprites, by BonusType.</summary>
        static readonly string[] BonusNames = { "Snowball", "Lightning", "Wind" };

        /// <summary>
        /// Keyed by prefab name, each action reads the window component on the prefab and fills
        /// that component's lists and fields, adding named child objects through Child where the
        /// window needs them. Several entries build enum member names as strings for Enum.Parse,
        /// which throws if a built name has no matching member.
        /// </summary>
        static readonly Dictionary<string, Action<GameObject>> WindowPrefabData = new Dictionary<string, Action<GameObject>>
        {
            { "AuthorizationWindow", prefab =>
                {
                    var window = prefab.GetComponent<AuthorizationWindow>();
                    // Makes one StateData per State member, in value order, each with a child
                    // named after the member plus "Group".
                    foreach (AuthorizationWindow.State state in Enum.GetValues(typeof(AuthorizationWindow.State)))
                        window.StatesData.Add(new AuthorizationWindow.StateData { State = state, Group = Child<Transform>(prefab, state + "Group").gameObject });
                    // Each network gets a failed-icon name such as "VK_failed" and one name entry
                    // per LangType. Every entry holds the network's enum name, so all languages
                    // show the same text.
                    foreach (SocialNetworkType network in new[] { SocialNetworkType.VK, SocialNetworkType.FB, SocialNetworkType.OK })
                        window.SocialsData.Add(new AuthorizationWindow.SocialData
                        {
                            SocialType = network, FailedIconSpriteName = network + "_failed",
                            NamesData = Enum.GetValues(typeof(LangType)).Cast<LangType>()
                                .Select(language => new AuthorizationWindow.SocialData.NameData { Language = language, Name = network.ToString() }).ToList(),
                        });
                }
            },
            { "BankWindow", prefab =>
                {
                    // Child names come from the enum names, so ShopType.Coins_1__02 gives
                    // "Offer_Coins_1__02". The offers are added to the window in this order.
                    foreach (ShopType type in new[] { ShopType.Coins_1__02, ShopType.Coins_2__09, ShopType.Coins_3__15, ShopType.Coins_4__19 })
                    {
                        var offer = Child<BankOfferPackage>(prefab, "Offer_" + type);
                        offer.PurchaseType = type;
                        // The returned sprite is dropped, because the call only puts a
                        // "Background" child under the offer's purchase button. It needs
                        // buttonPurchase to be non-null on the new component.
                        Child<tk2dSlicedSprite>(offer.buttonPurchase.gameObject, "Background");
                        prefab.GetComponent<BankWindow>().offers.Add(offer);
                    }
                }
            },
            { "BuyBonusWindow", prefab =>
                {
                    var window = prefab.GetComponent<BuyBonusWindow>();
                    // BonusNames is indexed by each type's integer value, so its order must follow
                    // BonusType. A type of value 1 reads "Lightning" and gets RewardType
                    // BonusLightning, the texts Bonus_Name_Lightning and
                    // Bonus_Description_Lightning, the sprite "BonusLightning" and packages 2 and
                    // 3, since type v owns packages 2v and 2v+1.
                    foreach (BonusType type in new[] { BonusType.Single, BonusType.Line, BonusType.Mixer })
                        window.BonusesData.Add(new BuyBonusWindow.BonusData
                        {
                            BonusType = type, RewardType = (RewardType) Enum.Parse(typeof(RewardType), "Bonus" + BonusNames[(int) type]),
                            BonusNameId = (LangElement) Enum.Parse(typeof(LangElement), "Bonus_Name_" + BonusNames[(int) type]),
                            BonusDescriptionId = (LangElement) Enum.Parse(typeof(LangElement), "Bonus_Description_" + BonusNames[(int) type]),
                            spriteName = "Bonus" + BonusNames[(int) type],
                            FirstPackageType = (BonusPackageType) (2 * (int) type), SecondPackageType = (BonusPackageType) (2 * (int) type + 1),
                        });
                    // Each package's transaction item is counted on from BonusPackage1 by the
                    // package's value, so package value 3 gives BonusPackage1 + 3. This needs the
                    // members of both enums to run in step.
                    foreach (BonusPackageType package in Enum.GetValues(typeof(BonusPackageType)))
                        window.Analytics.Add(new BuyBonusWindow.AnalyticsData { BonusPackageType = package, TransactionItem = TransactionItem.BonusPackage1 + (int) package });
                }
            },
            { "InfoWindow", prefab =>
                {
                    var window = prefab.GetComponent<InfoWindow>();
                    window.TimeToClose = 3;
                    // Each tuple pairs an info type with its text element. The type names its
                    // group, such as "MixerGroup", and the group's "Text" child is handed to
                    // Localized with the element.
                    foreach (var info in new[] { (InfoWindowType.Mixer, LangElement.Info_MixWindow_Text), (InfoWindowType.TutorialEnd, LangElement.Info_TutorEndWindow_Text) })
                    {
                        Transform group = Child<Transform>(prefab, info.Item1 + "Group");
                        Localized(Child<TextMeshController>(group.gameObject, "Text"), info.Item2);
                        window.Info.Add(new InfoWindow.InfoData { InfoType = info.Item1, Group = group.gameObject });
                    }
                }
            },
            { "SettingsWindow", prefab =>
                {
                    // Each switch lies in its layout's group; its button flips it and sends the click to the window.
                    var window = prefab.GetComponent<SettingsWindow>();
                    // The tuples are (switch, message name, layout group). Menu and map switches
                    // share a message name, so the window gets one handler per kind of switch,
                    // whichever layout was clicked.
                    foreach (var slider in new[] { (window.SoundSliderForMenu, "SoundSliderClick", window.MenuSettingsGroup), (window.MusicSliderForMenu, "MusicSliderClick", window.MenuSettingsGroup),
                        (window.SoundSliderForMap, "SoundSliderClick", window.MapSettingsGroup), (window.MusicSliderForMap, "MusicSliderClick", window.MapSettingsGroup) })
                    {
                        slider.Item1.transform.SetParent(slider.Item3.transform);
                        slider.Item1.Button.sendMessageTarget = prefab;
                        slider.Item1.Button.SendMessageOnClickMethodName = slider.Item2;
                    }
                }
            },
            { "OfferWindow", prefab =>
                {
                    // Only creates the "For" text child; the returned component is not kept.
                    Child<TextMeshController>(prefab, "For");
                    // Indexed below by each OfferType's integer value, so this array's order must
                    // match OfferType's.
                    var shops = new[] { ShopType.Action_1__01__Novice, ShopType.Action_2__07__HalfPrice, ShopType.Action_3__15__Double };
                    foreach (OfferType type in new[] { OfferType.Novice, OfferType.HalfPrice, OfferType.Double })
                    {
                        // For OfferType.Novice this gives "NoviceGroup", the title
                        // OfferWindow_Novice_Title and the text OfferWindow_Novice_Text, with the
                        // offer's "Count" text inside the group.
                        Transform group = Child<Transform>(prefab, type + "Group");
                        prefab.GetComponent<OfferWindow>().OffersData.Add(new OfferWindow.OfferData
                        {
                            OfferType = type, ShopType = shops[(int) type], Group = group.gameObject,
                            TitleElement = (LangElement) Enum.Parse(typeof(LangElement), "OfferWindow_" + type + "_Title"),
                            MessageElement = (LangElement) Enum.Parse(typeof(LangElement), "OfferWindow_" + type + "_Text"),
                            Count = Child<TextMeshController>(group.gameObject, "Count"),
                        });
                    }
                }
            },
            { "MailWindow", prefab =>
                {
                    var window = prefab.GetComponent<MailWindow>();
                    // The panel's component types are registered under "MailWindowPanel" before
                    // the next line loads that name. WindowsShowListPrefab registers and then
                    // loads its button in the same order.
                    UnityEngine.Resources.Prefabs["MailWindowPanel"] = new[] { typeof(MailWindowPanel) };
                    window.MailPanelPrefab = (GameObject) UnityEngine.Resources.Load("MailWindowPanel");
                    window.PanelsCountOnPage = 3;
                    window.PanelsOffset = new Vector3(0, -120, 0);
                }
            },
            { "MailWindowPanel", prefab =>
                {
                    // Makes one graphics entry per PostMessageType, with the icon "Mail_" plus the
                    // type's name. Every type gets the same life request and response texts.
                    var post = new List<MailWindowPanel.PanelPostGraphicsData>();
                    foreach (PostMessageType type in Enum.GetValues(typeof(PostMessageType)))
                        post.Add(new MailWindowPanel.PanelPostGraphicsData
                        {
                            MessageType = type, IconSpriteName = "Mail_" + type,
                            Exchange = new List<MailWindowPanel.PanelPostGraphicsData.ExchangeData>
                            {
                                new MailWindowPanel.PanelPostGraphicsData.ExchangeData { ExchangeType = PostMessageExchangeType.Request, MessageElement = LangElement.Mail_Life_Request },
                                new MailWindowPanel.PanelPostGraphicsData.ExchangeData { ExchangeType = PostMessageExchangeType.Response, MessageElement = LangElement.Mail_Life_Response },
                            },
                        });
                    // Set is given field names as strings, so each name must match a member of
                    // MailWindowPanel exactly. The post list and the exchange list both key their
                    // entries by PostMessageExchangeType.
                    Set(prefab.GetComponent<MailWindowPanel>(), "_panelPostData", post);
                    Set(prefab.GetComponent<MailWindowPanel>(), "_panelExchangeData", new List<MailWindowPanel.PanelExchangeGraphicsData>
                    {
                        new MailWindowPanel.PanelExchangeGraphicsData { Type = PostMessageExchangeType.Request, ButtonTextElement = LangElement.Mail_Send },
                        new MailWindowPanel.PanelExchangeGraphicsData { Type = PostMessageExchangeType.Response, ButtonTextElement = LangElement.Mail_Accept },
                    });
                    // The senders: a friend's avatar and name each.
                    Set(prefab.GetComponent<MailWindowPanel>(), "_friends", Enumerable.Range(0, 3).Select(i => Child<FriendElement>(prefab, "Friend" + i)).ToList());
                }
            },
            { "InviteWindow", prefab =>
                {
                    // The page size is 1 and the loop adds a single "Friend0" item, so the loop
                    // bound and the page size need to agree.
                    Set(prefab.GetComponent<InviteWindow>(), "_friendsCountOnPage", 1);
                    for (int i = 0; i < 1; i++)
                        prefab.GetComponent<InviteWindow>().Friends.Add(Child<VKNodeItem>(prefab, "Friend" + i));
                }
            },
            { "SelectFriendsWindow", prefab =>
                {
                    var window = prefab.GetComponent<SelectFriendsWindow>();
                    // Each window type picks a friends list and the title and button texts.
                    // SendInvite uses InvitableFriends and RequestLives uses AppFriends.
                    window.TypesData.Add(new SelectFriendsWindow.WindowTypeData { WindowType = SelectFriendsWindowType.SendInvite, FriendsListType = FriendsListType.InvitableFriends,
                        TitleElement = LangElement.SelectFriendsWindow_SendInviteTitle, ButtonElement = LangElement.SelectFriendsWindow_SendInvite });
                    window.TypesData.Add(new SelectFriendsWindow.WindowTypeData { WindowType = SelectFriendsWindowType.RequestLives, FriendsListType = FriendsListType.AppFriends,
                        TitleElement = LangElement.SelectFriendsWindow_RequestLivesTitle, ButtonElement = LangElement.SelectFriendsWindow_RequestLives });
                    // The list's own texts lie deeper than the blanks reach, so it is made here.
                    UnityEngine.Object.DestroyImmediate(window.FriendsList.gameObject);
                    window.FriendsList = Child<FriendsList>(prefab, "FriendsList");
                    Set(window.FriendsList, "_initManually", true);
                    // ElementsPerPage is read from the newly added component, so its default
                    // decides how many "Friend" children are made, numbered from 0.
                    for (int i = 0; i < window.FriendsList.ElementsPerPage; i++)
                        window.FriendsList.Elements.Add(Child<FriendElement>(window.FriendsList.gameObject, "Friend" + i));
                }
            },
            { "PostcardsWindow", prefab =>
                {
                    var window = prefab.GetComponent<PostcardsWindow>();
                    window.PostcardsSprites = Constants.CARDS.Select(card => card.SpriteName).ToArray();
                    // There are two slots, "Slot0" and "Slot1". Each slot's picture children are
                    // named after the private fields they fill, "_mainPicture" and
                    // "_framePicture".
                    var slots = Enumerable.Range(0, 2).Select(i => Child<PostCardSlot>(prefab, "Slot" + i)).ToList();
                    foreach (PostCardSlot slot in slots)
                        foreach (string picture in new[] { "_mainPicture", "_framePicture" })
                            Set(slot, picture, (object) Child<tk2dSprite>(slot.gameObject, picture));
                    Set(window, "_slots", slots);
                }
            },
            { "QuestWindow", prefab =>
                {
                    // Only the Levels quest is listed. Its check mark and both buttons are direct
                    // children of the prefab.
                    prefab.GetComponent<QuestWindow>().QuestsData.Add(new QuestWindow.QuestData
                    {
                        QuestType = ViralQuestType.Levels, Check = Child<Transform>(prefab, "Check").gameObject,
                        InactiveButton = Child<Transform>(prefab, "QuestInactiveButton").gameObject,
                        ActiveButton = Child<Transform>(prefab, "QuestActiveButton").gameObject,
                    });
                }
            },
            { "OfferWallWindow", prefab =>
                {
                    // Two big banners, "Big0" and "Big1", are created under the prefab, followed
                    // by four small ones.
                    Set(prefab.GetComponent<OfferWallWindow>(), "_bigOffers", Enumerable.Range(0, 2).Select(i => Child<OfferWallBanner>(prefab, "Big" + i)).ToList());
                    Set(prefab.GetComponent<OfferWallWindow>(), "_smallOffers", Enumerable.Range(0, 4).Select(i => Child<OfferWallBanner>(prefab, "Small" + i)).ToList());
                    // Each banner's picture, and its button sending the click to it: the banners in a column at x 0,
                    // Big0 at y 150, each next one 150 lower.
                    float y = 300f;
                    // With only these six banners under the prefab, inactive ones included, they
                    // come in sibling order: Big0, Big1, then Small0 to Small3. So y runs 150, 0,
                    // -150, -300, -450, -600, all at z -1.
                    foreach (OfferWallBanner banner in prefab.GetComponentsInChildren<OfferWallBanner>(true))
                    {
                        Set(banner, "_sprite", (object) Child<tk2dSprite>(banner.gameObject, "Sprite"));
                        banner.transform.localPosition = new Vector3(0f, y -= 150f, -1f);
                        // The colliders are 140 high against a 150 step, so neighbouring banners
                        // leave a 10-unit gap and a click hits only one banner.
                        banner.gameObject.AddComponent<BoxCollider>().size = new Vector3(500f, 140f, 1f);
                        TreeUIItem(banner.gameObject.AddComponent<tk2dUIItem>(), banner.gameObject, null, "OnDownloadButtonClick");
                    }
                }
            },
            { "OpenBagWindow", prefab =>
                    prefab.GetComponent<OpenBagWindow>().TextWithStar.gameObject.AddComponent<GUILocalizedText>().Element = LangElement.OpenBagWindow_Text_1 },
            { "SnowWindow", prefab => prefab.GetComponent<SnowWindow>().ClearFieldType = ClearFieldType.Snow },
            { "LevelWinWindow", prefab => AddStars(prefab.GetComponent<LevelStarTopWindow>()) },
            { "LevelStartWindow", prefab => AddStars(prefab.GetComponent<LevelStarTopWindow>()) },
            { "ChampionWindow", prefab =>
                {
                    // The player and two friends (or the level's silver and gold scores).
                    var top = prefab.GetComponent<ChampionWindow>().TopController;
                    // Three persons, "Person0" to "Person2", are made under the top controller's
                    // object. Each gets the champion-window mode before the list is given to the
                    // controller.
                    var persons = Enumerable.Range(0, 3).Select(i => Child<TopPerson>(top.gameObject, "Person" + i)).ToList();
                    persons.ForEach(person => Set(person, "_mode", TopPersonMode.FromChampionWindow));
                    Set(top, "_persons", persons);
                }
            },
        };

        /// <summary>
        /// Shared by the level win and level start windows, whose prefabs both carry a
        /// LevelStarTopWindow.
        /// </summary>
        static void AddStars(LevelStarTopWindow window)
        {
            // Star i is the child "Star" + i and plays the sound i steps after w_level_star1, so
            // star 2 plays w_level_star1 + 2. This needs the star sounds to be consecutive members
            // of SoundType.
            for (int i = 0; i < 3; i++)
                window.Stars.Add(new LevelStarTopWindow.StarData { Star = Child<Transform>(window.gameObject, "Star" + i).gameObject, SoundType = SoundType.w_level_star1 + i });
        }

        /// <summary>
        /// A new child object of the prefab carrying the component (its blanks filled).
        /// </summary>
        static T Child<T>(GameObject parent, string name) where T : Component
        {
            // Every call makes a new object, so two calls with the same name give two siblings
            // with that name.
            var node = new GameObject(name);
            node.transform.SetParent(parent.transform);
            // A GameObject always has a Transform and cannot take a second, so for Transform the
            // existing one is returned; any other type is added.
            return typeof(T) == typeof(Transform) ? node.GetComponent<T>() : node.AddComponent<T>();
        }
    }
}
