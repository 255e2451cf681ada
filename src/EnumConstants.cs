/*
 * Declares the game's enumerations for items, tasks, windows, sounds, text keys, purchases and
 * social networks. Most of them number their members from 0 in the order written, so the first
 * member is also the value of any field that is never set. Some set explicit numbers or leave
 * gaps. Some end with a member such as count, All or any that follows the real members, either to
 * bound a loop or to mean no match. Several enums share member names but not numbers, such as
 * SuperType and CombinationType, or ReportLevel and TLogType, so a cast between them gives the
 * wrong member.
 */
using System;

/// <summary>
/// AppStart is 0, so a reason that is never set reads as AppStart; the three members are 0 to 2.
/// </summary>
public enum ActionWindowCallReason
{
    AppStart,
    LevelClick,
    FailedLevel
}

/// <summary>
/// None is 0, so an unassigned or unsaved ActionWindowType reads as None. The value is saved as
/// an int (OffersData), so new members go at the end.
/// </summary>
public enum ActionWindowType
{
    None,
    Unavailable,
    /// <summary>
    /// NoviceOffer, HalfPriceOffer and DoubleOffer are 2 to 4, while OfferType numbers Novice,
    /// HalfPrice and Double 0 to 2, so a cast from OfferType.Novice would give None rather than
    /// NoviceOffer.
    /// </summary>
    NoviceOffer,
    HalfPriceOffer,
    DoubleOffer,
    Invite,
    LivesGift
}

/// <summary>
/// AppTitle is the only member and is 0, so every unset field of this type already reads as
/// AppTitle.
/// </summary>
public enum AdditionalPostDataType
{
    AppTitle
}

/// <summary>
/// Package1 to Package6 are 0 to 5, one below TransactionItem's BonusPackage1 to BonusPackage6 (1
/// to 6), so Package3 (2) lines up with BonusPackage3 (3) only after adding one.
/// </summary>
public enum BonusPackageType
{
    Package1,
    Package2,
    Package3,
    Package4,
    Package5,
    Package6
}

/// <summary>
/// Single, Line and Mixer are the bonuses 0–2; Count ends a loop over them and also marks "no
/// bonus".
/// </summary>
public enum BonusType
{
    Single,
    Line,
    Mixer,
    Count
}

/// <summary>
/// Only used as the type of a serialized field; no member is read.
/// </summary>
public enum ButtonSound
{
}

/// <summary>
/// Shared names carry different numbers than in SuperType: here Cross is 1, LongHorizontal 2 and
/// LongVertical 3, while SuperType puts them at 3, 1 and 2; only Simple (0) and SuperLong (4)
/// agree.
/// </summary>
public enum CombinationType
{
    Simple,
    Cross,
    LongHorizontal,
    LongVertical,
    SuperLong,
    SwapSuperLongAndNotSuperLong,
    SwapTwoSuperLong,
    LineBonus,
    PostWin,
    Other
}

/// <summary>
/// Star, Man and Snowflake are the N of the "cookie_N" keys and sprite names. Any is 0 and
/// matches every cookie; All ends a loop over the real cookies.
/// </summary>
public enum CookieType
{
    Any,
    Star,
    Man,
    Snowflake,
    /// <summary>
    /// All is 4, so a loop from Star (1) while below All visits Star, Man and Snowflake, three
    /// cookies.
    /// </summary>
    All
}

/// <summary>
/// BeforeLives is 0, so a reason never set reads as BeforeLives; the members run 0 to 2.
/// </summary>
public enum CrossPromoCallReason
{
    BeforeLives,
    AfterFirstLevel,
    FirstVictory
}

/// <summary>
/// CrossPromo is 0, so a type never set reads as CrossPromo rather than Internal or OfferWall.
/// </summary>
public enum CrossPromoType
{
    CrossPromo,
    Internal,
    OfferWall
}

/// <summary>
/// Default is 0, so an item with no source set takes ordinary damage.
/// </summary>
public enum DamageSource
{
    Default,
    Super,
    SuperLongExplosion,
    PartOfAnimatedCombination
}

/// <summary>
/// The first three mirror ServerPicked in its order; LocalDatabase reads the built-in asset.
/// </summary>
public enum DataSource
{
    ProductServer,
    TestAServer,
    TestBServer,
    /// <summary>
    /// LocalDatabase is 3, the same number as ServerPicked.Local, so all four members line up by
    /// value with ServerPicked even though the last names differ.
    /// </summary>
    LocalDatabase
}

/// <summary>
/// Eight members, Simple 0 to CrossExplosion 7; Simple is the value of a field never set.
/// </summary>
public enum DestroyGroupType
{
    Simple,
    MoveToCenter,
    LineTopDown,
    HorizontalLineFromCenter,
    VerticalLineFromCenter,
    SuperLong,
    TwoSuperLong,
    CrossExplosion
}

/// <summary>
/// Item is 0, so a node whose type is never set is an item node.
/// </summary>
public enum DestroyNodeType
{
    Item,
    Group
}

/// <summary>
/// The names are the level tile strings and the drop factor keys. all ends the loop over drop
/// kinds and any, last, means no match.
/// </summary>
public enum DownItemType
{
    sock,
    /// <summary>
    /// sock is 0 and all is 1, so a loop from 0 while below all covers only sock; any is 2.
    /// </summary>
    all,
    any
}

/// <summary>
/// DownItem is 0, so a generator type never set reads as DownItem; Petard to Spirit are 1 to 4.
/// </summary>
public enum DropGeneratorType
{
    DownItem,
    Petard,
    Diamond,
    Cookie,
    Spirit
}

