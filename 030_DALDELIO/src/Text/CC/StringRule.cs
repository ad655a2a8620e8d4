/*
 * Terminal matching a literal string, stored as the rule's name.
 */
using System;
using DALDELIO.IO;


namespace DALDELIO.Text.CC
{
    public class StringRule : BaseRule
    {
        #region Public Properties
        public string Data { get { return Name; } }

        public override bool IsTerminal { get { return true; } }
        #endregion
        public StringRule(string data) : base(data)
        {
         }

        /// <summary>
        /// Backslashes are escaped before quotes so the added escapes are not doubled, e.g. a"b
        /// becomes "a\"b".
        /// </summary>
        public override string ToString()
        { 
            string str = Data;
            str = str.Replace("\\", "\\\\");
            str = str.Replace("\"", "\\\"");
            return '"' + str + '"';
        }
    }
}
