/*
 * The obstacle a clear-field action handles: yeti, bird, petard or snow.
 */
namespace Windows
{
	public enum ClearFieldType
	{
        Yeti,
        Bird,
        Petard,
        Snow
    }
}
