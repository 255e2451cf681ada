/*
 * Six gift stages whose values 0 to 5 match their name suffixes.
 */
namespace Tree
{
	public enum GiftStage
	{
		GiftStage_0 = 0, //No gift
		GiftStage_1 = 1, //Gift
		GiftStage_2 = 2,
		GiftStage_3 = 3,
		GiftStage_4 = 4,
		GiftStage_5 = 5
	}
}
