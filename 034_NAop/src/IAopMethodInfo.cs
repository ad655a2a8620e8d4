/*
 * Describes a call by its target object, reflected method and argument array, all settable.
 */
using System.Reflection;

namespace NAop
{
    public interface IAopMethodInfo
    {
        object Target { get; set; }

        MethodBase Method { get; set; }

        object[] Parameters { get; set; }
    }
}
