/*
 * Keeps the player's saved state in one static UserData record: season and level progress, coins,
 * the three booster counts, lives, daily gifts, special-season flags and social ids. LoadUserData
 * reads the record through PlayerPrefsSaver and then runs the time-based recalculations for the
 * daily gift, life regeneration, timed actions and cross promo. RefreshDataAfterUnpause runs the
 * same recalculations without re-reading. Methods that change the record edit fields in memory and
 * usually call WriteUserData, then raise OnCoinsChanged or OnBoostersChanged. The Zenject-built
 * instance only copies its injected services into static fields, so it must be constructed, and
 * LoadUserData must run, before the static members that dereference _userData.
 */
using System;
using System.Collections.Generic;
using Payment;
using UnityEngine;
using Zenject;

/// <summary>
/// Container-bound as IInitializable, but Initialize has no body. The real work is done by static
/// members, which read the services this instance stored.
/// </summary>
public class UserDataHolder : IInitializable
{
    /// <summary>
    /// Filled only by the constructor. Static methods that use these services, such as
    /// DecreaseLives, AddPurchase and OnSucessLoginedFirstTime, find null here if no instance has
    /// been built yet.
    /// </summary>
    private static IRewardsController _rewardsController;
    private static TreeData.ITree17DataController _treeDataController;
    private static SceneParamsRepository _sceneParamsRepository;
    /// <summary>
    /// The single shared save record. It stays null until LoadUserData assigns it, and most members
    /// below index into it with no null check.
    /// </summary>
    private static UserData _userData;

    /// <summary>
    /// Offer flags that only CalcualteTimeAction assigns, and only ever to true, so within this
    /// class they stay set once raised.
    /// </summary>
    private static bool _firstAction;
    private static bool _secondAction;
    private static bool _vipAction;

    /// <summary>
    /// Raised through FireOnCoinsChangedEvent and FireOnBoosterChangedEvent. Both are static, so
    /// subscribers stay attached across every use of the holder.
    /// </summary>
    public static event Action OnCoinsChanged;
    public static event Action OnBoostersChanged;

