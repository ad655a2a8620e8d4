/*
 * Lets an object store and return a target object through a setter and getter pair.
 */
namespace NAop
{
    public interface IAopTarget
    {
        void SetAopTarget(object target);

        object GetAopTarget();
    }
}