/// <summary>
/// Value is 0, so an enum field without the attribute is stored by its number.
/// </summary>
public enum EnumStoreType
{
    Value,
    Name
}

/// <summary>
/// OneByOne is the only member and is 0, so a field of this type that is never set already holds
/// it.
/// </summary>
public enum FieldAppearanceType
{
    OneByOne
}

/// <summary>
/// Only used as the type of a serialized field; no member is read.
/// </summary>
public enum FieldReplayReason
{
}

/// <summary>
/// doesntmatter is 0, so an unset state reads as doesntmatter.
/// </summary>
public enum FocusState
{
    doesntmatter,
    OverlayCalled,
    MimimizedDuringOverlay
}

/// <summary>
/// AppFriends is 0, so a list type never set reads as AppFriends; InvitableFriends is 1.
/// </summary>
public enum FriendsListType
{
    AppFriends,
    InvitableFriends
}

/// <summary>
/// Numbered 0 to 7 in the written order, so BirdNew (5) and BirdNewSplit (7) are not next to Bird
/// (1). The numbers do not match ItemType either: Yeti is 0 here and 4 there.
/// </summary>
public enum GeneratorType
{
    Yeti,
    Bird,
    Elf,
    Petard,
    ElfGirl,
    BirdNew,
    Treasure,
    BirdNewSplit
}

/// <summary>
/// Popup to LevelWinWindow are 0 to 4 and BuyLivesAskFriend is 5; the blank line does not affect
/// the numbering.
/// </summary>
public enum InviteFriendsCallReason
{
    Popup,
    Click,
    FromViralQuest,
    LevelStartWindow,
    LevelWinWindow,

    BuyLivesAskFriend
}

/// <summary>
/// Main is 0, so an item whose category is never set counts as Main.
/// </summary>
public enum ItemCategory
{
    Main,
    Blocker,
    Substrate
}

/// <summary>
/// The six real colours are 0 to 5 and any is 6, placed after them, so a loop from 0 while below
/// any visits each real colour once.
/// </summary>
public enum ItemColor
{
    blue,
    green,
    red,
    yellow,
    purple,
    orange,
    any,
}

/// <summary>
/// AtStart is 0 and is the default; the trailing comma after AtRuntime is allowed and adds no
/// member.
/// </summary>
public enum ItemInitializationType
{
    AtStart,
    AtRuntime,
}

/// <summary>
/// The explicit values leave gaps: Movable 0, Colorable 1, Selectable 3, Targetable 4, Superable 5,
/// Hintable 8, Mixerable 9, Idle 10, SubstrateBlocker 11, so 2, 6 and 7 have no name. Each member
/// without a value counts on from the one before it, so a member added without a value between
/// Superable and Hintable would take 6. There is no Flags attribute, so these are plain numbers,
/// not bits.
/// </summary>
public enum ItemProperty
{
    Movable,
    Colorable,
    Selectable = 3,
    Targetable,
    Superable,
    Hintable = 8,
    Mixerable,
    Idle,
    SubstrateBlocker
}

/// <summary>
/// Hole is 0, so a cell type never set reads as Hole, not Empty (2). count is 27, equal to the
/// number of real types from Hole to SpinnerCell, so a new type has to go before count for that to
/// stay true.
/// </summary>
public enum ItemType
{
    Hole,
    RoundedHole,
    Empty,
    Tile,
    Yeti,
    Box,
    Ice,
    Bird,
    DownItem,
    Elf,
    Diamond,
    YetiLair,
    Petard,
    Lock,
    Spirit,
    Cookie,
    Snow,
    Sweet,
    ElfGirl,
    Wreath,
    Garland,
    Blizzard,
    StoneEater,
    Treasure,
    Wall,
    Skull,
    SpinnerCell,

    count
}

/// <summary>
/// Every member has an explicit number, so members can be added anywhere without shifting others. A
/// new member must take a free number: C# accepts two members with the same value, and they would
/// then compare equal. Window texts sit in blocks of a hundred with steps of ten, for example
/// AdWindow at 10 to 30 and Authorization at 110 to 190. Short shared texts are negative, and the
/// tree texts start at 100010.
/// </summary>
public enum LangElement
{

    /// <summary>
    /// Tutorial texts run upward from -9990 in steps of ten, in level order. The three Garland
    /// texts take -9730 to -9728, between Wreath (-9740) and Blizzard_1 (-9720).
    /// </summary>
    Tutorial_Lvl___1_Match3                = -9990,
    Tutorial_Lvl___2_Match4_Text_1        = -9980,
    Tutorial_Lvl___2_Match4_Text_2        = -9970,
    Tutorial_Lvl___3_BonusSingle_1        = -9960,
    Tutorial_Lvl___3_BonusSingle_2        = -9950,
    Tutorial_Lvl___3_BonusLine_1        = -9940,
    Tutorial_Lvl___3_BonusLine_2        = -9930,
    Tutorial_Lvl___3_BonusMix_1            = -9920,
    Tutorial_Lvl___3_BonusMix_2            = -9910,
    Tutorial_Lvl___4_Box                = -9900,
    Tutorial_Lvl___6_ColoredTiles        = -9890,
    Tutorial_Lvl___7_TwoSpecialGems        = -9880,
    Tutorial_Lvl__10_Ice                = -9870,
    Tutorial_Lvl__15_Bird                = -9860,
    Tutorial_Lvl__31_DownItem            = -9850,
    Tutorial_Lvl__61_Elf                = -9840,
    Tutorial_Lvl_101_Diamond            = -9830,
    Tutorial_Lvl_141_Petard                = -9820,
    Tutorial_Lvl_201_Spirit                = -9810,
    Tutorial_Lvl_241_Cookie                = -9800,
    Tutorial_Lvl_281_Snow_1                = -9790,
    Tutorial_Lvl_281_Snow_2                = -9780,
    Tutorial_Lvl_321_Sweet                = -9770,
    Tutorial_Lvl_401_ElfGirl_1            = -9760,
    Tutorial_Lvl_401_ElfGirl_2            = -9750,
    Tutorial_Lvl_481_Wreath                = -9740,
    Tutorial_Lvl_541_Garland_1            = -9730,
    Tutorial_Lvl_541_Garland_2            = -9729,
    Tutorial_Lvl_541_Garland_3            = -9728,
    Tutorial_Lvl_641_Blizzard_1            = -9720,
    Tutorial_Lvl_641_Blizzard_2            = -9710,

