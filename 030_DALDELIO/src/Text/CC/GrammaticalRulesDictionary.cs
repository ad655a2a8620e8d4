/*
 * A RulesDictionary specialised to ProductionRules entries, the nonterminals of a grammar; it
 * declares no members of its own.
 */
namespace DALDELIO.Text.CC
{
    public class GrammaticalRulesDictionary : RulesDictionary<ProductionRules>
    {
        #region Public Properties

        #endregion

        #region Delegates and Events
        #endregion

        #region Public Methods
        #endregion

        #region Private Methods
        #endregion
    }
}
