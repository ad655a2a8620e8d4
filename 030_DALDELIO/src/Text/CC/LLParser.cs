/*
 * Table-driven predictive parser that turns a string into a ParseTree using the SELECT sets from
 * LLParseTables. ParseString keeps a stack of tree nodes seeded with the goal. A terminal on top
 * is matched against the lexer's next lexeme, and a nonterminal is expanded by GotoNextState,
 * which pushes the chosen production's RHS and records that production on the node. Once the stack
 * is empty, any leftover token is a syntax error, and RewriteNode then reshapes the tree by each
 * production's rewrite rules. Events report each match, expansion, push and pop.
 */
using System;
using System.Collections.Generic;

namespace DALDELIO.Text.CC {
	public class LLParser : Parser {
		
		#region PROPERTIES

		public LLParseTables ParseTables { get; private set; }

		public override Grammar Grammar {
			get {
				if(ParseTables != null)
					return this.ParseTables.Grammar;
				return null;
			}
		}

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Builds fresh LL tables, which also numbers the grammar's transitions.
		/// </summary>
		public LLParser(Grammar grammar) {
			this.ParseTables = LLParseTables.CreateLLTables(grammar);
		}

		/// <summary>
		/// Reuses existing tables, so several parsers can share one set of tables.
		/// </summary>
		public LLParser(LLParseTables tables) {
			this.ParseTables = tables;
		}

		#endregion
		
		#region METHODS

		/// <summary>
		/// Builds a new parser for each call.
		/// </summary>
		public static ParseTree ParseString(LLParseTables ptables, string s) {
			var parser = new LLParser(ptables);
			return parser.ParseString(s);
		}

		public override ParseTree ParseString(string s) {

			var ptree = new ParseTree(ParseTables);
			var lexer = this.Grammar.CreateLexer();
			lexer.SetInput(s);

			var stack = new Stack<ParseTreeNode>();

			// Insert the Goal symbol into the stack.
			ptree.Root = new ParseTreeNode(this.Grammar.Goal);
			stack.Push(ptree.Root);

			// Loop until no more elements in the stack.
			while(stack.Count > 0) {

				// get TopOfStack and CurrentWord
				var tos = stack.Peek();
				// A null peek means the input is used up; an EOI lexeme with empty text is used
				// instead, so productions whose SELECT set holds EOI can still be chosen.
				var word = lexer.PeekNext();
				if(word == null)
					word = new Lexeme(LexRule.EOI, "");

				// if TopOfStack is a terminal or an EOI, pop from stack, read next word.
				if(tos.Rule == word.Rule) {
					// OnPopStack peeks the stack, so it has to run before Pop. The matched text is
					// stored on the node before the node leaves the stack.
					OnTokenParsed(stack, word);
					lexer.SkipNext();
					OnPopStack(stack);
					tos.Value = word.Text;
					stack.Pop();
				}

				// TopOfStack is a nonterminal. Look up appropriate rule in table.
				else {
					// Looks up the node's rule by name in the grammar. No entry means the node
					// cannot be expanded; an entry with no SELECT match for the current word is
					// reported as an invalid token instead.
					var prod = this.Grammar[tos.Rule.Name];
					if(prod == null)
						throw SyntaxErrorTOS(lexer, tos);
					if(!GotoNextState(stack, tos, prod, word))
						throw SyntaxError(lexer, word);
				}
			}
			// Tokens left after the goal is complete are not part of the sentence.
			var rest = lexer.PeekNext();
			// Example: with goal S → a and input "a b", the stack empties after a, and b is
			// reported here.
			if(rest != null && rest.Rule != LexRule.EOI)
				throw SyntaxError(lexer, rest);
			// Rewriting runs only on a complete tree, after every node has been expanded and
			// matched.
			RewriteNode(ptree.Root);
			OnParseCompleted(ptree);
			return ptree;
		}

