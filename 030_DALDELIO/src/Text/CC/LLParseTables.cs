/*
 * Computes FIRST, FOLLOW and SELECT sets for a grammar and checks whether the SELECT sets give a
 * conflict-free LL(1) table. The constructor numbers the grammar's transitions and then fills the
 * three sets in a fixed order, because FOLLOW reads FIRST and SELECT reads both. Every set is a
 * list grown through the Merge helpers, and their changed flag decides when the fixpoint loops
 * stop. IsLL1 then scans SelectSet and reports each conflicting token through the
 * SelectDuplicateFound event.
 */
using System;
using System.Collections.Generic;

namespace DALDELIO.Text.CC {
	public class LLParseTables {

		#region DEFINITION

		/// <summary>
		/// Receives the tables, the production whose SELECT set holds the conflicting token, that
		/// token, and the RuleId of the production that claimed the token first.
		/// </summary>
		public delegate void SelectDuplicateFoundEventHandler(
			LLParseTables tables, ProductionRule production, BaseRule token, int id);

		#endregion

		/// <summary>
		/// The constructor is protected, so outside callers get plain LL tables only through this
		/// factory.
		/// </summary>
		public static LLParseTables CreateLLTables(Grammar grammar) {
			return new LLParseTables(grammar, ParseModes.LL);
		}

		#region EVENT HANDLER

		private SelectDuplicateFoundEventHandler fSelectDuplicateFound;
		public event SelectDuplicateFoundEventHandler SelectDuplicateFound {
			add {
				// Lock-free subscribe: the combined delegate is built from a snapshot and
				// installed only if the field still holds that snapshot. Otherwise the loop
				// retries with the value CompareExchange returned, so concurrent adds are not
				// lost.
				for(SelectDuplicateFoundEventHandler h = fSelectDuplicateFound;;) {
					var h0 = h;
					var h1 = (SelectDuplicateFoundEventHandler)
						Delegate.Combine(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fSelectDuplicateFound, h1, h0);
					if(h == h0) break;
				}
			}
			remove {
				for(SelectDuplicateFoundEventHandler h = fSelectDuplicateFound;;) {
					var h0 = h;
					var h1 = (SelectDuplicateFoundEventHandler)
						Delegate.Remove(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fSelectDuplicateFound, h1, h0);
					if(h == h0) break;
				}
			}
		}

		#endregion

		#region PROPERTIES

		public ParseModes Mode { get; protected set; }
		/// <summary>
		/// Display label for Mode; any value not listed maps to "unknown".
		/// </summary>
		public string ParseModeName {
			get {
				switch(Mode) {
				case ParseModes.LL: return "LL(1)";
				case ParseModes.LR0: return "LR(0)";
				case ParseModes.SLR1: return "SLR(1)";
				case ParseModes.LR1: return "LR(1)";
				case ParseModes.LALR1: return "LALR(1)";
				default: return "unknown";
				}
			}
		}
		public Dictionary<ProductionRules, List<BaseRule>> FirstSet { get; private set; }
		public Dictionary<ProductionRules, List<BaseRule>> FollowSet { get; private set; }
		public Dictionary<ProductionRule, List<BaseRule>> SelectSet { get; private set; }
		public Grammar Grammar { get; private set; }

		#endregion

		#region METHODS

		/// <summary>
		/// Builds, for each prod.Name, a map from lookahead token name to the RuleId of the first
		/// production whose SELECT set holds that token. A later production with a different RuleId
		/// claiming the same token is a conflict: the result becomes false, the event fires, and
		/// scanning continues so that every conflict is reported. Example: A → a x and A → a y both
		/// select a, so the second raises the event with the first one's id.
		/// </summary>
		public bool IsLL1() {
			bool ll1 = true;
			Dictionary<string, Dictionary<string, int>> table = new Dictionary<string, Dictionary<string, int>>();
			foreach(ProductionRule prod in this.SelectSet.Keys) {
				Dictionary<string, int> dict;
				if(table.ContainsKey(prod.Name)) {
					dict = table[prod.Name];
				} else {
					dict = new Dictionary<string, int>();
					table[prod.Name] = dict;
				}
				foreach(BaseRule rule in this.SelectSet[prod]) {
					if(!dict.ContainsKey(rule.Name)) {
						dict[rule.Name] = prod.RuleId;
					} else if(dict[rule.Name] != prod.RuleId) {
						ll1 = false;
						OnSelectDuplicateFound(prod, rule, dict[rule.Name]);
					}
				}
			}
			return ll1;
		}

		/// <summary>
		/// BuildTables is virtual and runs from here, so a derived override executes before the
		/// derived constructor body has run.
		/// </summary>
		protected LLParseTables(Grammar grammar, ParseModes mode) {
			this.Grammar = grammar;
			this.Mode = mode;
			grammar.NumberTransitions();
			BuildTables();
		}

		/// <summary>
		/// The order matters: FOLLOW merges FIRST sets, and SELECT merges both.
		/// </summary>
		protected virtual void BuildTables() {
			CreateFirstSet();
			CreateFollowSet();
			CreateSelectSet();
		}

		protected virtual void OnSelectDuplicateFound(
			ProductionRule production, BaseRule token, int id) {
			if(fSelectDuplicateFound != null)
				fSelectDuplicateFound(this, production, token, id);
		}

		// merge data into dst
		protected bool Merge(List<BaseRule> dst, List<BaseRule> data) {
			// Returns true if at least one rule was new; the fixpoint loops use this to decide
			// whether another pass is needed.
			bool changed = false;
			foreach(var rule in data)
				changed |= Merge(dst, rule);
			return changed;
		}

