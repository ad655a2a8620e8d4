/*
 * Lets an object store and return the IAopInvoke aspect attached to it.
 */
using NAop.AopBase;

namespace NAop
{
    public interface IAopHandler
    {
        void SetAopHandler(IAopInvoke handler);

        IAopInvoke GetAopHandler();
    }
}
