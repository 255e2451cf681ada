/*
 * Abstract, memberless params base; the protected constructor lets only subclasses create
 * instances.
 */
namespace Windows
{
    public abstract class SocnetActivityWindowParams : BaseWindowParams
    {
        protected SocnetActivityWindowParams() {}
    }
}
