/*
 * Single-method contract for an Initialize call with no arguments or result.
 */
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
