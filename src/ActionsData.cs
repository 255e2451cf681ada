/*
 * Tracks three timed discount offers, for the second, third and fourth packet, each as a start
 * time plus a purchased flag, and round-trips them through a JSON object. A full-price purchase
 * opens a 24-hour discount window for one packet and closes the other two, but only when no window
 * is already open. A discount purchase marks its packet bought, which hides its offer.
 * CanShowPacketAction, IsAnyActionsEnabled and GetTimeTextForPackage compare the stored times
 * against DateTime.Now on each call. ReadFromJson clears windows older than 24 hours, and
 * ResetAllActions clears all state.
 */
using System;
using System.Collections.Generic;
using JsonObject;

public class ActionsData
{
    /// <summary>
    /// ReadFromJson and ToJsonObject share these keys, so renaming one changes the stored format
    /// both ways.
    /// </summary>
    public const string SECOND_PACKET_TIME_KEY = "second_time";
    public const string THIRD_PACKET_TIME_KEY = "third_time";
    public const string FOURTH_PACKET_TIME_KEY = "fourth_time";

    public const string SECOND_PACKET_PURCHASED_KEY = "second_purchased";
    public const string THIRD_PACKET_PURCHASED_KEY = "third_purchased";
    public const string FOURTH_PACKET_PURCHASED_KEY = "fourth_purchased";

    /// <summary>
    /// DateTime.MinValue marks a closed window, because Now minus MinValue is far above 24 hours.
    /// </summary>
    public DateTime SecondPacketTime;
    public DateTime ThirdPacketTime;
    public DateTime FourthPacketTime;

    public bool IsSecondPurchased;
    public bool IsThirdPurchased;
    public bool IsFourthPurchased;

    public void ReadFromJson(JsonObject.JSON jsonObject)
    {
        // Reads back the "yyyy.MM.dd HH:mm:ss" strings that ToJsonObject writes.
        SecondPacketTime = DateTime.Parse(jsonObject.ToString(SECOND_PACKET_TIME_KEY));
        ThirdPacketTime = DateTime.Parse(jsonObject.ToString(THIRD_PACKET_TIME_KEY));
        FourthPacketTime = DateTime.Parse(jsonObject.ToString(FOURTH_PACKET_TIME_KEY));

        IsSecondPurchased = jsonObject.ToBoolean(SECOND_PACKET_PURCHASED_KEY);
        IsThirdPurchased = jsonObject.ToBoolean(THIRD_PACKET_PURCHASED_KEY);
        IsFourthPurchased = jsonObject.ToBoolean(FOURTH_PACKET_PURCHASED_KEY);

        // Windows whose 24 hours passed while the data was stored are closed on load.
        CheckLimits();
    }

    public JSON ToJsonObject()
    {
        JSON jsonObject = new JSON();

        // Times are written to whole seconds, so sub-second precision is lost on reload.
        jsonObject.fields.Add(SECOND_PACKET_TIME_KEY, SecondPacketTime.ToString("yyyy.MM.dd HH:mm:ss"));
        jsonObject.fields.Add(THIRD_PACKET_TIME_KEY, ThirdPacketTime.ToString("yyyy.MM.dd HH:mm:ss"));
        jsonObject.fields.Add(FOURTH_PACKET_TIME_KEY, FourthPacketTime.ToString("yyyy.MM.dd HH:mm:ss"));

        jsonObject.fields.Add(SECOND_PACKET_PURCHASED_KEY, IsSecondPurchased);
        jsonObject.fields.Add(THIRD_PACKET_PURCHASED_KEY, IsThirdPurchased);
        jsonObject.fields.Add(FOURTH_PACKET_PURCHASED_KEY, IsFourthPurchased);

        return jsonObject;
    }

    private void CheckLimits() 
	{
        // Only a start more than 24 hours in the past is cleared; a start in the future gives
        // negative hours and is kept.
        if ((DateTime.Now.Subtract(SecondPacketTime)).TotalHours > 24) 
		{
            SecondPacketTime = DateTime.MinValue;
        }

        if ((DateTime.Now.Subtract(ThirdPacketTime)).TotalHours > 24) 
		{
            ThirdPacketTime = DateTime.MinValue;
        }

        if ((DateTime.Now.Subtract(FourthPacketTime)).TotalHours > 24)
        {
            FourthPacketTime = DateTime.MinValue;
        }
    }

