using System.Collections.Generic;

namespace DALDELIO.Text.CC {
  /// <summary>
  /// Event arguments for LL delegates.
  /// </summary>
  public class LLParserEventArgs : ParserEventArgs {
    /// <summary>
    /// Holds the current stack.
    /// </summary>
    public Stack<ParseTreeNode> Stack {
      get; set;
    }

    /// <summary>
    /// Holds the current production rule used for expansion
    /// </summary>
    public ProductionRule Production {
      get; set;
    }  
  
    /// <summary>
    /// Holds the current expanded (tree) node.
    /// </summary>
    public ParseTreeNode Node {
      get; set;
    }  

    /// <summary>
    /// Construct default event arguments.
    /// </summary>
    public LLParserEventArgs() {
      // Every property starts null; handlers must allow for ones an event does not fill.
      Stack = null;
      Node = null;
      Production = null;
    }
  }
}
