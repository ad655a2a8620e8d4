using System;
using System.Collections.Generic;

namespace DALDELIO.Text.CC {
  /// <summary>
  /// DALDELIO parser class
  /// </summary>
  public class LRParser : Parser {
    /// <summary>
    /// This function parses a string.
    /// </summary>
    /// <param name="s">The string to be parsed.</param>
    /// <returns>On success a parse tree is returned. Othterwise null.</returns>
    public static ParseTree ParseString(LRParseTables ptables, string s) {
      // A new parser is built per call, so handlers cannot be attached to this path; use an
      // instance to observe shift, reduce and goto events.
      LRParser par = new LRParser(ptables);
      return par.ParseString(s);
    }

    /// <summary>
    /// This event is raised just before an DALDELIO shift action.
    /// </summary>
    public event EventHandler<LRParserEventArgs> BeforeShiftAction;

    /// <summary>
    /// This event is raised right after an DALDELIO shift action.
    /// </summary>
    public event EventHandler<LRParserEventArgs> AfterShiftAction;

    /// <summary>
    /// This event is raised just before an DALDELIO reduce action.
    /// </summary>
    public event EventHandler<LRParserEventArgs> BeforeReduceAction;

    /// <summary>
    /// This event is raised right after an DALDELIO reduce action.
    /// </summary>
    public event EventHandler<LRParserEventArgs> AfterReduceAction;

    /// <summary>
    /// This event is raised just before an DALDELIO goto action.
    /// </summary>
    public event EventHandler<LRParserEventArgs> BeforeGotoAction;

    /// <summary>
    /// This event is raised right after an DALDELIO goto action.
    /// </summary>
    public event EventHandler<LRParserEventArgs> AfterGotoAction;

    /// <summary>
    /// Gets or sets these tables which are used for parsing.
    /// </summary>
    public LRParseTables ParseTables {
      get; private set;
    }

    /// <summary>
    /// Gets these grammar which is used for parsing.
    /// </summary>
    public override Grammar Grammar {
      get {
        LRParseTables ptables = ParseTables;
        if (ptables != null) {
          return ptables.Grammar;
        }
        return null;
      }
    }

    /// <summary>
    /// Construct an DALDELIO parser.
    /// </summary>
    /// <param name="grammar">The grammar.</param>
    public LRParser(Grammar grammar, ParseModes mode) {
      ParseTables = LRParseTables.CreateLRTables(grammar, mode);
    }

    /// <summary>
    /// Construct an DALDELIO parser.
    /// </summary>
    /// <param name="tables">The parse tables.</param>
    public LRParser(LRParseTables tables) {
      ParseTables = tables;
    }

    /// <summary>
    /// This function actually parses a string.
    /// </summary>
    /// <param name="s">The string to be parsed.</param>
    /// <returns>On success a parse tree is returned. Othterwise null.</returns>
    public override ParseTree ParseString(string s) {
      // The tree always carries the tables, even when no root is set, so callers can still reach
      // the grammar from an empty result.
      ParseTree result = new ParseTree(ParseTables);
      Stack<ParseTreeNode> pnodes = new Stack<ParseTreeNode>();
      Lexer lexer = Grammar.CreateLexer();
      lexer.SetInput(s);
      // One lexeme of look-ahead is held; null marks end of input and takes part in both the shift
      // test and the accept test.
      Lexeme lexeme = lexer.ReadNext();
      Stack<LRState> stack = new Stack<LRState>();
      // State 0 is the seed state built from the goal productions, so the tables must have been
      // built before parsing.
      stack.Push(ParseTables.States[0]);
      while (stack.Count > 0) {
        LRState state = stack.Peek();
        // Shift is tried before reduce, so a state holding both actions for the same token always
        // shifts.
        if ((lexeme != null) && state.Shift.ContainsKey(lexeme.Rule)) {
          LRState next = state.Shift[lexeme.Rule];
          OnBeforeShift(stack, pnodes, lexer, lexeme, next);
          stack.Push(next);
          // The node stack grows in step with the state stack on every shift, which Reduce relies
          // on when it pops one of each per right-hand symbol.
          pnodes.Push(new ParseTreeNode(lexeme.Rule, lexeme.Text));
          OnAfterShift(stack, pnodes, lexer, lexeme, next);
          lexeme = lexer.ReadNext();
        }
        else {
          // Reduce returns false only when the top state has no reduce action; accept is then
          // allowed only with the input fully consumed.
          if (!Reduce(stack, pnodes, lexeme)) {
            if (state.IsAccept && (lexeme == null)) {
              break;
            }
            // Any other stop, including leftover input in an accepting state, is reported as a
            // syntax error.
            throw SyntaxErrorEOI(lexer);
          }
        }
      }
      // After accept the single remaining node is the root; if nothing was parsed the root stays
      // null.
      if (pnodes.Count > 0) {
        result.Root = pnodes.Pop();
      }
      OnParseCompleted(result);
      return result;
    }

