/*
 * Tinsel groups by direction, with unknown as the last member.
 */
namespace Tree
{
	public enum TinselGroup
	{				      
		//      ||  //
		//      \/  //
		Left,  //  /
		Right,  //\
		Straight,  //|
		unknown
	}
}