    /// <summary>
    /// NONE is 0, so a LangElement that is never assigned reads as NONE. VariousTitle (1) is the
    /// only other member from 0 to 9.
    /// </summary>
    NONE                                = 0,
    VariousTitle                        = 1,

    AdWindow_Title                      = 10,
    AdWindow_Text                       = 20,
    AdWindow_Button                     = 30,

    AuthorizationLabel                  = 110,
    AuthorizationWindow_Title           = 120,
    AuthorizationWindow_Connected       = 130,
    AuthorizationWindow_ConnectingTo    = 140,
    AuthorizationWindow_Failed          = 150,
    AuthorizationWindow_TryAgain        = 160,
    AuthorizationWindow_Text_1          = 170,
    AuthorizationWindow_Text_2          = 180,
    AuthorizationWindow_Success         = 190,

    BankWindow_Title                    = 210,
    BankWindow_Text                     = 220,
    BankWindow_For                      = 230,
    BankWindow_Hit                      = 240,
    BankWindow_Super                    = 250,

    BirdWindow_Title                    = 310,
    BirdWindow_Text                     = 320,
    BirdWindow_Replay                   = 330,
    BirdWindow_Find_1                   = 340,
    BirdWindow_Find_2                   = 350,

    Bonus_Name_Snowball                 = 410,
    Bonus_Name_Lightning                = 420,
    Bonus_Name_Wind                     = 430,

    Bonus_Description_Snowball          = 440,
    Bonus_Description_Lightning         = 450,
    Bonus_Description_Wind              = 460,

    BuyBonusWindow_Buy                  = 470,
    BuyBonusWindow_Hit                  = 480,
    BuyBonusWindow_Super                = 490,

    BuyLivesWindow_Title                = 510,
    BuyLivesWindow_BuyLabel             = 520,
    BuyLivesWindow_AskLabel             = 530,
    BuyLivesWindow_Buy                  = 540,
    BuyLivesWindow_Ask                  = 550,

    BuyMovesWindow_Text                 = 610,
    BuyMovesWindow_TextWithBonus        = 620,
    BuyMovesWindow_Buy                  = 630,

    Post_Champion_Title                 = 710,
    Post_Champion_Text                  = 720,
    ChampionWindow_Title                = 730,
    ChampionWindow_Text                 = 740,
    ChampionWindow_Share                = 750,

    ConfirmSocialWindow_Title           = 810,
    ConfirmSocialWindow_Message         = 820,
    ConfirmSocialWindow_Button          = 830,

    DailyBonusWindow_Title              = 910,
    DailyBonusWindow_Text               = 920,
    DailyBonusWindow_Day                = 930,
    DailyBonusWindow_Today              = 940,
    DailyBonusWindow_Moves              = 950,
    DailyBonusWindow_Take               = 960,

    DiscountInfoWindow_Title            = 1010,
    DiscountInfoWindow_Text             = 1020,
    DiscountInfoWindow_Button            = 1030,

    ExitGameWindow_Title                = 1110,
    ExitGameWindow_Text                 = 1120,
    ExitGameWindow_YesButton            = 1130,
    ExitGameWindow_NoButton             = 1140,

    HelpWindow_Title                    = 1210,
    HelpWindow_TextAndroid                = 1220,
    HelpWindow_TextIOS                    = 1230,
    HelpWindow_SendButton               = 1240,

    Info_TutorEndWindow_Text            = 1310,
    Info_MixWindow_Text                 = 1320,

    LanguageWindow_Title                = 1410,
    LanguageWindow_Lang_Ru                = 1420,
    LanguageWindow_Lang_En                = 1430,

    LevelDefeatWindow_Title             = 1510,
    LevelDefeatWindow_TasksLabel        = 1520,
    LevelDefeatWindow_Replay            = 1530,
    LevelDefeatWindow_ReplayPaywall        = 1540,
    LevelDefeatWindow_RestartSpecial    = 1550,

    LevelExitWindow_Title                = 1610,
    LevelExitWindow_Text                = 1620,
    LevelExitWindow_QuitButton            = 1630,
    LevelExitWindow_ResumeButton        = 1640,

    LevelStartWindow_Title                = 1710,
    LevelStartWindow_Score                = 1720,
    LevelStartWindow_Tasks                = 1730,
    LevelStartWindow_Play                = 1740,
    LevelStartWindow_Invite                = 1750,
    LevelStartWindow_MiniTopPosition    = 1760,