    /// <summary>
    /// Perform a reduce action.
    /// </summary>
    /// <param name="stack">The grammar stack.</param>
    /// <param name="pnodes">The parse tree node stack.</param>
    /// <param name="lexeme">The current lexeme.</param>
    private bool Reduce(Stack<LRState> stack, Stack<ParseTreeNode> pnodes, Lexeme lexeme) {
      LRState state = stack.Peek();
      // An empty reduce list is the signal that the caller must decide between accept and error.
      if (state.Reduce.Count == 0) {
        return false;
      }
      // Only the first reduce rule is used, so in a reduce/reduce conflict the rule added first
      // wins.
      ProductionRule reduce = state.Reduce[0];
      OnBeforeReduce(stack, pnodes, reduce);
      var children = new List<ParseTreeNode>();
      // Children are inserted at the front because the stack yields them in reverse; for A -> B C
      // the pops give C then B, and the list ends as B, C.
      for (int i = reduce.RHS.Count; i > 0; i--) {
        // Each pop pairs one node with one state; a state stack shorter than the right-hand side
        // makes Stack.Pop throw InvalidOperationException.
        children.Insert(0, pnodes.Pop());
        stack.Pop();
      }
      var node = new ParseTreeNode(reduce);
      if (!reduce.HasRewriteRules) {
        foreach (var c in children) {
          node.AddChild(c);
        }
      }
      else {
        // Rewrite rules pick children by index and may reorder or drop them; indexes outside the
        // child range are skipped without error.
        foreach (var r in reduce.RewriteRules) {
          if ((r.RuleIndex >= 0) && (r.RuleIndex < children.Count)) {
            node.AddChild(children[r.RuleIndex]);
          }
        }
      }
      pnodes.Push(node);
      OnAfterReduce(stack, pnodes, reduce);
      // An empty state stack means the reduce consumed the seed state, so no goto is possible and
      // the main loop ends.
      if (stack.Count == 0) {
        return true;
      }
      // This is a goto action.
      var rules = Grammar[reduce.Name];
      if (rules == null) {
        throw new Exception("Unknown production rule!");
      }
      state = stack.Peek();
      // Accept is taken here when the goal rule was reduced back to the seed state and input is at
      // its end; popping it empties the stack and ends the main loop.
      if ((state.Id == 0) && (rules == Grammar.Goal) && (stack.Count == 1)) {
        if ((lexeme == null) || (lexeme.Rule == LexRule.EOI)) {
          // Special 'ACCEPT' case:
          stack.Pop();
          return true;
        }
      }
      // A missing goto entry means the tables do not match the stack contents; this is raised as a
      // general exception, not a ParseException.
      if (!state.Goto.ContainsKey(rules)) {
        throw new Exception("No GOTO action!");
      }
      var nextState = state.Goto[rules];
      OnBeforeGotoAction(stack, pnodes, nextState);
      stack.Push(nextState);
      OnAfterGotoAction(stack, pnodes, nextState);
      return true;
    }

    /// <summary>
    /// Called by events.
    /// </summary>
    /// <param name="stack">The next stack after the shift operation.</param>
    /// <param name="pnodes">The next parse tree node stack.</param>
    /// <param name="lexer">The lexer in use.</param>
    /// <param name="lexeme">The shifted lexeme.</param>
    /// <param name="shift">The next DALDELIO state after the shift operation.</param>
    private void OnBeforeShift(
      Stack<LRState> stack,
      Stack<ParseTreeNode> pnodes,
      Lexer lexer,
      Lexeme lexeme,
      LRState shift) {
      // The event args object is only allocated when a handler is attached, keeping the plain
      // parse path free of that cost.
      if (BeforeShiftAction != null) {
        var a = new LRParserEventArgs();
        // Handlers receive the live stacks, not copies, so changing them alters the running parse.
        a.Stack = stack;
        a.ParsedNodes = pnodes;
        a.Lexer = lexer;
        a.Lexeme = lexeme;
        a.Next = shift;
        BeforeShiftAction(this, a);
      }
    }

