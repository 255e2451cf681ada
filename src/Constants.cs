using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fixed game values. Const fields are copied into calling code at compile time, so changing one
/// needs a rebuild of every assembly that uses it.
/// </summary>
public class Constants
{
    public const int MIXING_MAX_COUNT = 5;
    public const int CELL_SIZE = 70;
    public const int ITEM_SPEED = 750;
    /// <summary>
    /// A 9 × 9 field of 70-unit cells spans 630 units per side.
    /// </summary>
    public const int FIELD_SIZE = 9;

    /// <summary>
    /// These are the match lengths 4 and 5 that the line (400) and mixer (500) booster prices below
    /// refer to.
    /// </summary>
    public const int LONG_COUNT = 4;
    public const int SUPER_LONG_COUNT = 5;

    // Очки
    public const int BOOT_POINTS = 5000;
    public const int FISH_POINTS = 100;
    public const int FISH_TARGET_POINTS = 500;
    public const int DOWN_POINTS = 5000;
    public const int PACKAGE_POINTS = 1000;
    public const int COOKIE_POINTS = 200;
    public const int SWEET_LAYER_POINTS = 100;
    public const int SNOW_POINTS = 200;
    public const int BOOSTER_WITH_MOVES = 1;
    public const int FIELD_GENERATION_MIXES = 1000;
    public const int ELF_GIRL_POINTS = 2000;
    /// <summary>
    /// readonly fixes only the reference; the list can still be changed at runtime. Entries are in
    /// display order, not CardId order. Each id from 1 to 8 appears once, and its SpriteName
    /// repeats the id in parentheses. Prices rise in pairs: 0, 30, 60, 90.
    /// </summary>
    public static readonly List<PostcardInfo> CARDS = new List<PostcardInfo>()
    {
        new PostcardInfo()
        {
            CardId = 3,
            Price = 0,
            SpriteName = "postcard (3)",
            VkName = "photo-108296477_456239029"
        },
        new PostcardInfo()
        {
            CardId = 5,
            Price = 0,
            SpriteName = "postcard (5)",
            VkName = "photo-108296477_390853411"
        },
        new PostcardInfo()
        {
            CardId = 2,
            Price = 30,
            SpriteName = "postcard (2)",
            VkName = "photo-108296477_390853404"
        },
        new PostcardInfo()
        {
            CardId = 8,
            Price = 30,
            SpriteName = "postcard (8)",
            VkName = "photo-108296477_390853414"
        },
        new PostcardInfo()
        {
            CardId = 4,
            Price = 60,
            SpriteName = "postcard (4)",
            VkName = "photo-108296477_390853409"
        },
        new PostcardInfo()
        {
            CardId = 6,
            Price = 60,
            SpriteName = "postcard (6)",
            VkName = "photo-108296477_390853412"
        },
        new PostcardInfo()
        {
            CardId = 1,
            Price = 90,
            SpriteName = "postcard (1)",
            VkName = "photo-108296477_390853403"
        },
        new PostcardInfo()
        {
            CardId = 7,
            Price = 90,
            SpriteName = "postcard (7)",
            VkName = "photo-108296477_390853413"
        },
    };
    public const int INFECTED_POINTS = 500;
    public const int LOCKED_POINTS = 0;
    public const int TILE_POINTS = 10;
    public const int TILE_TARGET_POINTS = 300;

    public const int LONG_POINTS = 100;
    public const int CROSS_POINTS = 100;
    public const int SUPER_LONG_POINTS = 500;
    public const int PETARD_POINTS = 500;
    public const int SPIRIT_POINTS = 3000;

    // Цена бустера за одиночное использование.
    // От одиночного бустера является цена кнопки в меню.
    public const int BONUS_PRICE_SINGLE = 300;

    // Цена бустера выпадающего после матча 4
    public const int BONUS_PRICE_LINE = 400;

    // Цена бустера выпадающего после матча 5
    public const int BONUS_PRICE_MIXER = 500;

    // Цена 5 ходов
    public const int MOVES_PRICE = 70;

    public const int MOVES_ADDITIONAL_PRICE = 18;

    // На сколько ходов добавится
    public const int MOVES_RESTORED = 5;
    public const int TIME_RESTORED = 10;