		// merge data into dst
		protected bool Merge(List<BaseRule> dst, BaseRule rule) {
			// A linear Contains keeps each list free of duplicates, at a cost that grows with the
			// list length.
			if(dst.Contains(rule)) return false;
			dst.Add(rule);
			return true;
		}

		#endregion

		#region FIRSTSET

		private void CreateFirstSet() {
			this.FirstSet = new Dictionary<ProductionRules, List<BaseRule>>();
			foreach(ProductionRules rules in Grammar.Rules)
				this.FirstSet.Add(rules, new List<BaseRule>());

			// any lexrule can be immediately added to the first set
			foreach(ProductionRules rule in Grammar.Rules) {
				// Seeds each head with the terminals that open one of its productions; empty
				// productions add nothing here.
				List<BaseRule> rlist = this.FirstSet[rule];
				foreach(ProductionRule prod in rule.Productions) {
					if(prod.RHS.Count == 0) continue;
					LexRule lrule = prod.RHS[0] as LexRule;
					if(lrule != null) Merge(rlist, lrule);
				}
			}

			// add up the productionrules when they are nullable
			bool changed;
			// Repeats until a full pass adds nothing. Example: A → B c and B → b | ε give FIRST(B)
			// = {b}; because B is nullable, the scan of A's RHS continues to c, so FIRST(A) = {b,
			// c}.
			do {
				changed = false;
				foreach(ProductionRules rule in Grammar.Rules) {
					List<BaseRule> rlist = FirstSet[rule];
					foreach(ProductionRule prod in rule.Productions) {
						foreach(BaseRule rhs in prod.RHS) {
							LexRule lrule = rhs as LexRule;
							if(lrule != null) {
								changed |= Merge(rlist, lrule);
								break;
							}

							// A nonterminal adds its current FIRST set, and the scan moves on only
							// past nullable ones; symbols of any other kind are stepped over.
							ProductionRules prules = rhs as ProductionRules;
							if(prules != null) {
								List<BaseRule> rplist = FirstSet[prules];
								changed |= Merge(rlist, rplist);
								if(!rhs.IsNullable) break;
							}
						}
					}
				}
			} while(changed);
		}

		#endregion

		#region FOLLOWSET

		private void CreateFollowSet() {
			this.FollowSet = new Dictionary<ProductionRules, List<BaseRule>>();
			foreach(ProductionRules rules in Grammar.Rules)
				this.FollowSet.Add(rules, new List<BaseRule>());

			// initialise the followset of the goal rule to accept an EOI
			if(Grammar.Goal != null)
				this.FollowSet[Grammar.Goal].Add(LexRule.EOI);

			// start by merging firstsets
			foreach(ProductionRules rule in Grammar.Rules) {
				foreach(ProductionRule prod in rule.Productions) {
					// Each nonterminal takes the symbols after it up to the first non-nullable one;
					// when all of them are nullable, the loop below adds the head's followers.
					for(int i = 0; i < prod.RHS.Count - 1; i++) {
						ProductionRules fprod = prod.RHS[i] as ProductionRules;
						if(fprod != null) {
							for(int j = i + 1; j < prod.RHS.Count; j++) {
								BaseRule frule = prod.RHS[j];
								LexRule lrule = frule as LexRule;
								if(lrule != null) {
									Merge(this.FollowSet[fprod], frule);
									break;
								} else {
									Merge(this.FollowSet[fprod], this.FirstSet[(ProductionRules)frule]);
									if(!frule.IsNullable) break;
								}
							}
						}
					}
				}
			}

			// In the second phase, each RHS is walked from the right, and every trailing
			// nonterminal gets the head's FOLLOW set. The walk moves left only past nullable
			// symbols. Example: A → x B C with C nullable passes FOLLOW(A) to both C and B. The
			// loop repeats because a head's FOLLOW set can still grow.
			bool changed;
			do {
				changed = false;
				foreach(ProductionRules rule in Grammar.Rules) {
					List<BaseRule> rlist = this.FollowSet[rule];
					foreach(ProductionRule prod in rule.Productions) {
						for(int i = prod.RHS.Count - 1; i >= 0; i--) {
							ProductionRules prules = prod.RHS[i] as ProductionRules;
							// A terminal ends the walk, since no symbol to its left can end the
							// production.
							if(prules == null) break;
							List<BaseRule> prlist = FollowSet[prules];
							changed |= Merge(prlist, rlist);
							if(!prules.IsNullable) break;
						}
					}
				}
			} while(changed);
		}

		#endregion

		#region SELECTSET

		private void CreateSelectSet() {
			this.SelectSet = new Dictionary<ProductionRule, List<BaseRule>>();
			foreach(ProductionRules rule in this.Grammar.Rules) {
				foreach(ProductionRule prod in rule.Productions) {
					List<BaseRule> select = new List<BaseRule>();
					// Stays true only if every RHS symbol is nullable, including when the RHS is
					// empty; the head's FOLLOW set is then added. Example: B → ε gets SELECT =
					// FOLLOW(B).
					bool nullable = true;
					foreach(BaseRule r in prod.RHS) {
						var p = r as ProductionRules;
						if(p != null)
							Merge(select, FirstSet[p]);
						if(!r.IsNullable) {
							// A non-nullable terminal contributes itself, while a non-nullable
							// nonterminal has already added its FIRST set above.
							if(r.IsTerminal) Merge(select, r);
							nullable = false;
							break;
						}
					}
					if(nullable) {
						Merge(select, FollowSet[rule]);
					}
					SelectSet[prod] = select;
				}
			}
		}

		#endregion
	}
}
