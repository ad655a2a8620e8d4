/*
 * Token dictionary with helpers that register an anonymous token for a single literal or regex.
 */
namespace DALDELIO.Text.CC
{
    public class LexDictionary : RulesDictionary<LexRule>
    {
        #region Public Properties

        #endregion

        #region Public Methods

        public LexRule AddStr(string s)
        {
            // The entry's name is the text wrapped in double quotes, e.g. passing if gives a name
            // of four characters including both quotes.
            var rule = Add("\"" + s + "\"");
            rule.IsAnonymous = true;
            rule.AddStr(s);
            return rule;
        }
        public LexRule AddRegex(string regex)
        {
            var rule = Add("\"" + regex + "\"");
            rule.IsAnonymous = true;
            rule.AddRegex(regex);
            return rule;
        }
        #endregion
    }
}