    // Coins per friend
    public const int COINS_PER_FRIEND = 30;

    // Максимальное количество жизней
    public const int MAX_LIVES = 5;

    // Максимальное количество уровней в сезоне
    public const int MAX_LEVEL_IN_SEASON = 20;

    // Максимальное количество сезонов
    public const int MAX_SEASON_COUNT = 53;

    // Максимальное количество мешков с наградами
    public const int MAX_BAGS = 3;

    // Сколько очков необходимо набрать для получения мешка
    public const int STARS_PER_BAG = 20;

    // количество бонусов в мешке
    public const int BAG_BONUSES_COUNT = 1;

    // Цена очистки одного йети ///  это обсолете!
    public const int YETI_CLEAR_PRICE = 70;

    // Цена очистки одного голубя //// это обсолете!!
    public const int RETURN_BIRD_PRICE = 70;

    // Цена взрыва петарды и ее таймера
    public const int PETARD_PRICE = 70;
    public const int PETARD_TIMER_COUNT_BUY = 3;

    // Цена уничтожения одной плитки сугроба
    public const int SNOW_PRICE = 90;

    // Цена бливзарда
    public const int BLIZZARD_PRICE = 70;

    // Минимальное кол-во монет
    public const int DEFAULT_COINS = 250;

    // Минимальная и максимальная задержка между подарками + 7 дней
    public const int GIFT_MIN_MINUTES = 1440;
    /// <summary>
    /// 1440 to 2880 minutes is 24 to 48 hours between gifts.
    /// </summary>
    public const int GIFT_MAX_MINUTES = 2880;
    public const int GIFT_DAYS = 7;

    /// <summary>
    /// Seven entries, the same count as GIFT_DAYS. The array elements stay writable despite
    /// readonly.
    /// </summary>
    public static readonly EverydayGiftData[] EVERYDAY_GIFTS =
    {
        new EverydayGiftData() {Type = RewardType.Coins, Count = 5},
        new EverydayGiftData() {Type = RewardType.Move, Count = 3},
        new EverydayGiftData() {Type = RewardType.BonusWind, Count = 1},
        new EverydayGiftData() {Type = RewardType.Coins, Count = 10},
        new EverydayGiftData() {Type = RewardType.BonusSnowball, Count = 1},
        new EverydayGiftData() {Type = RewardType.BonusLightning, Count = 1},
        new EverydayGiftData() {Type = RewardType.Coins, Count = 30}
    };

    public const int MAX_SOUND_TONE = 6;

    // Цена сезона
    public const int SEASON_PRICE = 150;

    // Время действия акций
    public const int ACTION_TIME_MINUTES = 4320;

    // Минимальное время действия акций
    public const int ACTION_TIME_MINUTES_MAX = 1580;

    // Цена заряжения бустеров для випов
    public const int ACTION_VIP_MONEY = 20;

    // Вознаграждение за первоначальную авторизацию в ВК
    public const int AUTH_REWARD = 300;

    // Вознаграждение за первоначальную авторизацию в ВК free ходы
    public const int FREE_MOVES_REWARD = 3;

    // Время восстановления жизни
    public const int LIVE_RESTORE_TIME = 1800;

    // Сколько времени должно пройти в секундах, чтобы на пауволле обновился показ
    public const int PAYWALL_ATTEMPT_RESTORE_TIME = 86400;

    // Время безлимитных жизней после покупки
    public const int UNLIMITED_TIME = 259200;

    // Цена одной жизни
    public const int LIVES_PRICE = 80;

    // Бустеры первого пакета
    public const int PACKAGE_1 = 190;
    public const int PACKAGE_1_SIZE = 3;

    // Жизни второго пакета
    public const int PACKAGE_2 = 490;
    public const int PACKAGE_2_DISCOUNT = 570;
    public const int PACKAGE_2_SIZE = 9;

    // Бустеры третьего пакета
    public const int PACKAGE_3 = 290;
    public const int PACKAGE_3_SIZE = 3;

    // Жизни четвертого пакета
    public const int PACKAGE_4 = 740;
    public const int PACKAGE_4_DISCOUNT = 870;
    public const int PACKAGE_4_SIZE = 9;

