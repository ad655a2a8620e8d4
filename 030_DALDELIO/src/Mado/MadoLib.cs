/*
 * Static helpers for reading data: pulling one column by name, closing readers, and turning the
 * first row of a named query into a dictionary. GetRow runs the query through MadoMgr.Execute,
 * copies column names to their values and closes the reader once the row is read.
 */
using System;
using System.Collections;
using System.Data;

using static DALDELIO.Shared;
using DALDELIO.Mado;

namespace DALDELIO.Mado
{
    #region MadoLib
    public static class MadoLib
    {
        public static Object ValueOf(IDataRecord data, string name)
        {
            if (data == null) 
                return null;

            int index = data.GetOrdinal(name);    
            if (index < 0) 
                return null;

            return data.GetValue(index);
        }

        public static void Free(IDataRecord record)
        {
            // A record that is not a reader becomes null here, so nothing is closed.
            Free(record as IDataReader);
        }

        public static void Free(IDataReader reader)
        {
            if (reader == null) 
                return;

            reader.Close();
        }

        public static IDictionary GetRow(MadoMgr dbmgr, string table, string stmt, params Object[] args)
        {
            Tracer.Debug("MadoLib.GetRow: {0}.{1}", table, stmt);

            IDictionary      ht = null;
            IDataReader   data = dbmgr.Execute(table, stmt, args);

            if (data == null) 
            {
                Tracer.Debug("MadoLib.GetRow: null reader returned!") ;
                return null;
            }

            // Only the first row is read; with no rows the result stays null, and a repeated
            // column name keeps the later value.
            if ((data != null) && (data.Read())) 
            {
                Tracer.Debug("MadoLib.GetRow: process read record") ;
                ht = new Hashtable();
                for (int i=0; i<data.FieldCount; ++i)
                {
                    ht[data.GetName(i)] = data.GetValue(i);
                }
            }

            // The reader is closed even when no row was found.
            Free(data);

            return ht;
        }
    } // class MadoLib
    #endregion // MadoLib
} // namespace DALDELIO.Mado


namespace DALDELIO.Mado
{
    #region NamespaceDoc
    class NamespaceDoc {}
    #endregion // NamespaceDoc
} // namespace DALDELIO.Mado
