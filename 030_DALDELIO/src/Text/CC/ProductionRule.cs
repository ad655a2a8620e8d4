/*
 * One alternative of a nonterminal: its right-hand side symbols and optional rewrite markers. The
 * linearity checks count a symbol as a nonterminal when it is neither terminal nor named in the
 * given token dictionary. Nullability comes from a recursive search that carries the list of rules
 * on the current path, so cyclic grammars terminate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALDELIO.Text.CC
{
    /// <summary>
    /// Represents a production within grammar
    /// </summary>
    public class ProductionRule : BaseRule
    {
        #region Public Properties
        /// <summary>
        /// The production stands for its own left side; ProductionRules.CreateProduction gives it
        /// the owner's name.
        /// </summary>
        public BaseRule LHS { get { return this; } }
        public List<BaseRule> RHS { get; private set; }
        public bool HasRewriteRules { get; set; }
        public List<RewriteRule> RewriteRules { get; private set; }

        public override bool IsNullable
        {
            get { return CheckNullable(this, new List<BaseRule>()); }
        }
        #endregion

        public ProductionRule(string name) : base(name)
        {
            RHS = new List<BaseRule>();
            RewriteRules = new List<RewriteRule>();
        }


        /// <summary>
        /// Linear means at most one nonterminal in RHS; e.g. a Tok b has two and returns false on
        /// reaching b.
        /// </summary>
        public bool IsLinear(LexDictionary tokens)
        {
            int cnt = 0;
            foreach (var rule in RHS) if (!rule.IsTerminal && !tokens.HasRule(rule.Name)) if (++cnt > 1) return false;
            return true;
        }

        public bool IsNonLinear(LexDictionary tokens)
        {
            return (!IsLinear(tokens));
        }

        /// <summary>
        /// Nonterminals are allowed only in the last position; an empty RHS counts as right-linear.
        /// </summary>
        public bool IsRightLinear(LexDictionary tokens)
        {
            for (int i = 0; i < RHS.Count - 1; i++) if (!RHS[i].IsTerminal && !tokens.HasRule(RHS[i].Name)) return false;
            return true;
        }
        /// <summary>
        /// Nonterminals are allowed only in the first position.
        /// </summary>
        public bool IsLeftLinear(LexDictionary tokens)
        {
            for (int i = 1; i < RHS.Count; i++) if (!RHS[i].IsTerminal && !tokens.HasRule(RHS[i].Name)) return false;
            return true;
        }

        public bool IsRegular(LexDictionary tokens)
        {
            return (IsLeftLinear(tokens) || IsRightLinear(tokens));
        }

        #region Private Methods
        /// <summary>
        /// A nonterminal is nullable if any alternative is. Meeting it again while it is already on
        /// the path counts as not nullable, which ends cycles such as a : a ; Removing it before
        /// returning lets other branches visit it again.
        /// </summary>
        private bool CheckNullable(ProductionRules productions, List<BaseRule> scanned)
        {
            if (scanned.Contains(productions)) return false;
            scanned.Add(productions);
            foreach (var production in productions.Productions)
            {
                if (CheckNullable(production, scanned))
                {
                    scanned.Remove(productions);
                    return true;
                }
            }
            scanned.Remove(productions);
            return false;
        }
        private bool CheckNullable(ProductionRule production, List<BaseRule> scanned)
        {
            // An empty RHS is an epsilon production and is nullable.
            if (production.RHS.Count == 0) return true;
            if (scanned.Contains(production)) return false; 
            // Stays true only while every symbol so far is nullable; e.g. RHS opt Tok gives false
            // when Tok reports IsNullable false.
            bool anyfail = true;
            scanned.Add(production);
            foreach (var rule in production.RHS)
                if (!CheckNullable(rule, scanned))
                {
                    anyfail = false;
                    break;
                }
            scanned.Remove(production);
            return anyfail;
        }
        /// <summary>
        /// Symbols that are not productions answer with their own IsNullable.
        /// </summary>
        private bool CheckNullable(BaseRule rule, List<BaseRule> scanned)
        {
            if (rule is ProductionRules) return CheckNullable((ProductionRules)rule, scanned);
            if (rule is ProductionRule) return CheckNullable((ProductionRule)rule, scanned);
            return rule.IsNullable;
        }
        #endregion
    }
}
