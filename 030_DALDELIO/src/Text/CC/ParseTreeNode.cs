using DALDELIO.Collections.Generic;

namespace DALDELIO.Text.CC {
  /// <summary>
  /// A parse tree node. Any inner node represents token rules, leaves the lexical tokens.
  /// </summary>
  public class ParseTreeNode : Tree<string> {
    /// <summary>
    /// Gets the rule of this nodes.
    /// </summary>
    public BaseRule Rule {
      get; internal set;
    } 

    /// <summary>
    /// Construct default node.
    /// </summary>
    public ParseTreeNode() {
    }

    /// <summary>
    /// Construct parse tree node.
    /// </summary>
    /// <param name="rule">The rule.</param>
    public ParseTreeNode(BaseRule rule) : this() {
      Rule = rule;
    }

    /// <summary>
    /// Construct parse tree node.
    /// </summary>
    /// <param name="rule">The rule.</param>
    /// <param name="value">The parsed text.</param>
    public ParseTreeNode(BaseRule rule, string value) : this(rule) {
      // Value is set only on leaves made by a shift; reduced nodes keep the default value.
      Value = value;
    }
  }
}
