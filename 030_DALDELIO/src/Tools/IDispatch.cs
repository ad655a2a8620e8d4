 using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Globalization;

namespace DALDELIO.Tools
{
    /// <summary>
    /// IDispatch.cs
    ///
    /// Helper class for late-bound invocation of methods, properties and fields
    /// on COM objects and .NET components.
    ///
    /// </summary>

    public class IDispatch {

        /// <summary>
        /// Create an in-process COM object.
        /// </summary>
        /// <param name="progID">The COM ProgID to instantiate.</param>

        public IDispatch(string progID) 
        {
            // GetTypeFromProgID returns null for an unregistered ProgID, and CreateInstance then
            // throws ArgumentNullException, so a bad ProgID fails here rather than on the first
            // call.
            m_type = Type.GetTypeFromProgID(progID);
            Instance = Activator.CreateInstance(m_type);
            // IsCOM is set only after creation succeeds, so if CreateInstance throws, the
            // finalizer of the half-built object skips the release.
            IsCOM = true;
        }

        /// <summary>
        /// Create an instance of a .NET component.
        /// </summary>
        /// <param name="typeName">The fully qualified name (namespace.class) of the type to instantiate.</param>
        /// <param name="assemblyName">The name of the assembly containing the type (do not include the .dll extension)</param>

        public IDispatch(string typeName, string assemblyName) : this(typeName, assemblyName, null) { }

        /// <summary>
        /// Create an instance of a .NET component.
        /// </summary>
        /// <param name="typeName">The fully qualified name (namespace.class) of the type to instantiate.</param>
        /// <param name="assemblyName">The name of the assembly containing the type (do not include the .dll extension)</param>
        /// <param name="args">An array of arguments to use when constructing the object</param>

        public IDispatch(string typeName, string assemblyName, params object[] args) 
        {
            // Only public constructors are considered; a type with nothing but non-public
            // constructors cannot be created this way.
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            Assembly asm = Assembly.Load(assemblyName, AppDomain.CurrentDomain.Evidence);
            // The second argument makes a missing type throw here; the third makes the name match
            // case-sensitively.
            m_type = asm.GetType(typeName, true, false);
            // A null args array, as passed by the two-argument overload, selects the parameterless
            // constructor.
            Instance = Activator.CreateInstance(m_type, flags, null, args, DFLT_CULTURE);
        }

        /// <summary>
        /// Create an instance of a .NET component.
        /// </summary>
        /// <param name="type">A System.Type object representing the type of the object to create.</param>

        public IDispatch(Type type) : this(type, null) { }

        /// <summary>
        /// Create an instance of a .NET component.
        /// </summary>
        /// <param name="type">A System.Type object representing the type of the object to create.</param>
        /// <param name="args">An array of arguments to use when constructing the object.</param>

        public IDispatch(Type type, params object[] args) 
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            m_type = type;
            // IsCOM stays false on this path, so the finalizer never calls ReleaseComObject on
            // objects built from a Type.
            Instance = Activator.CreateInstance(m_type, flags, null, args, DFLT_CULTURE);
        }

        ~IDispatch() 
        {
            // Finalizers run on the finalizer thread, where an escaping exception would end the
            // process, so any failure of the release is swallowed.
            if (IsCOM) 
            {
                try { Marshal.ReleaseComObject(Instance); } catch { }
            }
        }

        /// <summary>
        /// Invoke a method on the target object.
        /// </summary>
        /// <param name="method">Name of the method to invoke.</param>
        /// <returns>The result of the invoked method, or null if the method returned void.</returns>

        public object Invoke(string method) 
        { 
            // An empty array, not null, stands for a call with no arguments.
            return Invoke(method, new object[] {}); 
        }

        /// <summary>
        /// Invoke a method on the target object.
        /// </summary>
        /// <param name="method">Name of the method to invoke.</param>
        /// <param name="args">Arguments of the method to invoke.</param>
        /// <returns>The result of the invoked method, or null if the method returned void.</returns>

        public object Invoke(string method, params object[] args) 
        {
            const BindingFlags flags = 
                BindingFlags.Public     | 
                BindingFlags.Instance   | 
                BindingFlags.InvokeMethod;
            // Arguments are coerced with the invariant culture, so binding does not depend on the
            // thread culture that Localizer.SetCulture changes.
            return m_type.InvokeMember(method, flags, null, Instance, args, DFLT_CULTURE);
        }