		// find noneterminal on top of the stack inside select table
		// pop the top of the stack, push TOS of the select table rule
		private bool GotoNextState(
			Stack<ParseTreeNode> stack, ParseTreeNode tos,
			ProductionRules prules, Lexeme lexeme) {
            // Productions are tried in declaration order, and the first whose SELECT set holds the
            // lexeme's rule wins, so in a grammar that is not LL(1) earlier productions take
            // precedence. Returns false when no production matches.
            foreach(var prod in prules.Productions) {
				foreach(BaseRule rule in ParseTables.SelectSet[prod]) {
					if(rule == lexeme.Rule) {
						OnNextStateFound(stack, prod, lexeme);

						// pop CurrentState from stack
						OnPopStack(stack);
						stack.Pop();

						// add terminals to tree
						var rhs = prod.RHS;
						var nodes = new List<ParseTreeNode>();
						// Pushing the RHS right to left leaves the leftmost symbol on top, so it
						// is matched first, while Insert(0) rebuilds left-to-right order for the
						// children. Example: RHS a B c pushes c, B, a, and the children become a,
						// B, c. An empty RHS pushes nothing and leaves the node with no children.
						for(int i = rhs.Count - 1; i >= 0; i--) {
							BaseRule frule = rhs[i];
							var node = new ParseTreeNode(frule);
							nodes.Insert(0, node);
							OnPushStack(stack, prod, node);
							stack.Push(node);
						}
						// Children go onto the node that was already popped, which stays reachable
						// through the tree. Its Rule is then replaced by the production, and
						// RewriteNode depends on that to find rewrite rules.
						foreach(var node in nodes) {
							tos.AddChild(node);
						}

						// mark the replaced node with the chosen production
						tos.Rule = prod;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Used when a stack node's rule has no production entry in the grammar; reports the
		/// lexer's current position and the rule's RuleId.
		/// </summary>
		private ParseException SyntaxErrorTOS(Lexer lexer, ParseTreeNode tos) {
			return new ParseException(lexer,
				"[line {0}, column {1}]top of the parse stack \"{2}\" [id={3}] has no matching productions",
				lexer.CurrentLine,
				lexer.CurrentColumn,
				tos.Rule,
				tos.Rule.RuleId);
		}

		/// <summary>
		/// Keeps only the children named by the production's rewrite rules, in rewrite-rule order,
		/// and then recurses into the remaining children, so dropped children are never visited.
		/// Indices outside the child range are skipped, and with IgnoreIfNull a child that has no
		/// children is dropped. Example: children a, B, c with rewrite indices 1 then 0 become B,
		/// a.
		/// </summary>
		private void RewriteNode(ParseTreeNode node) {

			if(node == null) return;

			// rewrite tree if rewrite rules are defined
			var prod = node.Rule as ProductionRule;
			if(prod != null && prod.HasRewriteRules) {
				var newnodes = new List<ParseTreeNode>();
				foreach(var rule in prod.RewriteRules) {
					if(rule.RuleIndex >= 0 && rule.RuleIndex < node.ChildrenCount) {
						var child = node.GetChild(rule.RuleIndex) as ParseTreeNode;
						if(child != null) {
							if(!rule.IgnoreIfNull || child.ChildrenCount > 0) {
								newnodes.Add(child);
							}
						}
					}
				}
				// Children are collected before removal because the rewrite indices refer to the
				// original child list.
				node.RemoveAllChildren();
				foreach(var child in newnodes) {
					node.AddChild(child);
				}
			}

			// recursively call rewrite tree
			foreach(ParseTreeNode child in node.Children)
				RewriteNode(child);
		}
		#endregion

		#region EVENT HANDLER

		private EventHandler<LLParserEventArgs> fTokenParsed;
		public event EventHandler<LLParserEventArgs> TokenParsed {
			add {
				// Every event below uses the same compare-and-swap retry: a new delegate list is
				// installed only if the field still holds the snapshot it was built from.
				for(EventHandler<LLParserEventArgs> h = fTokenParsed; ; ) {
					var h0 = h;
					var h1 = (EventHandler<LLParserEventArgs>)
						Delegate.Combine(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fTokenParsed, h1, h0);
					if(h == h0) break;
				}
			}
			remove {
				for(EventHandler<LLParserEventArgs> h = fTokenParsed; ; ) {
					var h0 = h;
					var h1 = (EventHandler<LLParserEventArgs>)
						Delegate.Remove(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fTokenParsed, h1, h0);
					if(h == h0) break;
				}
			}
		}

		private EventHandler<LLParserEventArgs> fNextStateFound;
		public event EventHandler<LLParserEventArgs> NextStateFound {
			add {
				for(EventHandler<LLParserEventArgs> h = fNextStateFound; ; ) {
					var h0 = h;
					var h1 = (EventHandler<LLParserEventArgs>)
						Delegate.Combine(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fNextStateFound, h1, h0);
					if(h == h0) break;
				}
			}
			remove {
				for(EventHandler<LLParserEventArgs> h = fNextStateFound; ; ) {
					var h0 = h;
					var h1 = (EventHandler<LLParserEventArgs>)
						Delegate.Remove(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fNextStateFound, h1, h0);
					if(h == h0) break;
				}
			}
		}

		private EventHandler<LLParserEventArgs> fPushStack;
		public event EventHandler<LLParserEventArgs> PushStack {
			add {
				for(EventHandler<LLParserEventArgs> h = fPushStack; ; ) {
					var h0 = h;
					var h1 = (EventHandler<LLParserEventArgs>)
						Delegate.Combine(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fPushStack, h1, h0);
					if(h == h0) break;
				}
			}
			remove {
				for(EventHandler<LLParserEventArgs> h = fPushStack; ; ) {
					var h0 = h;
					var h1 = (EventHandler<LLParserEventArgs>)
						Delegate.Remove(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fPushStack, h1, h0);
					if(h == h0) break;
				}
			}
		}

		private EventHandler<LLParserEventArgs> fPopStack;
		public event EventHandler<LLParserEventArgs> PopStack {
			add {
				for(EventHandler<LLParserEventArgs> h = fPopStack; ; ) {
					var h0 = h;
					var h1 = (EventHandler<LLParserEventArgs>)
						Delegate.Combine(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fPopStack, h1, h0);
					if(h == h0) break;
				}
			}
			remove {
				for(EventHandler<LLParserEventArgs> h = fPopStack; ; ) {
					var h0 = h;
					var h1 = (EventHandler<LLParserEventArgs>)
						Delegate.Remove(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fPopStack, h1, h0);
					if(h == h0) break;
				}
			}
		}

		#endregion

		#region EVENTS

		/// <summary>
		/// Each raiser builds event args only when at least one handler is subscribed.
		/// </summary>
		private void OnTokenParsed(Stack<ParseTreeNode> stack, Lexeme lexeme) {
			if(fTokenParsed != null) {
				var e = new LLParserEventArgs();
				e.Stack = stack;
				e.Lexeme = lexeme;
				fTokenParsed(this, e);
			}
		}

		private void OnNextStateFound(
			Stack<ParseTreeNode> stack, ProductionRule production, Lexeme lexeme) {
			if(fNextStateFound != null) {
				var e = new LLParserEventArgs();
				e.Stack = stack;
				e.Production = production;
				e.Lexeme = lexeme;
				fNextStateFound(this, e);
			}
		}

		private void OnPushStack(
			Stack<ParseTreeNode> stack, ProductionRule production, ParseTreeNode node) {
			if(fPushStack != null) {
				var e = new LLParserEventArgs();
				e.Stack = stack;
				e.Production = production;
				e.Node = node;
				fPushStack(this, e);
			}
		}

		/// <summary>
		/// Reports the node about to be popped, so it must be called while that node is still on
		/// top of the stack.
		/// </summary>
		private void OnPopStack(Stack<ParseTreeNode> stack) {
			if(fPopStack != null) {
				var e = new LLParserEventArgs();
				e.Stack = stack;
				e.Node = stack.Peek();
				fPopStack(this, e);
			}
		}

		#endregion
	}
}