    Post_LevelWin_Title                    = 1810,
    Post_LevelWin_Text                  = 1820,
    LevelWinWindow_Title                = 1830,
    LevelWinWindow_Share                = 1840,
    LevelWinWindow_Ok                    = 1850,
    LevelWinWindow_Restart                = 1860,

    MailWindow_Title                    = 1910,
    MailWindow_Text                     = 1920,
    MailWindow_NoMessages               = 1930,
    /// <summary>
    /// The mail life texts step by one rather than ten: 1960 to 1962, then 1980 to 1982.
    /// </summary>
    Mail_Send                           = 1940,
    Mail_Accept                         = 1950,
    Mail_Life_Request                   = 1960,
    Mail_Life_Response                  = 1961,
    Mail_Life_Gift                      = 1962,
    Mail_Life_Ask                       = 1980,
    Mail_Life_Thank                     = 1981,
    Mail_Life_Give                      = 1982,

    Post_Season_Title                    = 2010,
    Post_Season_Text                    = 2020,
    NewSeasonWindow_Title                = 2030,
    NewSeasonWindow_Text                = 2040,
    NewSeasonWindow_Share                = 2050,
    NewSeasonWindow_Proceed                = 2060,

    NoConnectionWindow_Title            = 2110,
    NoConnectionWindow_Text             = 2120,
    NoConnectionWindow_Ok                = 2130,
    PurchaseFailedWindow_Title          = 2140,
    PurchaseFailedWindow_Text           = 2150,

    OfferWindow_Novice_Title            = 2210,
    OfferWindow_HalfPrice_Title         = 2220,
    OfferWindow_Double_Title            = 2230,

    OfferWindow_Novice_Text             = 2240,
    OfferWindow_HalfPrice_Text          = 2250,
    OfferWindow_Double_Text             = 2260,

    OfferWindow_For                     = 2270,
    OfferWindow_Buy                     = 2280,

    OfferWallWindow_Download            = 2310,

    Post_OpenBag_Title                  = 2410,
    Post_OpenBag_Text                   = 2420,
    OpenBagWindow_Title                 = 2430,
    OpenBagWindow_Text_1                = 2440,
    OpenBagWindow_Text_2                = 2450,
    OpenBagWindow_Share                 = 2460,
    OpenBagWindow_Play                  = 2470,

    PaywallWindow_Title                 = 2510,
    PaywallWindow_Time                  = 2520,
    PaywallWindow_Win                   = 2530,
    PaywallWindow_Play                  = 2540,
    PaywallWindow_Buy                   = 2550,
    PaywallWindow_Get                   = 2560,
    PaywallWindow_ForFree               = 2570,

    PetardWindow_Title                  = 2610,
    PetardWindow_Text_1                 = 2620,
    PetardWindow_Text_2                 = 2630,
    PetardWindow_Replay                 = 2640,
    PetardWindow_Buy                    = 2650,

    PostcardsWindow_Title               = 2710,
    PostcardsWindow_Send                = 2720,
    PostcardsWindow_Free                = 2730,
    PostcardsWindow_Price               = 2740,
    /// <summary>
    /// The eight postcard texts step by five, from 2745 to 2780, between PostcardsWindow_Price
    /// (2740) and QuestWindow_Title (2810).
    /// </summary>
    CardPost_1                          = 2745,
    CardPost_2                          = 2750,
    CardPost_3                          = 2755,
    CardPost_4                          = 2760,
    CardPost_5                          = 2765,
    CardPost_6                          = 2770,
    CardPost_7                          = 2775,
    CardPost_8                          = 2780,

    QuestWindow_Title                    = 2810,
    QuestWindow_Text                    = 2820,
    QuestWindow_Task_1                    = 2830,
    QuestWindow_Task_2                    = 2840,
    QuestWindow_Task_3                    = 2850,
    QuestWindow_Ok                        = 2860,

    RateAppWindow_Title                    = 2910,
    RateAppWindow_Text                    = 2920,
    RateAppWindow_Like                    = 2930,
    RateAppWindow_Later                    = 2940,

    RewardWindow_Text                   = 3010,

    /// <summary>
    /// The select-friends texts mostly step by five from 3110 to 3180, with ten-step gaps after
    /// 3130 and after 3160.
    /// </summary>
    SelectFriendsWindow_SendInviteTitle    = 3110,
    SelectFriendsWindow_SendLivesTitle     = 3115,
    SelectFriendsWindow_RequestFoodTitle = 3120,
    SelectFriendsWindow_RequestLivesTitle= 3125,
    SelectFriendsWindow_RequestMovesTitle = 3130,
    SelectFriendsWindow_NotFound        = 3140,
    SelectFriendsWindow_SelectAll       = 3145,
    SelectFriendsWindow_Selected        = 3150,
    SelectFriendsWindow_SendInvite        = 3155,
    SelectFriendsWindow_SendLives        = 3160,
    SelectFriendsWindow_RequestFood     = 3170,
    SelectFriendsWindow_RequestLives     = 3175,
    SelectFriendsWindow_RequestMoves     = 3180,

    VkInviteButtonText                     = 3190,

    Post_PlayWithFriends_1               = 3210,
    Post_PlayWithFriends_2               = 3220,
    Post_PlayWithFriends_3               = 3230,
    Post_PlayWithFriends_4               = 3240,
    Post_InviteWallForOK                 = 3250,

