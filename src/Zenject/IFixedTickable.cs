/*
 * Single-method contract for a FixedTick callback with no arguments or result.
 */
namespace Zenject
{
    public interface IFixedTickable
    {
        void FixedTick();
    }
}
