/*
 * Two small rule types: a terminal matched by a regular expression, and RewriteRule, which parses
 * one $n marker from a production's -> clause.
 */
using System.Text.RegularExpressions;

namespace DALDELIO.Text.CC
{
    #region Terminal Rules
    public class RegexRule : BaseRule
    {
        public Regex Regex { get; private set; }

        public override bool IsTerminal { get { return true; } }

        /// <summary>
        /// The regex is built from the raw data string, while Name holds that string with any
        /// trailing carets removed.
        /// </summary>
        public RegexRule(string data) : base(data)
        {
            Regex = LexRule.CreateRegex(data);
        }

    }

    #endregion
    #region NonTerminals
    public class RewriteRule
    {
        public int RuleIndex { get; set; }
        public bool IgnoreIfNull { get; set; }
        public bool ReplaceWithChildren { get; set; }

        /// <summary>
        /// Drops the leading '$' and reads one optional suffix: '?' sets IgnoreIfNull and '!' sets
        /// ReplaceWithChildren. The number is stored as a zero-based index, e.g. $3! gives
        /// RuleIndex 2 with ReplaceWithChildren.
        /// </summary>
        public RewriteRule(string text)
        {
            text = text.Substring(1);
            if (text[text.Length - 1] == '?')
            {
                IgnoreIfNull = true;
                text = text.Substring(0, text.Length - 1);
            }
            else if (text[text.Length - 1] == '!')
            {
                ReplaceWithChildren = true;
                text = text.Substring(0, text.Length - 1);
            }
            RuleIndex = StdLib.ConvertTo<int>(text, 0) - 1;
        }
    }
    #endregion

}
