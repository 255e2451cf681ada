/*
 * Predicate over an InjectContext that decides whether a binding applies.
 */
namespace Zenject
{
    public delegate bool BindingCondition(InjectContext c);
}