    // Ходы пятого пакета
    public const int PACKAGE_5 = 90;
    public const int PACKAGE_5_SIZE = 3;

    // Ходы шестого пакета
    public const int PACKAGE_6 = 230;
    public const int PACKAGE_6_DISCOUNT = 270;
    public const int PACKAGE_6_SIZE = 9;

    public const int VIRAL_QUEST_COINS = 500;

    #region URLS

    public const string APP_LINK_FB = "https://apps.facebook.com/merryxmasgame";
    public const string APP_LINK_VK = "http://vk.com/app5159695";

    public const string APP_LINK_OK = "http://ok.ru/game/goodies";

    public const string VK_GROUP_LINK = "https://vk.com/s_novym_godom_game";
    public const string FB_GROUP_LINK = "https://www.facebook.com/Merry-Xmas-918085564928297";
    public const string OK_GROUP_LINK = "https://ok.ru/group/52691702186195";
    
    public const string RATE_URL = "market://details?id=com.eva.merrychristmas";
    public const string RATE_URL_IOS = "itms-apps://itunes.apple.com/app/id1052222139";

    #endregion

    #region FACT_PLAY

    // Анти фаст-плей пинг игроку каждые 5 уровней после подарка
    public const int FACT_PLAY_COUNTS = 5;

    #endregion

    // Ежедневный подарок (количество возвращаемых жизней)
    public const int LIVES_FROM_GIFT_RESTORED_COUNT = 1;

    #region COLLECTION_NAMES

    public const string EngCollectionName = "Eng";
    public const string RusCollectionName = "Ru";

    #endregion

    #region AD

    // Награда за просмотр рекламы в монетках
    public const int AD_REWARD = 10;
    public const int AD_SESSIONS = 3;

    #endregion

    #region INACTION

    public const float MAP_INACTION_TIME = 60;
    /// <summary>
    /// 24 * 60 * 60 = 86400, the same count as PAYWALL_ATTEMPT_RESTORE_TIME.
    /// </summary>
    public const float MAP_INACTION_DELAY_TIME = 24 * 60 * 60;

    #endregion

    #region CROSSPROMO

    public const int CROSSPROMO_MIN_LEVEL = 5;
    /// <summary>
    /// 24 * 60 = 1440 minutes, the same as GIFT_MIN_MINUTES.
    /// </summary>
    public const int CROSSPROMO_MIN_MINUTES = 24 * 60;

    #endregion

    public const int SNOW_INFECTED_STEPS = 1;
    /// <summary>
    /// Both values have DateTimeKind.Unspecified, so comparing them with DateTime.Now or
    /// DateTime.UtcNow applies no time-zone conversion.
    /// </summary>
    public static readonly System.DateTime GIFT_TIME_RU = new System.DateTime(2016, 1, 1, 0, 0, 0);
    public static readonly System.DateTime GIFT_TIME_EN = new System.DateTime(2015, 12, 25, 0, 0, 0);

    /// <summary>
    /// In .NET custom formats ':' stands for the culture's time separator while '.' is literal.
    /// Format and parse with CultureInfo.InvariantCulture to always get colons.
    /// </summary>
    public const string TIME_PATTERN = "yyyy.MM.dd HH:mm:ss";

    public const string PRIVACY_POLICY = "http://obviren.ru/privacypolicy/en.html";

    public static readonly string[] COLOR_NAMES =
    {
        "blue",
        "green",
        "orange",
        "purple",
        "red",
        "yellow",
    };

    /// <summary>
    /// Must equal COLOR_NAMES.Length, which is 6.
    /// </summary>
    public const int COLORS_COUNT = 6;

    // Текущий размер ёлки округления
    public const float TREE_EDIT_SCALE = 1f;
    /// <summary>
    /// Relative to TREE_EDIT_SCALE of 1, the view shows the tree at 90%, TREE_POST_SCALE at 75% and
    /// TREE_FBPOST_SCALE at 40%.
    /// </summary>
    public const float TREE_VIEW_SCALE = 0.9f;
    public const float TREE_POST_SCALE = 0.75f;
    public const float TREE_FBPOST_SCALE = 0.4f;
}