    public bool CanShowPacketAction(int index) 
	{
        switch (index) 
		{
            case 2:
                // Shows only if the packet is not bought and 0 <= elapsed hours <= 24. A start one
                // hour ahead of Now gives -1 and hides the offer.
                return !IsSecondPurchased && (DateTime.Now.Subtract(SecondPacketTime)).TotalHours <= 24 && (DateTime.Now.Subtract(SecondPacketTime)).TotalHours >= 0;

            case 3:
                return !IsThirdPurchased && (DateTime.Now.Subtract(ThirdPacketTime)).TotalHours <= 24 && (DateTime.Now.Subtract(ThirdPacketTime)).TotalHours >= 0;

            case 4:
                return !IsFourthPurchased && (DateTime.Now.Subtract(FourthPacketTime)).TotalHours <= 24 && (DateTime.Now.Subtract(FourthPacketTime)).TotalHours >= 0;
        }

        // Any index other than 2, 3 or 4 never shows an offer.
        return false;
    }

    /// <summary>
    /// Returns false while any window is open, so only one window runs at a time. Index 1 opens the
    /// second-packet window, 2 opens the third, and 3 or 4 open the fourth. Each case closes the
    /// other two windows and returns true. An unknown index returns false.
    /// </summary>
    public bool OnPacketFullPricePurchase(int index) 
	{
        if (IsAnyActionsEnabled()) 
		{
            return false;
        }

        switch (index) 
		{
            case 1:
                // No window opens for a packet already bought at a discount.
                if (IsSecondPurchased) 
				{
                    return false;
                }

                SecondPacketTime = DateTime.Now;
                ThirdPacketTime = DateTime.MinValue;
                FourthPacketTime = DateTime.MinValue;
                return true;

            case 2:
                if (IsThirdPurchased) 
				{
                    return false;
                }

                SecondPacketTime = DateTime.MinValue;
                ThirdPacketTime = DateTime.Now;
                FourthPacketTime = DateTime.MinValue;
                return true;

            case 3:
            case 4:
                if (IsFourthPurchased) 
				{
                    return false;
                }

                SecondPacketTime = DateTime.MinValue;
                ThirdPacketTime = DateTime.MinValue;
                FourthPacketTime = DateTime.Now;
                return true;
        }

        return false;
    }

    /// <summary>
    /// Only sets the flag, leaving times unchanged; CanShowPacketAction then returns false for that
    /// packet. Indexes outside 2..4 are ignored.
    /// </summary>
    public void OnPacketDiscountPurchase(int index) 
	{
        switch (index) 
		{
            case 2:
                IsSecondPurchased = true;
                break;

            case 3:
                IsThirdPurchased = true;
                break;

            case 4:
                IsFourthPurchased = true;
                break;
        }
    }

    public bool IsAnyActionsEnabled() 
	{
        return CanShowPacketAction(2) || CanShowPacketAction(3) || CanShowPacketAction(4);
    }

    public string GetTimeTextForPackage(int packetIndex) 
	{
        if (packetIndex >= 2 && packetIndex <= 4) 
		{
            List<DateTime> packetList = new List<DateTime>();

            packetList.Add(SecondPacketTime);
            packetList.Add(ThirdPacketTime);
            packetList.Add(FourthPacketTime);

            // Remaining time is start plus one day minus Now. With a start at 10:00 and Now at
            // 15:30, that is 18:30:00.
            TimeSpan tr1 = (packetList[packetIndex - 2].AddDays(1)).Subtract(DateTime.Now);

            // One day or more remains only when the start is at or after Now.
            if (tr1.Days >= 1)
            {
                CheckLimits();
                return "00:00:00";
            }

            // A negative span covers an expired window or a MinValue start, so the text shows
            // zeros.
            if (tr1.TotalSeconds > 0)
            {
                // Days is 0 here, so Hours alone (0..23) gives the full hour count.
                return String.Format("{0:D2}:{1:D2}:{2:D2}", tr1.Hours, tr1.Minutes, tr1.Seconds);
            } else
            {
                return "00:00:00";
            }
        }

        // An index outside 2..4 returns this marker.
        return "::";
    }

    public void ResetAllActions() 
	{
        SecondPacketTime = DateTime.MinValue;
        ThirdPacketTime = DateTime.MinValue;
        FourthPacketTime = DateTime.MinValue;

        IsSecondPurchased = false;
        IsThirdPurchased = false;
        IsFourthPurchased = false;

        // The cleared state is saved right after it is set.
        UserDataHolder.WriteUserData();
    }
}
