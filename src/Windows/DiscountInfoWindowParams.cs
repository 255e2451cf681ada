/*
 * Parameters for the discount info window, carrying no data beyond the base.
 */
namespace Windows
{
	public class DiscountInfoWindowParams : BaseWindowParams
	{
		public DiscountInfoWindowParams()
		{
		}
	}
}
