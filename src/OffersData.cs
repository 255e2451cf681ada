/*
 * Holds which of three offers have been purchased and which offer window was opened last. It
 * converts these to and from a JSON object under fixed keys.
 */
using JsonObject;

public class OffersData
{
	public bool IsNoviceOfferPuchased;
	public bool IsHalfPriceOfferPurchased;
	public bool IsDoubleOfferPurchased;
    public ActionWindowType LastOpenedOfferWindow;

	/// <summary>
	/// The keys are named first, second and third action, so they do not follow the field names.
	/// Changing them would stop saved data from being read back.
	/// </summary>
	private const string IS_FIRST_ACTION_PURCHASED_KEY = "first_action_purchased";
	private const string IS_SECOND_ACTION_PURCHASED_KEY = "second_action_purchased";
	private const string IS_THIRD_ACTION_PURCHASED_KEY = "third_action_purchased";
    private const string LAST_OPENED_OFFER_WINDOW = "last_opened_window";

    public void ReadFromJson(JSON json)
	{
		IsNoviceOfferPuchased = json.ToBoolean(IS_FIRST_ACTION_PURCHASED_KEY);
		IsHalfPriceOfferPurchased = json.ToBoolean(IS_SECOND_ACTION_PURCHASED_KEY);
		IsDoubleOfferPurchased = json.ToBoolean(IS_THIRD_ACTION_PURCHASED_KEY);
        // The window type is stored as its integer value, so reordering the members of
        // ActionWindowType would change which window a saved number maps to.
        LastOpenedOfferWindow = (ActionWindowType)json.ToInt(LAST_OPENED_OFFER_WINDOW);
	}

	public JSON ToJsonObject()
	{
		JSON json = new JSON();
		json.fields.Add(IS_FIRST_ACTION_PURCHASED_KEY, IsNoviceOfferPuchased);
		json.fields.Add(IS_SECOND_ACTION_PURCHASED_KEY, IsHalfPriceOfferPurchased);
		json.fields.Add(IS_THIRD_ACTION_PURCHASED_KEY, IsDoubleOfferPurchased);
        json.fields.Add(LAST_OPENED_OFFER_WINDOW, (int)LastOpenedOfferWindow);
		return json;
	}
}
