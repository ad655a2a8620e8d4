/*
 * Holds one call's state: its target, method and arguments, plus how it runs (normal, instead or
 * cancel), a replacement method, result and exception.
 */
using System;

namespace NAop
{
    public enum InvokeTypes
    {
        Normal,
        Instead,
        Cancel
    }
    public interface IAopContext : IAopMethodInfo
    {
        InvokeTypes InvokeType { get; set; }

        IAopMethodInfo InsteadMethod { get; set; }

        object ReturnValue { get; set; }

        Exception Exception { get; set; }
    }
}
