/*
 * Selects which text pair NoConnectionWindow shows; null params mean NoConnection.
 */
using Core;

namespace Windows
{
	public class NoConnectionWindowParams : BaseWindowParams
	{
		public NoConnectionWindowType Type;

		public NoConnectionWindowParams(NoConnectionWindowType type)
		{
			Type = type;
		}
	}
}