    SettingsWindow_Title                = 3310,
    SettingsWindow_Menu_Slider_On       = 3320,
    SettingsWindow_Menu_Slider_Off      = 3330,
    SettingsWindow_Menu_Community       = 3340,
    SettingsWindow_Menu_Logout          = 3350,
    SettingsWindow_Map_Music            = 3360,
    SettingsWindow_Map_Sounds           = 3370,
    SettingsWindow_Map_Lang             = 3380,
    /// <summary>
    /// PrivacyPolicy takes 3381, one above Map_Lang, which keeps it inside the settings block that
    /// ends before 3410.
    /// </summary>
    SettingsWindow_PrivacyPolicy        = 3381,

    TutorialWindow_Title                = 3410,
    TutorialWindow_Text                 = 3420,
    TutorialWindow_Ok                   = 3430,

    YetiWindow_Title                    = 3510,
    YetiWindow_Text                     = 3520,
    YetiWindow_Replay                   = 3530,
    YetiWindow_Clear_1                  = 3540,
    YetiWindow_Clear_2                  = 3550,

    LivesWindow_Title                   = 3610,
    LivesWindow_For                     = 3620,
    LivesWindow_YouHave                 = 3630,
    LivesWindow_AskFriend               = 3640,
    LivesWindow_Buy                     = 3650,
    LivesWindow_Ask                     = 3660,

    SnowWindow_Title                    = 3710,
    SnowWindow_Text                     = 3720,
    SnowWindow_Replay                   = 3730,
    SnowWindow_Clear_1                  = 3740,
    SnowWindow_Clear_2                  = 3750,

    /// <summary>
    /// The list is ordered by block, not by value. These shared short texts count down from -1 to
    /// -18, while the tutorial texts above are near -9990.
    /// </summary>
    AppName                                = -1,    
    Play                                = -2,    
    Close                               = -3,    
    ComingSoonMessage                    = -4,    
    ComingSoonButton                    = -5,    
    ClosedSeasonMessage                 = -6,
    ClosedSeasonButton                    = -7,
    FullLives                            = -8,
    GameFieldBonusDisabledLabel            = -9,
    Cancel                               = -10,
    DaysKey                                = -11,    

    LocalNotificationDay1                = -12,
    LocalNotificationDay2                = -13,
    LocalNotificationDay3                = -14,
    LocalNotificationDay4               = -15,
    LocalNotificationLives               = -16,

    GiftsBagToolTipText                    = -17,
    
    RewardPanel_Text                    = -18,
    
    /// <summary>
    /// This block counts up by one from -500 (Task) to -489 (getFreeMoves), clear of -1 to -18.
    /// GETfreeMoves (-490) and getFreeMoves (-489) are separate members whose names differ only in
    /// case.
    /// </summary>
    Task                                = -500,
    Turns                               = -499,
    CaptionLableChestCoins              = -498,
    CaptionLableChestCoinsFor           = -497,
    LableScores                          = -496,
    OkButton                            = -495,
    Coins                               = -494,
    FreeMovesTitle                      = -493,
    FreeMovesGet                        = -492,
    FreeMovesRequestText                = -491,
    GETfreeMoves                        = -490,
    getFreeMoves                        = -489,

    /// <summary>
    /// Tree texts run from 100010 to 100320 in steps of ten, and the tree quest texts begin at
    /// 110010, so nothing is declared between 100330 and 110000.
    /// </summary>
    TreeWindow_Store_Title              = 100010,
    TreeWindow_Store_Message            = 100020,
    TreeWindow_Shop_Title               = 100030,
    TreeWindow_Shop_Message             = 100040,
    TreeWindow_Cheats_Title             = 100050,
    TreeWindow_Cheats_Message           = 100060,
    Tree_Share                          = 100070,
    Tree_Shop                           = 100080,
    Tree_Store                          = 100090,
    Tree_RemoveToy                      = 100100,
    TreeRemoveAllWindow_Title           = 100110,
    TreeRemoveAllWindow_Confirm         = 100120,
    TreeRemoveAllWindow_Yep             = 100130,
    TreeRemoveAllWindow_Nope            = 100140,
    TreeGiftWindow_Title                = 100150,
    TreeGiftWindow_Message              = 100160,
    TreeGiftWindow_Button               = 100170,
    TreeGiftWindow_Open                 = 100180,
    Tree_Tutor_MapEnter                 = 100190,
    Tree_Tutor_SceneEnter               = 100200,
    Tree_Tutor_Shop                     = 100210,
    Tree_Tutor_Store                    = 100220,
    Tree_Tutor_Quests                   = 100230,
    TreeQuestsWindow_Title              = 100240,
    TreeQuestsWindow_Message            = 100250,
    TreeQuestsWindow_Claim              = 100260,
    TreeQuestsWindow_Timer              = 100270,
    Tree_Invite_Message                 = 100280,
    Tree_Invite_Message_Ok              = 100290,
    Tree_Post_Title                     = 100300,
    Tree_Post_Message_1                 = 100310,
    Tree_Post_Message_2                 = 100320,

    Tree_Quest_Postcards                = 110010,
    Tree_Quest_Post                     = 110020,
    Tree_Quest_FinishSeason             = 110030,
    Tree_Quest_Level                    = 110040,
    Tree_Quest_Levels                   = 110050,
    Tree_Quest_SendLives                = 110060,
    Tree_Quest_Invite                   = 110070,
    Tree_Quest_Invites                  = 110080,
    Tree_Quest_ToysOnTree               = 110090,
    Tree_Quest_Birds                    = 110100,
    Tree_Quest_Yeti                     = 110110,
    Tree_Quest_Chiefs                   = 110120,
    Tree_Quest_Diamonds                 = 110130,
    Tree_Quest_Petards                  = 110140,
    Tree_Quest_Tiles                    = 110150,
    Tree_Quest_TilesAny                 = 110160,
}

