/*
 * Holds what every grammar symbol shares: a name, flags read from trailing '^' characters, a rule
 * id, code text, and terminal/nullable queries that subclasses override. The constructor splits
 * the raw name into the trimmed Name and the Behaviours flags. So a rule created as "WS^" is named
 * "WS", and the lexer skips it through OptIgnore.
 */
using System;

namespace DALDELIO.Text.CC
{
    /// <summary>
    /// Base class for lexical and grammatical rules
    /// </summary>
    public class BaseRule
    {
        #region Creation
        /// <summary>
        /// T must have a public constructor that takes one string, or Activator throws
        /// MissingMethodException.
        /// </summary>
        public static T CreateRule<T>(string name) where T : BaseRule
        {
            return (T)Activator.CreateInstance(typeof(T), new object[] { name });
        }
        #endregion
        #region Utilities
        /// <summary>
        /// Walks back from the last character while it is '^'; any such caret sets
        /// IgnoreFromInputStream, e.g. "COMMENT^" yields that flag and "COMMENT" yields None.
        /// </summary>
        public static RuleBehaviours ExtractBehaviours(string text)
        {
            RuleBehaviours behaviours = RuleBehaviours.None;
            for (int pos = text.Length - 1; pos > 0; pos--)
            {
                char c = text[pos];
                if (c != '^')
                    break;
                behaviours |= RuleBehaviours.IgnoreFromInputStream;
            }
            return behaviours;
        }

        /// <summary>
        /// Removes every trailing caret, so "A^^" becomes "A"; Name therefore never ends with '^'.
        /// </summary>
        public static string TrimBehaviours(string name)
        {
            while (name.EndsWith("^"))
                name = name.Substring(0, name.Length - 1);
            return name;
        }
        #endregion
        public BaseRule(string name)
        {
            IsAnonymous = false;
            Code = "";
            RuleId = 0;
            Name = TrimBehaviours(name);
            Behaviours = ExtractBehaviours(name);
        }

        #region Public Properties
        public string Name { get; private set; }

        public bool IsAnonymous { get; set; }

        public RuleBehaviours Behaviours { get; private set; }

        public bool OptIgnore
        {
            get { return ((Behaviours & RuleBehaviours.IgnoreFromInputStream) == RuleBehaviours.IgnoreFromInputStream); }
        }

        public string Code { get; set; }
        public int RuleId { get; set; }

        public virtual bool IsNullable
        {
            get { return false; }
        }
        public virtual bool IsTerminal
        {
            get { return false; }
        }
        /// <summary>
        /// Base rules and productions report non-terminal; only subclasses that override
        /// IsTerminal, such as StringRule and RegexRule, flip it.
        /// </summary>
        public bool IsNonTerminal
        {
            get { return !IsTerminal; }
        }
        #endregion

        #region Delegates and Events
        #endregion
        #region Public Methods
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }


}
