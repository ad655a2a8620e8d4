/*
 * Defines the exception family for the data layer: a base type that builds its message with
 * string.Format and carries an optional inner exception, plus subclasses with fixed messages for a
 * missing connection, datastore, query or parameter and for a failed query execution.
 */
using System;

namespace DALDELIO.Mado
{
    public class MadoException : Exception
    {
        public MadoException(Exception innerException, string format, params object[] args) 
            : base(Format(format, args), innerException)
            {}

        /// <summary>
        /// args fill the {0}-style placeholders; a format with more placeholders than args makes
        /// string.Format throw.
        /// </summary>
        protected static string Format(string format, params object[] args)
        {
            return string.Format(format, args);
        }
    } // class MadoException

    public class MadoxNoConnection : MadoException 
    {
        public MadoxNoConnection(string name) : 
            base(null, "Connection '{0}' does not exist!", name)
            {}
    } // class MadoxNoConnection

    public class MadoxNoDatastore : MadoException 
    {
        public MadoxNoDatastore(string name) :
            base(null, "Datastore '{0}' not loaded !", name)
            {}
    } // class MadoxNoDatastore

    public class MadoxNoQuery : MadoException 
    {
        public MadoxNoQuery(string name) :
            base(null, "Query '{0}' not loaded !", name)
            {}
    } // class MadoxNoQuery

    public class MadoxExecute : MadoException 
    {
        /// <summary>
        /// Only this subclass keeps the underlying cause; the other subclasses pass null as the
        /// inner exception.
        /// </summary>
        public MadoxExecute(Exception innerException, string name) :
            base(innerException, "Error executing query {0} !", name)
            {}
    } // class MadoxExecute

    public class MadoxMissingParameter : MadoException 
    {
        public MadoxMissingParameter(string name) :
            base(null, "Query parameter '{0}' is missing !", name)
            {}
    } // class MadoxMissingParameter
} // namespace DALDELIO.Mado