/// <summary>
/// RU is 1, so 0, the value of any unset field, names no language; EN to CN follow as 2 to 11.
/// count is 12, one past CN, so a loop from RU while below count visits all eleven languages.
/// </summary>
public enum LangType
{
    RU = 1,
    EN,
    FR,
    DE,
    PT,
    IT,
    ES,
    TR,
    KR,
    JP,
    CN,
    count
}

public enum LastTargetReason
{
    Show, // срабатывает при показе плитки
    UseItem, // срабатывает у животного перед активацией бонуса
    Lose // срабатывает при проигрыше при наличии животного
}

/// <summary>
/// FromMap is 0, so a level start with no call type set reads as FromMap.
/// </summary>
public enum LevelStartCallType
{
    FromMap,
    RestartAfterLose,
    RestartAfterExit
}

/// <summary>
/// Normal is 0, so a level with no type set is Normal, not PayWall.
/// </summary>
public enum LevelType
{
  Normal,
  PayWall
}

/// <summary>
/// Six members, 0 to 5 in the written order; Horizontal is the default.
/// </summary>
public enum LightType
{
    Horizontal,
    Vertical,
    Cross,
    SixHorizontal,
    SixVertical,
    Eight
}

/// <summary>
/// Vertical is 0 and Horizontal 1, the reverse of LightType, where Horizontal is 0, so the two
/// cannot be cast into each other by value.
/// </summary>
public enum LineExplosionDirection
{
    Vertical,
    Horizontal
}

public enum ListerType
{
    Windows,
    Tutorials,
    Items
}

/// <summary>
/// RealLives is 0, so the mode is RealLives unless FakeLives is set.
/// </summary>
public enum LivesMode
{
    RealLives,
    FakeLives
}

/// <summary>
/// PlayWithFriends to OpenBagWindow are 0 to 8 and TreePost is 9; the blank line does not affect
/// the numbering.
/// </summary>
public enum LoginCallReason
{
    PlayWithFriends,
    JoinFriendsFromMap,
    AppTask,
    StartGameButton,
    WinGameButton,
    WinGame,
    LivesWindow,
    PostcardWindow,
    OpenBagWindow,
    
    TreePost
}

/// <summary>
/// None is 0, so an entry mode that is never set reads as None.
/// </summary>
public enum MapEntryMode
{
    None,
    MoveToNextLevelAndStart,
    SwitchToNextSeason,
    MoveToNextLevelButDontStart
}

/// <summary>
/// Twenty members, 0 to 19. Generation mechanics are spread through the list rather than grouped:
/// BirdGeneration is 3, BirdNewGeneration 14 and BirdNewSplitGeneration 19.
/// </summary>
public enum MechanicType
{
    Yeti,
    YetiAlpha,
    Bird,
    BirdGeneration,
    DownItem,
    Elf,
    ElfGeneration,
    YetiGeneration,
    Petard,
    Spirit,
    Snow,
    ElfGirl,
    ElfGirlGeneration,
    Blizzard,
    BirdNewGeneration,
    StoneEater,
    Treasure,
    Wall,
    Spinner,
    BirdNewSplitGeneration
}

public enum MemoryAnalyticsSendReason
{
    Appstart,
    SceneLoaded
}

public enum MovingType
{
    Move,
    Mixer
}

/// <summary>
/// count is 3, the number of offers, so it can bound a loop or size an array over Novice, HalfPrice
/// and Double.
/// </summary>
public enum OfferType
{
    Novice,
    HalfPrice,
    Double,
    
    count
}

/// <summary>
/// Success is 0, so a result that is never set reads as Success, not as one of the failure codes 1
/// to 3.
/// </summary>
public enum PaymentCheckResultCode
{
    Success,
    Failed,
    Timeout,
    HttpError
}

public enum PostMessageType
{
    Lives,
    LivesGift
}

/// <summary>
/// unknown is 0 and is the default. Error is 2 and Critical_Error is 3, unlike TLogType, where
/// Error is 0.
/// </summary>
public enum ReportLevel
{
    unknown,
    Log,
    Error,
    Critical_Error
}

/// <summary>
/// Coins is 0, so a reward with no type set reads as Coins; TreeToyID is 7, the last member.
/// </summary>
public enum RewardType
{
    Coins,
    BonusSnowball,
    BonusLightning,
    BonusWind,
    Life,
    Move,
    BonusesAll,
    TreeToyID
}

/// <summary>
/// Undefined is set to -1, outside the 0 to 4 run of the other scenes, so an unset SceneId is 0,
/// Preloader, not Undefined.
/// </summary>
public enum SceneId
{
    Preloader,
    Menu,
    Map,
    Game,
    Tree17,
    Undefined = -1
}

/// <summary>
/// SendInvite is 0 and is the default. The five members follow the same order as the
/// SelectFriendsWindow title texts in LangElement.
/// </summary>
public enum SelectFriendsWindowType
{
   SendInvite,
   SendLives,
   RequestFood,
   RequestLives,
   RequestMoves
}

/// <summary>
/// ProductServer is 0, so a choice that is never set reads as ProductServer; Local is 3.
/// </summary>
public enum ServerPicked
{
   ProductServer,
   TestAServer,
   TestBServer,
   Local
}

/// <summary>
/// Purple is 1, so 0, the value of an unset field, names no skull; Yellow and Green are 2 and 3.
/// </summary>
public enum SkullType
{
    Purple = 1,
    Yellow,
    Green
}

