using System;
using System.Reflection;

namespace DALDELIO.Tools.CodeDomain
{
    /// <summary>
    /// Runs code found by name in an assembly.
    /// </summary>
    public class CodeRunner
    {
        /// <summary>
        /// Creates an instance of the named type through its public constructor
        /// that takes args.
        /// </summary>
        /// <exception cref="CodeRunnerException">the type is not found or cannot be built.</exception>
        public object GetInstance(Assembly asm, string typeName, object[] args)
        {
            Type type = asm.GetType(typeName);
            if (type == null)
                throw new CodeRunnerException("Type {0} not found in {1}", typeName, asm.FullName);
            try
            {
                return Activator.CreateInstance(type, args);
            }
            catch (Exception e)
            {
                throw new CodeRunnerException(e, "Cannot create an instance of {0}", typeName);
            }
        }
    }
}
