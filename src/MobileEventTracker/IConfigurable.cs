/*
 * Anything that exposes a settable Configuration object for the event tracker.
 */
namespace MobileEventTracker
{
	public interface IConfigurable
	{
		Configuration Configuration { get; set; }
	}
}