/// <summary>
/// Login is 0 and is the default request.
/// </summary>
public enum SocialNetworkRequest
{
    Login,
    WallPost,
    InviteToApp
}

/// <summary>
/// None is 0, so a network that is never set reads as None. FB, VK and OK are 1 to 3, and the
/// trailing comma adds no member.
/// </summary>
public enum SocialNetworkType
{
    // Порядок соответствует порядку отображения кнопок соц.сетей!
    None,
    FB,
    VK,
    OK,
}

/// <summary>
/// Each member up to wall_stone has an explicit number equal to its position, 0 to 88. rotation
/// jumps to 92, so 89 to 91 have no name. count is 93, one above rotation: it exceeds the highest
/// value rather than matching the 90 named sounds.
/// </summary>
public enum SoundType
{
    g_tutor_show                = 0,
    g_tutor_hide                = 1,
    g_tutor_hint                = 2,
    g_bonus_select              = 3,
    g_bonus_snowball            = 4,
    g_bonus_lightning           = 5,
    g_bonus_wind                = 6,
    g_combo01                   = 7,
    g_combo02                   = 8,
    g_combo03                   = 9,
    g_combo04                   = 10,
    g_combo05                   = 11,
    g_combo06                   = 12,
    g_task_collect              = 13,
    g_task_complete             = 14,
    g_moves2score_start         = 15,
    g_moves2score_finish        = 16,
    g_level_won_firework        = 17,
    g_item_select               = 18,
    g_item_move                 = 19,
    g_item_move_fail            = 20,
    g_item_fall                 = 21,
    g_item_hint                 = 22,
    g_bomb_spawn                = 23,
    g_bomb_cross_explode        = 24,
    g_bomb_hlong_explode        = 25,
    g_bomb_vlong_explode        = 26,
    g_bomb_slong_spawn          = 27,
    g_bomb_slong_explode        = 28,
    g_bomb_combo_explode        = 29,
    g_yeti_jump                 = 30,
    g_yeti_land                 = 31,
    g_box_damage                = 32,
    g_ice_damage                = 33,
    g_bird_jump                 = 34,
    g_bird_collect              = 35,
    g_downitem_collect          = 36,
    g_elf_move                  = 37,
    g_diamond_damage            = 38,
    g_lock_damage               = 39,
    g_spirit_move               = 40,
    g_spirit_evanesce           = 41,
    g_cookie_fall               = 42,
    g_cookie_damage             = 43,
    g_snow_spawn                = 44,
    g_snow_damage               = 45,
    g_sweet_damage              = 46,
    g_sweet_destroy             = 47,
    g_wreath_ribbons            = 48,
    g_wreath_bows               = 49,
    g_wreath_bulbs              = 50,
    g_wreath_bell               = 51,
    g_garland_active            = 52,
    g_garland_activated         = 53,
    map_newseason_clouds        = 54,
    w_window_show               = 55,
    w_window_hide               = 56,
    w_level_win                 = 57,
    w_level_lose                = 58,
    w_level_star1               = 59,
    w_level_star2               = 60,
    w_level_star3               = 61,
    w_newseason                 = 62,
    SwitchSeason                = 63,
    WindowAfterWin              = 64,
    t_open_scene                = 65,
    t_gift_showup               = 66,
    t_gift_grow                 = 67,
    t_gift_open                 = 68,
    t_toy_take                  = 69,
    t_toy_put                   = 70,
    t_toy_collect               = 71,
    common_click                = 72,
    common_buy                  = 73,
    common_scroll               = 74,
    g_blizzard_move             = 75,
    g_blizzard_damage           = 76,
    reward_show                 = 77,
    reward_hide                 = 78,
    stone_eyes                  = 79,
    stone_fall                  = 80,
    stone_food                  = 81,
    stone_joy                   = 82,
    stone_mouth                 = 83,
    stone_tongue                = 84,
    plate_app                   = 85,
    plate_fly                   = 86,
    wall_app_slot               = 87,
    wall_stone                  = 88,
    
    rotation                    = 92,
    
    count                       = 93
}

/// <summary>
/// Simple is 0, so an item whose super type is never set reads as Simple.
/// </summary>
public enum SuperType
{
    Simple,
    LongHorizontal,
    LongVertical,
    Cross,
    SuperLong
}

/// <summary>
/// Initialize is 0 and is the default reason.
/// </summary>
public enum SuperTypeSetReason
{
    Initialize,
    ChangeInCombination
}
/// <summary>
/// Seven members, Error 0 to Timeout 6. The numbers do not match ReportLevel: Log is 1 there and 3
/// here.
/// </summary>
public enum TLogType
{
    Error,
    Assert,
    Warning,
    Log,
    Exception,
    Critical,
    Timeout
}

/// <summary>
/// none is -1, so an unset TaskShowPlace is 0, which is Window, not none; none has to be assigned
/// explicitly.
/// </summary>
public enum TaskShowPlace
{
    none = -1,
    Window,
    Game
}

/// <summary>
/// The real task types run from Tile 0 to Treasure 16, followed by Unknown 17 and None 18, so an
/// unset field reads as Tile, not None. The numbers differ from ItemType, where Tile is 3 and Yeti
/// 4, against 0 and 1 here.
/// </summary>
public enum TaskType
{
    Tile,
    Yeti,
    Ice,
    Bird,
    DownItem,
    Elf,
    Diamond,
    Petard,
    Spirit,
    Cookie,
    Snow,
    Sweet,
    ElfGirl,
    Wreath,
    Garland,
    Blizzard,
    Treasure,

    Unknown,
    None
}

