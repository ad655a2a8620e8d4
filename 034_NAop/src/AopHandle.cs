/*
 * A handle whose aspects are fixed when it is created, with its own context.
 */
using NAop.AopBase;
using NAop.AopConfiguration;
namespace NAop
{
    public class AopHandle:AopBaseHandle
    {
        public AopHandle ( AopAspectCollection aspects ) :base(new AopContext())
        {
            _aspects=aspects;
        }
    }
}