    /// <summary>
    /// Stores the injected services in static fields, overwriting any stored by an earlier
    /// instance. This is how the otherwise static API reaches them.
    /// </summary>
    public UserDataHolder(SceneParamsRepository sceneParamsRepository, IRewardsController rewardsController, TreeData.ITree17DataController treeDataController)
    {
        _sceneParamsRepository = sceneParamsRepository;
        _rewardsController = rewardsController;
        _treeDataController = treeDataController;
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// Rebuilds the life-restore clock from timer, the seconds still left before the next life.
    /// LiveTime is backdated so that (LIVE_RESTORE_TIME - timer) seconds appear already elapsed in
    /// the current period.
    /// </summary>
    public static void SetTimer(float timer)
    {
        // For example, with timer = 100, LiveTime becomes now + 100 - LIVE_RESTORE_TIME. The
        // elapsed time measured against it is therefore LIVE_RESTORE_TIME - 100.
        _userData.LiveTime = DateTime.Now.AddSeconds(timer).AddSeconds(-Constants.LIVE_RESTORE_TIME).ToString("yyyy.MM.dd HH:mm:ss");
        WriteUserData();
        // Reloading reruns CalculateLives and the other recalculations, and these also assign
        // _timer. The next line overrides that value with the exact elapsed figure.
        LoadUserData();
        _timer = Constants.LIVE_RESTORE_TIME - timer;
    }

    /// <summary>
    /// Finds the furthest reachable point. It walks the seasons in order and stops at the first
    /// season whose paywall is not won, then reports that season together with its openedLevel. If
    /// every paywall is won, the last season is reported. Returns null before data is loaded.
    /// </summary>
    public static OpenedLevelData GetOpenedLevel()
    {
        if (_userData == null || _userData.Seasons == null)
            return null;

        int openedLevel = 0;
        int openedSeason = 0;

        OpenedLevelData data = new OpenedLevelData();

        for (int k = 0; k < _userData.Seasons.Length; k++)
        {
            openedLevel = 0;
            // openedLevel holds the position after the highest level with a score, so gaps are
            // ignored. For example, scores on levels 0 and 2 give openedLevel = 3.
            for (int i = 0; i < _userData.Seasons[k].Levels.Length; i++)
            {
                if (_userData.Seasons[k].Levels[i].Score > 0)
                    openedLevel = i + 1;
            }

            openedSeason = k;
            // Ending the loop here keeps openedSeason and openedLevel on the first season still
            // locked behind its paywall.
            if (!_userData.Seasons[k].PaywallLevel.Win)
                break;
        }

        data.OpenedLevel = openedLevel;
        data.OpenedSeason = openedSeason;

        return data;
    }

    /// <summary>
    /// A season counts as opened only when its paywall level is won. The index is not
    /// range-checked.
    /// </summary>
    public static bool IsSeasonOpened(int season)
    {
        return _userData.Seasons[season].PaywallLevel.Win;
    }

    public static int GetStarsForLevel(int season, int level)
    {
        return _userData.Seasons[season].Levels[level].Stars;
    }

    /// <summary>
    /// Sums stars over one season's levels. Unloaded data gives 0, but an out-of-range season index
    /// throws.
    /// </summary>
    public static int GetStarsForSeason(int season)
    {
        int starsCount = 0;
        if (_userData != null && _userData.Seasons != null)
        {
            for (int i = 0; i < _userData.Seasons[season].Levels.Length; i++)
            {
                starsCount += _userData.Seasons[season].Levels[i].Stars;
            }
        }
        return starsCount;
    }

    public static int GetTotalStars()
    {
        if (_userData == null || _userData.Seasons == null)
            return 0;

        int starsCount = 0;

        for (int s = 0; s < _userData.Seasons.Length; s++)
        {
            for (int i = 0; i < _userData.Seasons[s].Levels.Length; i++)
            {
                starsCount += _userData.Seasons[s].Levels[i].Stars;
            }
        }

        return starsCount;
    }

    /// <summary>
    /// Normal levels count as played after one recorded attempt. A paywall level counts as played
    /// only once it has been won, so lost paywall attempts don't count.
    /// </summary>
    public static bool IsLevelPlayedBefore(int season, int level, LevelType type)
    {
        if (type == LevelType.Normal)
        {
            return _userData.Seasons[season].Levels[level].NormalAttempts > 0;
        }
        else
        {
            return _userData.Seasons[season].PaywallLevel.Win;
        }
    }

    /// <summary>
    /// For normal levels, returns the number of the next attempt, which is the recorded attempts
    /// plus one. For the paywall, returns 1 if the last paywall attempt was within seven days and 0
    /// otherwise, including when no attempt date is stored.
    /// </summary>
    public static int GetLevelAttempt(int season, int level, LevelType type)
    {
        switch (type)
        {
            case LevelType.Normal:
                return _userData.Seasons[season].Levels[level].NormalAttempts + 1;
            case LevelType.PayWall:
                string timeString = _userData.Seasons[season].PaywallLevel.AttemptDate;
                if (timeString == null || timeString == string.Empty)
                    return 0;
                else
                {
                    // For example, an attempt date five days ago gives TotalDays of about 5, so
                    // this returns 1. Eight days ago returns 0.
                    TimeSpan ts = DateTime.Now.Subtract(DateTime.Parse(timeString));

                    if (ts.TotalDays <= 7)
                        return 1;
                    else
                        return 0;
                }
        }

        // Reached only for a level type other than Normal or PayWall.
        return 1;
    }


    /// <summary>
    /// A normal level counts as passed when it has any score above zero, and a paywall when it is
    /// won. Any other type is logged and reported as not passed.
    /// </summary>
    public static bool IsLevelPassed(int season, int level, LevelType levelType)
    {
        switch (levelType)
        {
            case LevelType.Normal:
                if (_userData.Seasons[season].Levels[level].Score > 0)
                    return true;

                return false;
            case LevelType.PayWall:
                return _userData.Seasons[season].PaywallLevel.Win;
            default:
                Debug.LogError("Wrong data for level: season " + season + ", level " + level + ", levelType " + levelType);
                return false;
        }
    }

    /// <summary>
    /// With isSpecial set, season is ignored and the level is read from the separate special
    /// season.
    /// </summary>
    public static int GetScoreForLevel(int season, int level, bool isSpecial = false)
    {
        if (isSpecial)
        {
            return _userData.SpecialSeason.Levels[level].Score;
        }
        return _userData.Seasons[season].Levels[level].Score;
    }

    public static int GetCoins()
    {
        if (_userData != null)
            return _userData.Coins;
        return 0;
    }

    /// <summary>
    /// Booster counts are stored per type, with Line, Single and Mixer each having their own field.
    /// Unloaded data or an unknown type gives 0.
    /// </summary>
    public static int GetBonus(BonusType type)
    {
        if (_userData == null) return 0;

        switch (type)
        {
            case BonusType.Line:
                return _userData.LineBonus;
            case BonusType.Single:
                return _userData.SingleBonus;
            case BonusType.Mixer:
                return _userData.MixerBonus;
        }
        return 0;
    }
    
    /// <summary>
    /// Charges the coin price of one booster without checking the balance and without changing any
    /// booster count. Callers are expected to have verified funds, for example with CheckCoins.
    /// </summary>
    public static void UseBonusWithCoins(BonusType type)
    {
        int price = GetBonusPrice(type);
        
        _userData.Coins -= price;
        
        WriteUserData();
        FireOnCoinsChangedEvent();
    }
    
    public static int GetBonusPrice(BonusType type)
    {
        switch (type)
        {
            case BonusType.Single:
                return 300;
            case BonusType.Line:
                return 400;
            case BonusType.Mixer:
                return 500;
        }

        return 0;
    }

    public static bool IsSpecialSeasonPlayed()
    {
        return _userData.IsSpecialSeasonPlayed;
    }

    /// <summary>
    /// This setter and the special-season setters below change memory only. They reach storage with
    /// the next WriteUserData call made by another member.
    /// </summary>
    public static void SpecialSeasonPlayed()
    {
        _userData.IsSpecialSeasonPlayed = true;
    }

    public static bool IsSpecialTutorialShowed()
    {
        return _userData.IsSpecialTutorialShowed;
    }

    public static void SpecialTutorialShowed()
    {
        _userData.IsSpecialTutorialShowed = true;
    }

    public static bool IsLooseSpecialProgress()
    {
        return _userData.IsLooseSpecialProgress;
    }

    public static void SetLooseSpecialProgress(bool state)
    {
        _userData.IsLooseSpecialProgress = state;
    }

    public static bool IsSpecialSeasonCompleted()
    {
        return _userData.IsSpecialSeasonCompleted;
    }

    public static void SetSpecialSeasonCompleted(bool state)
    {
        _userData.IsSpecialSeasonCompleted = state;
    }
    
    /// <summary>
    /// Parses the stored time of the last special close window. Parsing throws if the string is
    /// empty or malformed.
    /// </summary>
    public static bool IsSpecialCloseWindowShowedToday()
    {
        Debug.Log(_userData.LastSpecialCloseWindowTime);
        DateTime dt = DateTime.Parse(_userData.LastSpecialCloseWindowTime);
        // Days < 1 means less than 24 hours have elapsed, not that the date is the same. A window
        // shown at 23:00 still counts as today at 22:00 on the next day.
        return DateTime.Now.Subtract(dt).Days < 1;
    }

    public static void SetSpecialCloseWindowTimeToday()
    {
        _userData.LastSpecialCloseWindowTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
    }

    /// <summary>
    /// Unlike the neighbouring special-season setters, this one persists immediately.
    /// </summary>
    public static void SetSpecialLocationExpired()
    {
        _userData.SpecialLocationExpired = true;
        WriteUserData();
    }

    public static bool IsSpecialLocationExpired()
    {
        return _userData.SpecialLocationExpired;
    }

    public static DateTime GetSpecialSeasonTimeExpire()
    {
        return DateTime.Parse(_userData.SpecialSeasonTimeExpire);
    }

    /// <summary>
    /// Grants 500 coins and 3 of each booster, then marks the special season completed. No coin or
    /// booster event is raised here, and no write is made.
    /// </summary>
    public static void ConsumeSpecialSeasonCompleteBonus()
    {
        _userData.Coins += 500;
        _userData.MixerBonus += 3;
        _userData.SingleBonus += 3;
        _userData.LineBonus += 3;

        SetSpecialSeasonCompleted(true);
    }
    
    /// <summary>
    /// Removes one booster of the given type if any remain, so counts never go below zero. The
    /// change event and the save still happen when nothing was removed.
    /// </summary>
    public static void UseBonus(BonusType type)
    {
        switch (type)
        {
            case BonusType.Line:
                if (_userData.LineBonus > 0)
                    _userData.LineBonus--;
                break;
            case BonusType.Single:
                if (_userData.SingleBonus > 0)
                    _userData.SingleBonus--;
                break;
            case BonusType.Mixer:
                if (_userData.MixerBonus > 0)
                    _userData.MixerBonus--;
                break;
        }

        FireOnBoosterChangedEvent();
        WriteUserData();
    }

    /// <summary>
    /// Applies a booster package bought for coins. Each package maps to one booster type and a
    /// count of 3 or 9. The count is added and the price is deducted without a balance check. The
    /// returned PackagePurchased reports price, count and type.
    /// </summary>
    public static PackagePurchased BuyBonusPackage(BonusPackageType type)
    {
        PackagePurchased purchased = new PackagePurchased();
        // An unrecognised package leaves this default Line type and the PackagePurchased defaults
        // in place for Count and Price.
        BonusType bonusType = BonusType.Line;

        switch (type)
        {
            case BonusPackageType.Package1:
                purchased.Price = 190;
                purchased.Count = 3;
                bonusType = BonusType.Single;
                break;
            case BonusPackageType.Package2:
                purchased.Price = 490;
                purchased.Count = 9;
                bonusType = BonusType.Single;
                break;
            case BonusPackageType.Package3:
                purchased.Price = 290;
                purchased.Count = 3;
                bonusType = BonusType.Line;
                break;
            case BonusPackageType.Package4:
                purchased.Price = 740;
                purchased.Count = 9;
                bonusType = BonusType.Line;
                break;
            case BonusPackageType.Package5:
                purchased.Price = 90;
                purchased.Count = 3;
                bonusType = BonusType.Mixer;
                break;
            case BonusPackageType.Package6:
                purchased.Price = 230;
                purchased.Count = 9;
                bonusType = BonusType.Mixer;
                break;
        }

        // The prices set above repeat GetBonusPackagePrice, so a price change must be made in both
        // places.
        switch (bonusType)
        {
            case BonusType.Line:
                _userData.LineBonus += purchased.Count;
                break;
            case BonusType.Single:
                _userData.SingleBonus += purchased.Count;
                break;
            case BonusType.Mixer:
                _userData.MixerBonus += purchased.Count;
                break;
        }

        purchased.BonusType = bonusType;

        _userData.Coins -= purchased.Price;

        FireOnCoinsChangedEvent();
        FireOnBoosterChangedEvent();
        WriteUserData();

        return purchased;
    }

    /// <summary>
    /// Tells whether the star bag at this index in the season has been opened. Bags are marked
    /// opened only by ReportBagOpened or a server merge.
    /// </summary>
    public static bool CheckBag(int season, int index)
    {
        return _userData.Seasons[season].OpenedBags[index];
    }

    /// <summary>
    /// Range over floats includes both ends of 0 to 0.9. The two cut-offs split it into three
    /// roughly equal bands: up to 0.3 gives Single, up to 0.6 gives Line, and the rest gives Mixer.
    /// </summary>
    public static BonusType GetRandomBonus()
    {
        float prob = UnityEngine.Random.Range(0f, 0.9f);

        if (prob <= 0.3f)
            return BonusType.Single;
        if (prob <= 0.6f)
            return BonusType.Line;

        return BonusType.Mixer;
    }

    /// <summary>
    /// Grants one booster chosen by GetRandomBonus, raises the booster event, saves, and returns
    /// the type so the caller can display it.
    /// </summary>
    public static BonusType AddRandomBonus()
    {
        BonusType type = GetRandomBonus();

        Debug.Log("Add random bonus: " + type);

        switch (type)
        {
            case BonusType.Single:
                _userData.SingleBonus++;
                break;
            case BonusType.Line:
                _userData.LineBonus++;
                break;
            case BonusType.Mixer:
                _userData.MixerBonus++;
                break;
        }

        FireOnBoosterChangedEvent();
        WriteUserData();
        return type;
    }

    /// <summary>
    /// Marks the bag as opened and saves. EndBattle only reports which bag became eligible, so this
    /// call is what records it.
    /// </summary>
    public static void ReportBagOpened(int season, int bagIndex)
    {
        Debug.LogWarning("BagOpened: s" + season + "-i" + bagIndex);
        _userData.Seasons[season].OpenedBags[bagIndex] = true;
        WriteUserData();
    }

    /// <summary>
    /// Price lookup for packages before purchase. It must match the prices set in BuyBonusPackage.
    /// Unknown packages cost 0.
    /// </summary>
    public static int GetBonusPackagePrice(BonusPackageType type)
    {
        int price = 0;
        switch (type)
        {
            case BonusPackageType.Package1:
                price = 190;
                break;
            case BonusPackageType.Package2:
                price = 490;
                break;
            case BonusPackageType.Package3:
                price = 290;
                break;
            case BonusPackageType.Package4:
                price = 740;
                break;
            case BonusPackageType.Package5:
                price = 90;
                break;
            case BonusPackageType.Package6:
                price = 230;
                break;
        }

        return price;
    }

    /// <summary>
    /// Counts move purchases for pricing. It lives only in this static field and is not stored in
    /// UserData.
    /// </summary>
    public static int MovesPurchasesCount;

    public static void BuyMoves()
    {
        // The price rises by 18 with each purchase: the first costs 70, the second 88 and the
        // third 106. The price is taken before the counter increments.
        _userData.Coins -= 70 + 18 * MovesPurchasesCount;
        MovesPurchasesCount++;
        WriteUserData();
        FireOnCoinsChangedEvent();
    }

    /// <summary>
    /// Yeti, Bird and Petard each cost 70 coins, and Snow is free. The event and the save run in
    /// every case.
    /// </summary>
    public static void PayForMechanicFailure(Windows.ClearFieldType type)
    {
        switch (type)
        {
            case Windows.ClearFieldType.Yeti: _userData.Coins -= 70; break;
            case Windows.ClearFieldType.Bird: _userData.Coins -= 70; break;
            case Windows.ClearFieldType.Petard: _userData.Coins -= 70; break;
            case Windows.ClearFieldType.Snow: break;
        }

        WriteUserData();

        FireOnCoinsChangedEvent();
    }

    /// <summary>
    /// Adds 5 lives capped at MAX_LIVES, charges 80 coins without a balance check, and returns a
    /// record with Price 0, Count 5 and Lives set.
    /// </summary>
    public static PackagePurchased RestoreLives()
    {
        PackagePurchased data = new PackagePurchased();
        data.Price = 0;
        data.Count = 5;
        data.Lives = true;
        _userData.Lives = Mathf.Min(_userData.Lives + data.Count, Constants.MAX_LIVES);
        // The displayed life count is set one above the real count, capped at MAX_LIVES.
        // CalculateLives then adds any lives restored over time to both counts.
        _fakeLives = Mathf.Min(_userData.Lives + 1, Constants.MAX_LIVES);
        CalculateLives();

        _userData.Coins -= 80;

        FireOnCoinsChangedEvent();

        return data;
    }

    /// <summary>
    /// Adds lives capped at MAX_LIVES and recalculates regeneration, then passes the requested
    /// count, not the capped amount, to SendTakeLivesFromFriends, which has an empty body.
    /// </summary>
    public static void RestoreLivesWithFriends(int count)
    {
        int lives = _userData.Lives + count;

        if (lives > Constants.MAX_LIVES)
            lives = Constants.MAX_LIVES;

        _userData.Lives = lives;

        CalculateLives();

        SendTakeLivesFromFriends(count);
    }

    /// <summary>
    /// Same capped addition as the friends variant, without the outgoing notification.
    /// </summary>
    public static void RestoreLivesWithGift(int count)
    {
        int lives = _userData.Lives + count;

        if (lives > Constants.MAX_LIVES)
            lives = Constants.MAX_LIVES;

        _userData.Lives = lives;

        CalculateLives();
    }

    private static void SendTakeLivesFromFriends(int count)
    {
    }

    public static bool CheckCoins(int price)
    {
        return _userData.Coins >= price;
    }

    /// <summary>
    /// Deducts only when the balance covers the price and reports whether it did. It raises the
    /// coin event but does not save. Persistence comes from a later WriteUserData.
    /// </summary>
    public static bool Pay(int price)
    {
        if (CheckCoins(price))
        {
            _userData.Coins -= price;
            FireOnCoinsChangedEvent();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when at least one booster of the type remains. Unknown types give false.
    /// </summary>
    public static bool CheckBonus(BonusType type)
    {
        switch (type)
        {
            case BonusType.Line:
                return _userData.LineBonus > 0;
            case BonusType.Single:
                return _userData.SingleBonus > 0;
            case BonusType.Mixer:
                return _userData.MixerBonus > 0;
            default:
                return false;
        }
    }

    /// <summary>
    /// Replaces the in-memory record with the stored one, then runs the time-based recalculations.
    /// CalculateLives writes the record back, so the daily-gift and cross-promo timestamps set here
    /// are saved as well.
    /// </summary>
    public static void LoadUserData()
    {
        _userData = PlayerPrefsSaver.ReadUserData();

        CalculateEverydayGift();
        CalculateLives();
        CalcualteTimeAction();
        CalculateCrossPromo();
    }

    /// <summary>
    /// Every save goes through this method, and each call logs a warning.
    /// </summary>
    public static void WriteUserData()
    {
        Debug.LogWarning("WriteUserData()");

        PlayerPrefsSaver.WriteUserData(_userData);
    }

    /// <summary>
    /// Applies a level result. On a win it keeps the best stars and score, flags a first win and
    /// the last level, finds an eligible star bag, counts the win, grants a life below the cap and
    /// saves. On a paywall loss it only stamps the attempt date, which is not saved here.
    /// </summary>
    public static EndBattleResult EndBattle(LevelEndData data)
    {
        EndBattleResult result = new EndBattleResult();
        if (data.IsWin)
        {
            result.levelWinData = data;

            switch (data.Type)
            {
                case LevelType.Normal:
                    {
                        // The check reads the score before it is updated below, so IsFirstWin is
                        // true only when the level had no score yet.
                        if (_userData.Seasons[data.Season].Levels[data.LevelNumber].Score == 0)
                        {
                            result.IsFirstWin = true;
                        }

                        // Level index 19 is treated as the season's last level.
                        if (data.LevelNumber == 19)
                            result.LastLevelInSeason = true;

                        // Stars and score are each kept at their own maximum. A replay with more
                        // stars but fewer points raises only the stars.
                        if (data.Stars > _userData.Seasons[data.Season].Levels[data.LevelNumber].Stars)
                            _userData.Seasons[data.Season].Levels[data.LevelNumber].Stars = data.Stars;

                        if (data.Points > _userData.Seasons[data.Season].Levels[data.LevelNumber].Score)
                            _userData.Seasons[data.Season].Levels[data.LevelNumber].Score = data.Points;

                        int totalStars = 0;

                        for (int i = 0; i < _userData.Seasons[data.Season].Levels.Length; i++)
                        {
                            totalStars += _userData.Seasons[data.Season].Levels[i].Stars;
                        }

                        // Each unopened bag i needs STARS_PER_BAG * (i + 1) stars in total. For
                        // example, with 2 * STARS_PER_BAG + 1 stars and bags 0 and 1 unopened,
                        // BagOpened ends as 1, the highest eligible index. The bag is not marked
                        // opened here.
                        for (int i = 0; i < _userData.Seasons[data.Season].OpenedBags.Length; i++)
                        {
                            if (!_userData.Seasons[data.Season].OpenedBags[i])
                            {
                                int starsNeeded = Constants.STARS_PER_BAG * (i + 1);
                                if (totalStars >= starsNeeded)
                                {
                                    result.BagOpened = i;
                                }
                            }
                        }

                        // Win is a counter of victories on the level, not a flag.
                        _userData.Seasons[data.Season].Levels[data.LevelNumber].Win++;
                    }
                    break;
                case LevelType.PayWall:
                    {
                        _userData.Seasons[data.Season].PaywallLevel.Win = true;
                    }
                    break;
            }

            // A win refunds one life, but only while below MAX_LIVES.
            if (_userData.Lives < Constants.MAX_LIVES)
                _userData.Lives += 1;

            WriteUserData();
        }
        else
        {
            if (data.Type == LevelType.PayWall)
            {
                _userData.Seasons[data.Season].PaywallLevel.AttemptDate = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
            }
        }

        // When a bag was reported, the coin event is raised even though no coins changed in this
        // method.
        if (result.BagOpened >= 0)
        {
            FireOnCoinsChangedEvent();
        }

        return result;
    }

    /// <summary>
    /// Recomputes lives from stored timestamps. An active unlimited period fills lives to
    /// MAX_LIVES. Otherwise, whole restore periods elapsed since LiveTime are added as lives, and
    /// LiveTime is moved forward by those periods. _timer then holds the seconds elapsed in the
    /// current period. The result is always saved.
    /// </summary>
    public static void CalculateLives()
    {
        bool unlimited = false;
        // Unlimited holds the start time of the unlimited period. It is active while 0 to 259200
        // seconds (72 hours) have passed, and _unlimitedTime is set to the seconds already
        // elapsed.
        if (!string.IsNullOrEmpty(_userData.Unlimited))
        {
            DateTime unlimitedTime = DateTime.Parse(_userData.Unlimited);

            var ts = DateTime.Now - unlimitedTime;

            if (ts.TotalSeconds > 0 && ts.TotalSeconds < 259200)
            {
                unlimited = true;
                _unlimitedTime = (int)ts.TotalSeconds;
            }
        }

        _isUnlimitedEnabled = unlimited;

        if (unlimited)
        {
            _userData.Lives = Constants.MAX_LIVES;
        }
        else
        {
            // Regeneration only runs below the cap. At full lives the timer is held at a full
            // period.
            if (_userData.Lives < Constants.MAX_LIVES)
            {
                DateTime liveTime = DateTime.Parse(_userData.LiveTime);

                var ts = DateTime.Now - liveTime;
                // The number of whole restore periods since LiveTime. For example, an elapsed time
                // of 2.5 periods gives 2.
                int timeCountHalfHours = (int)(ts.TotalSeconds / Constants.LIVE_RESTORE_TIME);

                if (ts.TotalSeconds > Constants.LIVE_RESTORE_TIME)
                {
                    int timeCount = timeCountHalfHours;

                    if (timeCount < 0)
                        timeCount = 0;

                    // LiveTime advances by at most 5 periods in one pass, while the life increase
                    // below uses the uncapped count. Both are limited in effect by MAX_LIVES.
                    if (timeCount > 5)
                        timeCount = 5;

                    // Advancing LiveTime by whole periods keeps the partial period. With 2.5
                    // periods elapsed, the new LiveTime is 0.5 period in the past.
                    DateTime newTime = liveTime.Add(new TimeSpan(0, 0, timeCount * Constants.LIVE_RESTORE_TIME));

                    _userData.LiveTime = newTime.ToString("yyyy.MM.dd HH:mm:ss");

                    if (timeCountHalfHours > 0)
                    {
                        int lives = _userData.Lives + timeCountHalfHours;
                        // The displayed life count grows by the same number of periods and has the
                        // same cap.
                        int fakeLives = _fakeLives + timeCountHalfHours;

                        if (lives > Constants.MAX_LIVES)
                            _userData.Lives = Constants.MAX_LIVES;
                        else
                            _userData.Lives = lives;

                        if (fakeLives > Constants.MAX_LIVES)
                            _fakeLives = Constants.MAX_LIVES;
                        else
                            _fakeLives = fakeLives;
                    }
                }

                if (_userData.Lives < Constants.MAX_LIVES)
                {
                    // With 2.5 periods elapsed and a count of 2, 2.5 % 2 leaves 0.5 period as
                    // _timer. This uses the elapsed time measured before LiveTime moved.
                    if (timeCountHalfHours > 0)
                        _timer = (float)ts.TotalSeconds % (timeCountHalfHours * Constants.LIVE_RESTORE_TIME);
                    else if (ts.TotalSeconds < 0)
                    {
                        _userData.LiveTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
                        _timer = 0;
                    }
                    else
                        _timer = (float)ts.TotalSeconds;
                }
                else
                    _timer = Constants.LIVE_RESTORE_TIME;
            }
            else
                _timer = Constants.LIVE_RESTORE_TIME;
        }

        WriteUserData();
    }

    /// <summary>
    /// Remaining state of the unlimited period, refreshed by CalculateLives and advanced by
    /// IncreaseTimer.
    /// </summary>
    private static int _unlimitedTime;
    private static bool _isUnlimitedEnabled;

    /// <summary>
    /// Tracks the daily-gift streak against midnight of the last visit day. More than 24 hours past
    /// that midnight means a new day: the claim token and gift moves are cleared. Less than 48
    /// hours means the next day, so DayGift advances through 0 to 6 and wraps. A longer gap resets
    /// it to 0.
    /// </summary>
    private static void CalculateEverydayGift()
    {
        if (!string.IsNullOrEmpty(_userData.VisitTime))
        {
            DateTime visitTime = DateTime.Parse(_userData.VisitTime);
            DateTime visitTimeOld = new DateTime(visitTime.Year, visitTime.Month, visitTime.Day, 0, 0, 0);
            TimeSpan ts = DateTime.Now - visitTimeOld;

            // For example, a visit at 23:00 and a return at 08:00 the next day is 32 hours (1920
            // minutes) after midnight, so the streak advances. Returning at 01:00 two days later
            // is 49 hours (2940 minutes), which resets it.
            if (ts.TotalMinutes > 1440)
            {
                _userData.GiftToken = false;
                _userData.ExtraMovesGift = 0;

                if (ts.TotalMinutes < 2880) //in 2 days diff
                {
                    if (_userData.DayGift + 1 < 7)
                    {
                        _userData.DayGift++;
                    }
                    else
                    {
                        _userData.DayGift = 0;
                    }
                }
                else //reset to first day
                {
                    _userData.DayGift = 0;
                }

                // VisitTime moves only when a new day is detected. Repeated loads on one day keep
                // measuring from the same midnight.
                _userData.VisitTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
            }
        }
        else
        {
            _userData.VisitTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
        }
    }

    /// <summary>
    /// Once more than 4320 minutes (3 days) have passed since SpecialActionTime, it raises one
    /// offer flag. The VIP offer needs TotalPurchased of 20 or more. Otherwise the first offer is
    /// raised until FistActionPurchased is set, and the second after that.
    /// </summary>
    private static void CalcualteTimeAction()
    {
        if (!string.IsNullOrEmpty(_userData.SpecialActionTime))
        {
            DateTime specialActionTime = DateTime.Parse(_userData.SpecialActionTime);

            TimeSpan ts = DateTime.Now - specialActionTime;
            if (ts.TotalMinutes > 4320)
            {
                if (_userData.TotalPurchased < 20f)
                {
                    if (!_userData.FistActionPurchased)
                    {
                        _firstAction = true;
                    }
                    else
                    {
                        if (ts.TotalMinutes > 1580)
                            _secondAction = true;
                        else
                            _firstAction = true;
                    }
                }
                else
                {
                    _vipAction = true;
                }
            }
        }
    }

    /// <summary>
    /// Keeps CrossPromoTime at most one day old. It is initialised to now when empty and reset to
    /// now once 1440 minutes (24 hours) have passed. It is saved through the CalculateLives write
    /// in LoadUserData.
    /// </summary>
    private static void CalculateCrossPromo()
    {
        if (!string.IsNullOrEmpty(_userData.CrossPromoTime))
        {
            DateTime actionTime = DateTime.Parse(_userData.CrossPromoTime);
            TimeSpan ts = DateTime.Now - actionTime;

            if (ts.TotalMinutes >= 1440)
            {
                _userData.CrossPromoTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
            }
        }
        else
        {
            _userData.CrossPromoTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
        }
    }

    /// <summary>
    /// Repeats LoadUserData's recalculations on the current in-memory record, so elapsed real time
    /// is applied after a pause without re-reading storage.
    /// </summary>
    public static void RefreshDataAfterUnpause()
    {
        CalculateEverydayGift();
        CalculateLives();
        CalcualteTimeAction();
        CalculateCrossPromo();
    }

    /// <summary>
    /// _timer holds the seconds elapsed in the current life-restore period. _fakeLives is a
    /// displayed life count kept apart from the saved one and is never written to UserData.
    /// </summary>
    private static float _timer;
    private static int _fakeLives;

    public static int GetLives()
    {
        if (_userData != null)
        {
            return _userData.Lives;
        }
        return 0;
    }

    public static int GetFakeLives()
    {
        return _fakeLives;
    }

    /// <summary>
    /// Spends one life when any remain. It starts the restore clock if lives were full and records
    /// an attempt for the level in the Game scene parameters. CalculateLives always runs and saves,
    /// even with no lives left.
    /// </summary>
    public static void DecreaseLives()
    {
        if (_userData.Lives > 0)
        {
            _fakeLives = _userData.Lives;
            // Regeneration is measured from LiveTime. It only needs to start now when leaving the
            // cap, because below the cap CalculateLives keeps advancing it.
            if (_userData.Lives == Constants.MAX_LIVES)
                _userData.LiveTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");


            // Season and level come from the Game scene parameters, so this must be called while
            // those parameters describe the level being played.
            var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

            switch (gameParams.LevelType)
            {
                case LevelType.Normal:
                {
                    _userData.Seasons[gameParams.Season].Levels[gameParams.Level].NormalAttempts++;
                    break;
                }
                case LevelType.PayWall:
                {
                    _userData.Seasons[gameParams.Season].PaywallLevel.AttemptDate = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
                    break;
                }
            }
            
            _userData.Lives--;
        }

        CalculateLives();
    }

    public static float GetTimer()
    {
        return _timer;
    }

    /// <summary>
    /// Advances the life timer, and the unlimited elapsed time while unlimited is active, by one
    /// unit per call. CalculateLives later replaces both from timestamps.
    /// </summary>
    public static void IncreaseTimer()
    {
        _timer++;

        if (_isUnlimitedEnabled)
            _unlimitedTime++;
    }

    public static bool GetUnlimitedState()
    {
        return _isUnlimitedEnabled;
    }

    public static int GetUnlimitedTime()
    {
        return _unlimitedTime;
    }

    /// <summary>
    /// Adds 10000 coins, saves and raises the coin event.
    /// </summary>
    public static void Cheat()
    {
        _userData.Coins += 10000;
        WriteUserData();
        FireOnCoinsChangedEvent();
    }

    /// <summary>
    /// Rebuilds all seasons from scratch and fills in progress. season is a one-based count of
    /// touched seasons, and level is the number of levels to fill in the last one. For example,
    /// season 2 and level 5 fill all of season 0 with its paywall won, plus levels 0 to 4 of season
    /// 1.
    /// </summary>
    public static void CheatOpenLevel(int season, int level, bool isUnlockPaywall)
    {
        _userData.Seasons = new PlayerData.Season[UserData.SEASONS_COUNT];

        for (int k = 0; k < _userData.Seasons.Length; k++)
        {
            _userData.Seasons[k] = new PlayerData.Season();
        }

        for (int k = 0; k < season; k++)
        {
            // Every touched season except the last gets its paywall won. The season > 1 test adds
            // nothing beyond k + 1 < season.
            if (season > 1 && k + 1 < season)
                _userData.Seasons[k].PaywallLevel.Win = true;

            _userData.Seasons[k].PaywallLevel.AttemptDate = string.Empty;

            for (int l = 0; l < _userData.Seasons[k].Levels.Length; l++)
            {
                if (k + 1 >= season)
                {
                    if (l >= level)
                    {
                        break;
                    }
                }

                _userData.Seasons[k].Levels[l].Score = 1;
                _userData.Seasons[k].Levels[l].Stars = 3;
                _userData.Seasons[k].Levels[l].Win = 33;
                _userData.Seasons[k].Levels[l].NormalAttempts = 1;
            }
        }

        // The last touched season's paywall is won only when all of its levels were filled and
        // unlocking was requested.
        if (level == PlayerData.Season.LEVELS_COUNT)
        {
            if (isUnlockPaywall)
                _userData.Seasons[season - 1].PaywallLevel.Win = true;
        }

        WriteUserData();
        Debug.Log(string.Format("{0} season, {1} level unlocked" + (level == PlayerData.Season.LEVELS_COUNT && isUnlockPaywall ? ", paywall unlocked" : string.Empty), season, level));
    }

    /// <summary>
    /// Clamps the requested count to the range 0 to MAX_LIVES before saving. The log shows the
    /// unclamped request.
    /// </summary>
    public static void CheatSetLives(int lives)
    {
        _userData.Lives = Mathf.Clamp(lives, 0, Constants.MAX_LIVES);
        WriteUserData();
        Debug.Log(lives + " lives");
    }

    /// <summary>
    /// Replaces all seasons with fresh ones and sets every booster to 3. Coins, lives and the other
    /// fields stay as they are.
    /// </summary>
    public static void CheatClear()
    {
        _userData.Seasons = new PlayerData.Season[UserData.SEASONS_COUNT];

        for (int j = 0; j < _userData.Seasons.Length; j++)
        {
            _userData.Seasons[j] = new PlayerData.Season();

            for (int i = 0; i < _userData.Seasons[j].OpenedBags.Length; i++)
            {
                _userData.Seasons[j].OpenedBags[i] = false;
            }
        }

        _userData.LineBonus = 3;
        _userData.SingleBonus = 3;
        _userData.MixerBonus = 3;

        WriteUserData();
    }

    /// <summary>
    /// Applies shop rewards. Snowball, Lightning and Wind map to the Single, Line and Mixer
    /// boosters, and a tree toy value is cast to a decor kind. Then it checks for action packet
    /// purchases and saves once. The coin event fires per coin reward. No booster event is raised.
    /// </summary>
    public static bool AddPurchase(ShopType type, List<ShopReward> rewards)
    {
        foreach (ShopReward reward in rewards)
        {
            switch (reward.Type)
            {
                case RewardType.Coins:
                    _userData.Coins += reward.Value;
                    FireOnCoinsChangedEvent();
                    break;
                case RewardType.BonusSnowball:
                    _userData.SingleBonus += reward.Value;
                    break;
                case RewardType.BonusLightning:
                    _userData.LineBonus += reward.Value;
                    break;
                case RewardType.BonusWind:
                    _userData.MixerBonus += reward.Value;
                    break;
                case RewardType.TreeToyID:
                    var treeId = (Tree.TreeDecorKind) reward.Value;
                    _treeDataController.AddDecor(treeId, TreeData.Tree17StoreItemAddReason.ShopBuyMoney, 1);
                    break;
            }
        }

        // Runs after the rewards are applied. Its result is the method's return value.
        bool result = CheckActionsPurchase(type);

        WriteUserData();
        
        return result;
    }

    /// <summary>
    /// Maps coin shop items to action packet numbers 1 to 4. Only full-price packets affect the
    /// return value. Discount packets are reported to ActionsData, but the result stays false.
    /// </summary>
    private static bool CheckActionsPurchase(ShopType type)
    {
        bool result = false;

        switch (type)
        {
            case ShopType.Coins_1__02:
                result = GetActionsData().OnPacketFullPricePurchase(1);
                break;
            case ShopType.Coins_2__09:
                result = GetActionsData().OnPacketFullPricePurchase(2);
                break;
            case ShopType.Coins_3__15:
                result = GetActionsData().OnPacketFullPricePurchase(3);
                break;
            case ShopType.Coins_4__19:
                result = GetActionsData().OnPacketFullPricePurchase(4);
                break;
            case ShopType.Coins_2_Discount__07:
                GetActionsData().OnPacketDiscountPurchase(2);
                break;
            case ShopType.Coins_3_Discount__12:
                GetActionsData().OnPacketDiscountPurchase(3);
                break;
            case ShopType.Coins_4_Discount__15:
                GetActionsData().OnPacketDiscountPurchase(4);
                break;
        }

        return result;
    }

    public static ActionsData GetActionsData()
    {
        return _userData.ActionsData;
    }

    /// <summary>
    /// Grants the first-login reward in coins and also queues it in the rewards controller, which
    /// needs the constructor to have run.
    /// </summary>
    public static void OnSucessLoginedFirstTime()
    {
        _userData.Coins += Constants.AUTH_REWARD;
        WriteUserData();
        _rewardsController.AddRewardToQueue(RewardType.Coins, Constants.AUTH_REWARD);
        FireOnCoinsChangedEvent();
    }

    /// <summary>
    /// Options live apart from UserData and are read and written only through LoadOptions and
    /// SaveOptions.
    /// </summary>
    public static UserOptions Options;

    public static void LoadOptions()
    {
        Options = PlayerPrefsSaver.ReadUserOptions();
    }

    public static void SaveOptions()
    {
        PlayerPrefsSaver.WriteUserOptions(Options);
    }

    /// <summary>
    /// Raises the static event first, then publishes the current balance through EventPublisher, so
    /// both kinds of listener see the same value.
    /// </summary>
    public static void FireOnCoinsChangedEvent()
    {
        if (OnCoinsChanged != null)
            OnCoinsChanged();
        
        EventPublisher.Publish(new Events.CoinsChanged(GetCoins()));
    }

    private static void FireOnBoosterChangedEvent()
    {
        if (OnBoostersChanged != null)
            OnBoostersChanged();
    }

    /// <summary>
    /// Returns today's gift index, 0 to 6, while unclaimed, and -1 once GiftToken marks it claimed.
    /// </summary>
    public static int GetEverdayGiftData()
    {
        if (!_userData.GiftToken)
            return _userData.DayGift;
        else
            return -1;
    }

    /// <summary>
    /// Indices outside EVERYDAY_GIFTS give null instead of throwing.
    /// </summary>
    public static PackagePurchased ConsumeEveryDayGift(int giftDay)
    {
        if (giftDay >= 0 && giftDay < Constants.EVERYDAY_GIFTS.Length)
            return ConsumeEveryDayGift(Constants.EVERYDAY_GIFTS[giftDay]);

        return null;
    }

    /// <summary>
    /// Claims a gift: it sets GiftToken, applies the reward and saves. Count in the returned record
    /// is the amount actually granted. The coin event fires only for coin gifts.
    /// </summary>
    public static PackagePurchased ConsumeEveryDayGift(EverydayGiftData gift)
    {
        PackagePurchased data = new PackagePurchased();
        data.Price = 0;

        _userData.GiftToken = true;

        switch (gift.Type)
        {
            case RewardType.Coins:
                _userData.Coins += gift.Count;
                data.Count += gift.Count;
                FireOnCoinsChangedEvent();
                break;
            case RewardType.Move:
                // Gift moves replace any stored value rather than adding to it.
                // ConsumeEverydayGiftMoves hands them out later.
                _userData.ExtraMovesGift = gift.Count;
                data.Count += gift.Count;
                break;
            case RewardType.Life:
                // Only lives that fit under the cap are counted. For example, with room for one
                // more life, a gift of 3 reports Count 1.
                int livesBefore = _userData.Lives;
                _userData.Lives += gift.Count;
                if (_userData.Lives > Constants.MAX_LIVES)
                    _userData.Lives = Constants.MAX_LIVES;
                data.Count += (_userData.Lives - livesBefore);
                break;
            case RewardType.BonusWind:
                _userData.MixerBonus += gift.Count;
                data.Count += gift.Count;
                break;
            case RewardType.BonusSnowball:
                _userData.SingleBonus += gift.Count;
                data.Count += gift.Count;
                break;
            case RewardType.BonusLightning:

                _userData.LineBonus += gift.Count;
                data.Count += gift.Count;
                break;
        }

        WriteUserData();

        return data;
    }

    /// <summary>
    /// Hands out the stored gift moves once and clears them, so a second call returns 0.
    /// </summary>
    public static int ConsumeEverydayGiftMoves()
    {
        if (_userData.ExtraMovesGift > 0)
        {
            int moves = _userData.ExtraMovesGift;
            _userData.ExtraMovesGift = 0;

            WriteUserData();

            return moves;
        }
        return 0;
    }

    /// <summary>
    /// Cross promo stays hidden while the player is in season 0 with fewer than 5 levels opened. It
    /// relies on GetOpenedLevel returning data, which needs a loaded record.
    /// </summary>
    public static bool IsCrossPromoAvailable()
    {
        OpenedLevelData openedLevel = GetOpenedLevel();

        if (openedLevel.OpenedSeason <= 0 && openedLevel.OpenedLevel < 5)
            return false;

        return true;
    }

    /// <summary>
    /// Publishes the purchase event before marking the paywall won. A paid opening deducts 150
    /// coins without a balance check.
    /// </summary>
    public static void OpenSeason(int season, bool free)
    {
        EventPublisher.Publish(new Events.SeasonBoughtEvent());
        _userData.Seasons[season].PaywallLevel.Win = true;
        if (!free)
            _userData.Coins -= 150;
        FireOnCoinsChangedEvent();
        WriteUserData();
    }

    public static void OnQuestRewardCompleted()
    {
        _userData.Coins += Constants.VIRAL_QUEST_COINS;
        FireOnCoinsChangedEvent();
        WriteUserData();
    }

    public static void SetLastSocialType(SocialNetworkType type)
    {
        _userData.LastSocialType = type;
    }

    public static void SetLastSocialUserId(string uid)
    {
        _userData.LastSocialUserId = uid;
    }

    public static SocialNetworkType GetLastSocialType()
    {
        return _userData.LastSocialType;
    }

    public static string GetLastSocialUserId()
    {
        return _userData.LastSocialUserId;
    }

    /// <summary>
    /// Clears paywall wins, opened bags and level stats in place, keeping the season objects.
    /// Coins, boosters and lives are untouched, and nothing is saved here.
    /// </summary>
    public static void ResetUserProgress()
    {
        Debug.LogError("ResetUserProgress");
        for (int j = 0; j < _userData.Seasons.Length; j++)
        {
            _userData.Seasons[j].PaywallLevel.Win = false;
            for (int i = 0; i < _userData.Seasons[j].OpenedBags.Length; i++)
            {
                _userData.Seasons[j].OpenedBags[i] = false;
            }

            for (int i = 0; i < _userData.Seasons[j].Levels.Length; i++)
            {
                _userData.Seasons[j].Levels[i].Score = 0;
                _userData.Seasons[j].Levels[i].NormalAttempts = 0;
                _userData.Seasons[j].Levels[i].Stars = 0;
                _userData.Seasons[j].Levels[i].Win = 0;
            }
        }
    }

    public static void GiveAdReward()
    {
        _userData.Coins += Constants.AD_REWARD;
        WriteUserData();
        FireOnCoinsChangedEvent();
    }

    public static void SetMovesFromFriendsTime(string timeStamp)
    {
        _userData.MovesFromFriendsTime = timeStamp;
    }

    /// <summary>
    /// Merges server progress into local data without ever lowering it. Wins, score and stars each
    /// keep the larger value, and paywall wins and opened bags can only turn on. Seasons and levels
    /// missing from the response are left as they are.
    /// </summary>
    public static void ChangeLocalData(ServerDataModel.SyncResponse remote)
    {
        for (int i = 0; i < _userData.Seasons.Length; i++)
        {
            if (remote.sync.levels_complete.ContainsKey(i))
            {
                for (int j = 0; j < _userData.Seasons[i].Levels.Length; j++)
                {
                    if (remote.sync.levels_complete[i].levels.ContainsKey(j))
                    {
                        ChangeToBestInt(ref _userData.Seasons[i].Levels[j].Win, remote.sync.levels_complete[i].levels[j].wins);
                        ChangeToBestInt(ref _userData.Seasons[i].Levels[j].Score, remote.sync.levels_complete[i].levels[j].score);
                        ChangeToBestInt(ref _userData.Seasons[i].Levels[j].Stars, remote.sync.levels_complete[i].levels[j].stars);
                    }
                }

                if (remote.sync.levels_complete[i].paywall_level.success)
                    _userData.Seasons[i].PaywallLevel.Win = true;
            }


            if (remote.sync.opened_bags.ContainsKey(i))
            {
                for (int j = 0; j < _userData.Seasons[i].OpenedBags.Length; j++)
                {
                    // Server bag keys are one-based while local bag indexes are zero-based. For
                    // example, server bag 1 is local OpenedBags[0].
                    int index = j + 1;
                    if (remote.sync.opened_bags[i].bags.ContainsKey(index))
                        if (remote.sync.opened_bags[i].bags[index])
                            _userData.Seasons[i].OpenedBags[j] = true;
                }
            }
        }
    }

    /// <summary>
    /// Keeps the larger of the two values in the referenced field.
    /// </summary>
    private static void ChangeToBestInt(ref int local, int remote)
    {
        if (local < remote)
            local = remote;
    }

    /// <summary>
    /// Builds the outgoing sync message. Only non-empty levels are included, and a season appears
    /// only if it has such levels or a won paywall. Bags are sent as one-based keys for opened bags
    /// only.
    /// </summary>
    public static void PrepareMessage(ServerDataModel.BaseLevelsContainer message)
    {
        for (int i = 0; i < _userData.Seasons.Length; i++)
        {
            ServerDataModel.Season season = new ServerDataModel.Season();
            bool status = false;
            for (int j = 0; j < _userData.Seasons[i].Levels.Length; j++)
            {
                if (!_userData.Seasons[i].Levels[j].IsEmpty())
                {
                    status = true;
                    ServerDataModel.Level level = new ServerDataModel.Level();
                    level.score = _userData.Seasons[i].Levels[j].Score;
                    level.stars = _userData.Seasons[i].Levels[j].Stars;
                    level.wins = _userData.Seasons[i].Levels[j].Win;

                    season.levels.Add(j, level);
                }
            }

            if (_userData.Seasons[i].PaywallLevel.Win)
            {
                status = true;
                season.paywall_level.success = true;
            }

            ServerDataModel.OpenedBag openedBags = new ServerDataModel.OpenedBag();
            bool bagsStatus = false;
            for (int j = 0; j < _userData.Seasons[i].OpenedBags.Length; j++)
            {
                if (_userData.Seasons[i].OpenedBags[j])
                {
                    bagsStatus = true;
                    int index = j + 1;
                    openedBags.bags.Add(index, true);
                }
            }

            // Seasons with no progress are omitted entirely, so ChangeLocalData on the other side
            // leaves them untouched.
            if (status)
                message.levels_complete.Add(i, season);

            if (bagsStatus)
                message.opened_bags.Add(i, openedBags);
        }
    }

    /// <summary>
    /// Deducts the price only when it doesn't take coins below zero. Otherwise the balance is
    /// unchanged, yet the event and save still happen.
    /// </summary>
    public static void ReportPayPost(int price)
    {
        if (_userData.Coins - price >= 0)
            _userData.Coins -= price;

        FireOnCoinsChangedEvent();

        WriteUserData();
    }

    /// <summary>
    /// Seconds until lives are full: the missing lives times the restore period, minus the time
    /// already elapsed since LiveTime. For example, with 2 missing lives and a quarter period
    /// elapsed, 1.75 periods remain.
    /// </summary>
    public static float GetLiveTimeSpan()
    {
        DateTime dt = DateTime.Parse(_userData.LiveTime);
        float diff = (float)(DateTime.Now - dt).TotalSeconds;

        return (Constants.MAX_LIVES - _userData.Lives) * Constants.LIVE_RESTORE_TIME - diff;
    }

    /// <summary>
    /// Allows the request once 24 hours have passed since the last one. An unparsable stored time
    /// makes this call return false.
    /// </summary>
    public static bool IsCanShowMovesRequest()
    {
        try
        {
            DateTime dt = DateTime.Parse(_userData.LastMovesRequestTime);

            TimeSpan diff = DateTime.Now.Subtract(dt);

            if (diff.TotalHours >= 24)
                return true;

            return false;
        }
        catch (FormatException)
        {
            Debug.Log("Was format exception");
            // Setting the stamp to one day ago means a later call finds at least 24 hours elapsed.
            // The stamp is saved only by a later write.
            _userData.LastMovesRequestTime = DateTime.Now.AddDays(-1).ToString("yyyy.MM.dd HH:mm:ss");
        }

        return false;
    }

    public static bool IsFreePaywallUsed()
    {
        return _userData.IsFreePaywallUsed;
    }

    public static void SetIsFreePaywallUsed(bool state)
    {
        _userData.IsFreePaywallUsed = state;
        WriteUserData();
    }

    public static bool IsFirstPaywallLostBy()
    {
        return _userData.IsFirstPaywallLostBy;
    }

    public static void SetIsFirstPaywallLostBy(bool state)
    {
        _userData.IsFirstPaywallLostBy = state;
        WriteUserData();
    }
    
    /// <summary>
    /// Guards against unloaded data and empty arrays, then checks whether the very first level has
    /// a score.
    /// </summary>
    public static bool IsFirstLevelCompleted()
    {
        if (_userData == null || _userData.Seasons.Length == 0 || _userData.Seasons[0].Levels.Length == 0)
        {
            return false;
        }

        return _userData.Seasons[0].Levels[0].Score > 0;
    }

    /// <summary>
    /// AllBonuses is added to each of the three booster types on top of their own amounts. It
    /// saves, but raises no events.
    /// </summary>
    public static void OpenGift(Tree.GiftReward reward)
    {
        _userData.Coins += reward.Coins;
        _userData.SingleBonus += reward.Single + reward.AllBonuses;
        _userData.LineBonus += reward.Line + reward.AllBonuses;
        _userData.MixerBonus += reward.Mixer + reward.AllBonuses;
        WriteUserData();
    }

    /// <summary>
    /// Navigation state kept in memory only. None of it is part of UserData, so it does not survive
    /// a restart. The -1 values mean nothing has been recorded yet.
    /// </summary>
    public static int PreviousSeason = -1;
    public static int LastPlayedSeason = -1;
    public static int LastPlayedLevel = -1;
    public static Vector3 PreviousMapPosition;
    public static bool IsNeedOpenActionWindowAtStart = true;

    public static bool IsShowPaywallWindowFromLoose;
}
