/*
 * An LR item: a production, a dot position in its RHS, and a list of lookahead symbols. The
 * accessors read the symbols around the dot and return null when the position falls outside the
 * RHS. ToString prints the item with its dot and lookaheads.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DALDELIO.Text.CC {
	public class LRItem {

		public ProductionRule Production { get; private set; }
		/// <summary>
		/// FirstRule is null once Dot reaches RHS.Count, and PreviousRule is null at 0; the
		/// constructors do not check the range.
		/// </summary>
		public int Dot { get; private set; }
		public List<BaseRule> LookAhead { get; private set; }
		public BaseRule FirstRule {
			get {
				if(Dot >= Production.RHS.Count) return null;
				return Production.RHS[Dot];
			}
		}

		public BaseRule PreviousRule {
			get {
				if(Dot <= 0) return null;
				return Production.RHS[Dot - 1];
			}
		}
		/// <summary>
		/// Returns the symbol one past the one after the dot, not an entry of the LookAhead list.
		/// </summary>
		public BaseRule LookAheadRule {
			get {
				int index = Dot + 1;
				if(index >= Production.RHS.Count) return null;
				return Production.RHS[index];
			}
		}

		public LRItem(ProductionRule production, int dot) {
			this.Production = production;
			this.Dot = dot;
			this.LookAhead = new List<BaseRule>();
		}

		/// <summary>
		/// AddRange copies the entries into this item's own list, so later changes to las do not
		/// reach it.
		/// </summary>
		public LRItem(ProductionRule production, int dot, List<BaseRule> las)
			: this(production, dot) {
			this.LookAhead.AddRange(las);
		}

		public LRItem(ProductionRule production, int dot, BaseRule la)
			: this(production, dot) {
			this.LookAhead.Add(la);
		}

		/// <summary>
		/// Example: A → B c with Dot 1 and lookahead x prints "A: B . c  [x ]".
		/// </summary>
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}: ", Production.Name);
			for(int i = 0; i <= Production.RHS.Count; i++) {
				if(i == Dot) sb.Append(". ");
				if(i < Production.RHS.Count) sb.AppendFormat("{0} ", Production.RHS[i]);
			}
			if(LookAhead.Count > 0) {
				sb.Append(" [");
				for(int i = 0; i < LookAhead.Count; i++) {
					if(i != 0) sb.Append(" ");
					sb.AppendFormat("{0} ", LookAhead[i]);
				}
				sb.Append("]");
			}
			return sb.ToString();
		}
	}
}
