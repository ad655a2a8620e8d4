/*
 * Defines hooks for before and after a call, each given the call's context, whose members are
 * settable.
 */
using NAop;

namespace NAop
{
    public interface IAspect
    {
        void BeforeInvoke(IAopContext context);

        void AfterInvoke(IAopContext context);
    }
}
