/*
 * A nonterminal holding its ordered list of alternatives, which CreateProduction adds under this
 * rule's name. Each grammar-class test passes only if every alternative passes it. Nullability
 * passes if any alternative is nullable.
 */
using System.Collections.Generic;

namespace DALDELIO.Text.CC
{
    /// <summary>
    /// Represents a sequence of productions, which in turn are lists of grammatical rules
    /// 
    /// </summary>
    public class ProductionRules : BaseRule
    {
        public List<ProductionRule> Productions { get; private set; }

        public override bool IsNullable
        {
            // Each alternative runs its own cycle-tracking search, starting from an empty list.
            get { foreach (var prule in Productions) if (prule.IsNullable) return true; return false; }
        }

        public ProductionRules(string name) : base(name)
        {
            Productions = new List<ProductionRule>();
        }

        /// <summary>
        /// Appends the new alternative, so the alternatives keep the order in which the rules
        /// section lists them.
        /// </summary>
        public ProductionRule CreateProduction()
        {
            ProductionRule rule = new ProductionRule(Name);
            Productions.Add(rule);
            return rule;
        }

        public bool IsLinear(LexDictionary tokens)
        {
            foreach (var rule in Productions) if (!rule.IsLinear(tokens)) return false; return true;
        }

        public bool IsNonLinear(LexDictionary tokens)
        {
            return (!IsLinear(tokens));
        }

        public bool IsRightLinear(LexDictionary tokens)
        {
            foreach (var rule in Productions) if (!rule.IsRightLinear(tokens)) return false; return true;
        }
        public bool IsLeftLinear(LexDictionary tokens)
        {
            foreach (var rule in Productions) if (!rule.IsLeftLinear(tokens)) return false; return true;
        }

        /// <summary>
        /// All alternatives must be left-linear, or all right-linear. A mix such as a : B a | a B ;
        /// passes neither test, so it is not regular.
        /// </summary>
        public bool IsRegular(LexDictionary tokens)
        {
            return (IsLeftLinear(tokens) || IsRightLinear(tokens));
        }
        #region Public Properties
        #endregion

        #region Delegates and Events
        #endregion
        #region Private Methods
        #endregion
    }
}