    /// <summary>
    /// Called by events.
    /// </summary>
    /// <param name="stack">The next stack after the shift operation.</param>
    /// <param name="pnodes">The next parse tree node stack.</param>
    /// <param name="lexer">The lexer in use.</param>
    /// <param name="lexeme">The shifted lexeme.</param>
    /// <param name="shift">The next DALDELIO state after the shift operation.</param>
    private void OnAfterShift(
      Stack<LRState> stack,
      Stack<ParseTreeNode> pnodes,
      Lexer lexer,
      Lexeme lexeme,
      LRState shift) {
      if (AfterShiftAction != null) {
        var a = new LRParserEventArgs();
        a.Stack = stack;
        a.ParsedNodes = pnodes;
        a.Lexer = lexer;
        a.Lexeme = lexeme;
        a.Next = shift;
        AfterShiftAction(this, a);
      }
    }

    /// <summary>
    /// Called by events.
    /// </summary>
    /// <param name="stack">The stack before the reduce operation.</param>
    /// <param name="pnodes">The parse tree node stack before the reduce operation.</param>
    /// <param name="reduce">The production rule according to which the reduce operation should be done.</param>
    private void OnBeforeReduce(
      Stack<LRState> stack,
      Stack<ParseTreeNode> pnodes,
      ProductionRule reduce) {
      if (BeforeReduceAction != null) {
        var a = new LRParserEventArgs();
        a.Stack = stack;
        a.ParsedNodes = pnodes;
        a.Reduce = reduce;
        BeforeReduceAction(this, a);
      }
    }

    /// <summary>
    /// Called by events.
    /// </summary>
    /// <param name="stack">The stack after the reduce operation.</param>
    /// <param name="pnodes">The parse tree node stack after the reduce operation.</param>
    /// <param name="reduce">The production rule according to which the reduce operation should be done.</param>
    private void OnAfterReduce(
      Stack<LRState> stack,
      Stack<ParseTreeNode> pnodes,
      ProductionRule reduce) {
      if (AfterReduceAction != null) {
        var a = new LRParserEventArgs();
        a.Stack = stack;
        a.ParsedNodes = pnodes;
        a.Reduce = reduce;
        AfterReduceAction(this, a);
      }
    }

    /// <summary>
    /// Called by events.
    /// </summary>
    /// <param name="stack">The stack before the goto operation.</param>
    /// <param name="pnodes">The parse tree node stack before the goto operation.</param>
    /// <param name="next">The next DALDELIO state.</param>
    private void OnBeforeGotoAction(
      Stack<LRState> stack,
      Stack<ParseTreeNode> pnodes,
      LRState next) {
      if (BeforeGotoAction != null) {
        var a = new LRParserEventArgs();
        a.Stack = stack;
        a.ParsedNodes = pnodes;
        a.Next = next;
        BeforeGotoAction(this, a);
      }
    }

    /// <summary>
    /// Called by events.
    /// </summary>
    /// <param name="stack">The stack after the goto operation.</param>
    /// <param name="pnodes">The parse tree node stack after the goto operation.</param>
    /// <param name="next">The next DALDELIO state.</param>
    private void OnAfterGotoAction(
      Stack<LRState> stack,
      Stack<ParseTreeNode> pnodes,
      LRState next) {
      if (AfterGotoAction != null) {
        var a = new LRParserEventArgs();
        a.Stack = stack;
        a.ParsedNodes = pnodes;
        a.Next = next;
        AfterGotoAction(this, a);
      }
    }
  }

  /// <summary>
  /// Event arguments for DALDELIO delegates.
  /// </summary>
  public class LRParserEventArgs : ParserEventArgs {
    /// <summary>
    /// The stack holding the state.
    /// </summary>
    public Stack<LRState> Stack {
      get; set;
    }

    /// <summary>
    /// The current tree node stack.
    /// </summary>
    public Stack<ParseTreeNode> ParsedNodes {
      get; set;
    }

    /// <summary>
    /// The next (goto) state.
    /// </summary>
    public LRState Next {
      get; set;
    }

    /// <summary>
    /// The current reduce rule.
    /// </summary>
    public ProductionRule Reduce {
      get; set;
    }
  }
}