/// <summary>
/// None is 0, so text has no effect unless Shadow or Outline is set.
/// </summary>
public enum TextMeshEffect
{
    None,
    Shadow,
    Outline
}

public enum TopPersonMode
{
    FromLevelStartAndWinWindows,
    FromChampionWindow
}

/// <summary>
/// Player is 0, so an entry with no type set reads as Player.
/// </summary>
public enum TopPersonType
{
    Player,
    Friend,
    Dummy
}

/// <summary>
/// Default is 0 and Tree17 is 15; the blank line does not affect the numbering.
/// </summary>
public enum TransactionCallReason
{
    Default,
    Bonus,
    Moves,
    Lives,
    Season,
    ActionAtStartApp,
    ActionAtLevelClick,
    Yeti,
    Bird,
    Petard,
    Snow,
    MapOfferButtonClick,
    ActionAfterLevel,
    Paywall,
    BonusForLastTarget,
    
    Tree17
}

/// Содержит ID предметов из Аппстора.
public enum TransactionItem
{
    /// <summary>
    /// None is 0, so an item that is never set reads as None.
    /// </summary>
    None,
    BonusPackage1,
    BonusPackage2,
    BonusPackage3,
    BonusPackage4,
    BonusPackage5,
    BonusPackage6,
    /// <summary>
    /// Moves to Snow are 7 to 13 and Tree17 is 14.
    /// </summary>
    Moves,
    Lives,
    Season,
	
    Yeti,
    Bird,
    Petard,
    Snow,
    
    Tree17
}

/// <summary>
/// MakeCombination is 0 and is the default step; ClickNextButton is 5.
/// </summary>
public enum TutorialStepType
{
    MakeCombination,
    ClickSingleBonusIcon,
    ClickLineBonusIcon,
    ClickMixerBonusIcon,
    UseBonus,
    ClickNextButton
}

/// <summary>
/// Inactive (0) and Active (1) have the same numbers as in UIElementState, so those two values cast
/// across correctly; Completed (2) has no match there.
/// </summary>
public enum UIElementCompleteState
{
    Inactive,
    Active,
    Completed
}

public enum UIElementState
{
    Inactive,
    Active
}

/// <summary>
/// Friends is 0 and is the default; AlreadyCompleted is 2.
/// </summary>
public enum ViralQuestType
{
    Friends,
    Levels,
    AlreadyCompleted
}

/// <summary>
/// Bottom is 0, so a wall side that is never set reads as Bottom.
/// </summary>
public enum WallType
{
   Bottom,
   Top,
   Right,
   Left
}

/// <summary>
/// count is 4, the number of backs from 0 to 3. None (-2) and Custom (-1) lie below that range, so
/// a loop from 0 while below count skips them.
/// </summary>
public enum WindowBackType
{
	None 	   = -2, // No back.
    Custom     = -1, // Custom back.
    Default    = 0, // Обычный синий фон.
    Default_Short = 1, // Обычный синий фон, но более короткий.
    Gold       = 2, // Золотой фон.
    Gold_Short = 3, // Золотой фон, но более короткий.
    
    count      = 4
}

/// <summary>
/// count takes 4, one after AutoOn (3), which equals the number of title types from None upward.
/// </summary>
public enum WindowTitleType
{
    None    = 0,  // Заголовка нет
    Various = 1,
    AutoOff = 2,
    AutoOn  = 3,

    count

}

/// <summary>
/// Every member has an explicit number. 33 is skipped between RateApp (32) and SelectFriends (34).
/// </summary>
public enum WindowType
{
    Ad                  = 0,
    Authorization       = 1,
    Bank                = 2,
    Bird                = 3,
    BuyBonus            = 4,
    BuyLives            = 5,
    BuyMoves            = 6,
    Champion            = 7,
    ConfirmSocial       = 8,
    CrossPromo          = 9,
    DailyBonus          = 10,
    DiscountInfo        = 11,
    ExitGame            = 12,
    Help                = 13,
    Info                = 14,
    Invite              = 15,
    Language            = 16,
    LevelDefeat         = 17,
    LevelExit           = 18,
    LevelStart          = 19,
    LevelTask           = 20,
    LevelWin            = 21,
    Mail                = 22,
    NewSeason           = 23,
    NoConnection        = 24,
    Offer               = 25,
    OfferWall           = 26,
    OpenBag             = 27,
    Paywall             = 28,
    Petard              = 29,
    Postcards           = 30,
    Quest               = 31,
    RateApp             = 32,
    SelectFriends       = 34,
    Settings            = 35,
    Tutorial            = 36,
    VkGroup             = 37,
    Yeti                = 38,
    Snow                = 39,

    /// <summary>
    /// Tree windows start at 1001, well above the 0–39 range of the other windows.
    /// </summary>
    TreeDecorations     = 1001,
    TreeQuests          = 1002,
    TreeGift            = 1003,
    TreeRemoveAll       = 1004,

    /// <summary>
    /// Int32 comes from the using System line at the top. These two members take 2147483646 and
    /// 2147483647, the largest int values, above every other window number.
    /// </summary>
    Cheats              = Int32.MaxValue - 1,
    WindowsShowList     = Int32.MaxValue
}

/// <summary>
/// move is 0, so an animation that is never set reads as move, not idle.
/// </summary>
public enum YetiAnimation
{
    move,
    idle
}

/// <summary>
/// Any is 0, so a type that is never set reads as Any; Regular and Chief are 1 and 2, and count is
/// 3.
/// </summary>
public enum YetiType
{
    Any,
    Regular,
    Chief,
    
    count
}