        /// <summary>
        /// Invoke a static method on the target object.
        /// </summary>
        /// <param name="method">Name of the method to invoke.</param>
        /// <returns>The result of the invoked method, or null if the method returned void.</returns>

        public object InvokeStatic(string method ) 
        {
            return InvokeStatic(method, new object[] {}); 
        }

        /// <summary>
        /// Invoke a static method on the target object.
        /// </summary>
        /// <param name="method">Name of the method to invoke.</param>
        /// <param name="args">Arguments of the method to invoke.</param>
        /// <returns>The result of the invoked method, or null if the method returned void.</returns>

        public object InvokeStatic(string method, params object[] args) 
        { 
            // Only public static methods match, since BindingFlags.Instance is absent; Instance is
            // still passed as the target.
            const BindingFlags flags = 
                BindingFlags.Public     | 
                BindingFlags.InvokeMethod | 
                BindingFlags.Static;
            return m_type.InvokeMember(method, flags, null, Instance, args, DFLT_CULTURE);
        }

        /// <summary>
        /// Get the value of a property on the target object.
        /// </summary>
        /// <param name="method">Property to retrieve</param>
        /// <returns>The value of the requested property, or null if the method returned void.</returns>

        public object GetProperty(string method) 
        { 
            return GetProperty(method, new object[] {}); 
        }

        /// <summary>
        /// Get the value of an indexed property on the target object.
        /// </summary>
        /// <param name="method">Property to retrieve</param>
        /// <param name="args">Indexes of the property to retrieve.</param>
        /// <returns>The value of the requested property, or null if the method returned void.</returns>

        public object GetProperty(string method, params object[] args) 
        { 
            // Only public instance properties are found; args are index values, and an empty array
            // reads a plain property.
            const BindingFlags flags = 
                BindingFlags.Public     | 
                BindingFlags.Instance   | 
                BindingFlags.GetProperty;
            return m_type.InvokeMember(method, flags, null, Instance, args, DFLT_CULTURE);
        }

        /// <summary>
        /// Set the value of a property of the target object.
        /// </summary>
        /// <param name="method">Name of the property to modify.</param>
        /// <param name="args">Arguments for the object invocation; aka, property indexes.</param>

        public void SetProperty(string method, params object[] args) 
        { 
            // The value to assign is the last element of args and any earlier ones are indexes:
            // SetProperty("Caption", "Hi") sets Caption, SetProperty("Item", 2, "x") sets Item[2].
            const BindingFlags flags = 
                BindingFlags.Public     | 
                BindingFlags.Instance   | 
                BindingFlags.SetProperty;
            m_type.InvokeMember(method, flags, null, Instance, args, DFLT_CULTURE);
        }

        /// <summary>
        /// Get the value of a field of the target object.
        /// </summary>
        /// <param name="field">Name of the field to retrieve</param>
        /// <returns>The value of the requested property, or null if the method returned void.</returns>

        public object GetField(string field) {
            // Only public instance fields are found; a property with the same name is not matched.
            const BindingFlags flags = 
                BindingFlags.Public     | 
                BindingFlags.Instance   | 
                BindingFlags.GetField;
            return m_type.InvokeMember(field, flags, null, Instance, new object[] {}, DFLT_CULTURE);
        }

        /// <summary>
        /// Set the value of a field of the target object.
        /// </summary>
        /// <param name="field">Name of the field to modify.</param>
        /// <param name="arg">Value to which the field will be set.</param>

        public void SetField(string field, object arg) {
            const BindingFlags flags = 
                BindingFlags.Public     |
                BindingFlags.Instance   |
                BindingFlags.SetField;
            // The value is wrapped in a one-element array because setting a field takes exactly
            // one argument.
            m_type.InvokeMember(field, flags, null, Instance, new object[] { arg }, DFLT_CULTURE);
        }

        /// <summary>
        /// Invariant culture used for method invocation.
        /// </summary>

        private static readonly CultureInfo DFLT_CULTURE = CultureInfo.InvariantCulture;
        /// <summary>
        /// The type of the object to which invocations are targeted.
        /// </summary>

        private Type   m_type;
        /// <summary>
        /// The object to which invocations are targeted.
        /// </summary>

        private object Instance;

        /// <summary>
        /// Boolean indicating whether or not to attempt to release the COM object during finalization.
        /// </summary>

        private bool   IsCOM;
    }
}
