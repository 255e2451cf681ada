/*
 * Selects double or single precision for floating-point values.
 */
namespace DalroNix
{
    public enum FloatSize
    {
        Double,
        Single
    }
}
