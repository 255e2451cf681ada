/*
 * Post message direction with fixed values: request 0, response 1.
 */
namespace Windows
{
	public enum PostMessageExchangeType
	{
		Request = 0,
		Response = 1
	}
}
