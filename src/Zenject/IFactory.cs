/*
 * Generic factories that create T from zero to three arguments, each one also implementing the
 * non-generic IFactory.
 */
namespace Zenject
{
    /// <summary>
    /// Type arguments listed before T are the Create parameters, in the same order.
    /// </summary>
    public interface IFactory<T> : IFactory
    {
        T Create();
    }

    public interface IFactory<TParam1, T> : IFactory
    {
        T Create(TParam1 param);
    }

    public interface IFactory<TParam1, TParam2, T> : IFactory
    {
        T Create(TParam1 param1, TParam2 param2);
    }

    public interface IFactory<TParam1, TParam2, TParam3, T> : IFactory
    {
        T Create(TParam1 param1, TParam2 param2, TParam3 param3);
    }
}
