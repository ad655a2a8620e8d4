using System.Collections.Generic;

namespace DALDELIO.Text.CC {
  /// <summary>
  /// This class is the parse result.
  /// </summary>
  public class ParseTree {
    /// <summary>
    /// A reference to the parse tables used.
    /// </summary>
    public LLParseTables ParseTables {
      get; private set;
    }

    /// <summary>
    /// The root node.
    /// </summary>
    public ParseTreeNode Root {
      get; set;
    }

    /// <summary>
    /// Construct new parse result.
    /// </summary>
    public ParseTree() : this(null) {
    }

    /// <summary>
    /// Construct new parse result.
    /// </summary>
    public ParseTree(LLParseTables ptables) {
      ParseTables = ptables;
    }

    /// <summary>
    /// Simplify a tree and recompose lists.
    /// </summary>
    public void ToAST() {
      Root = TransformToASTNode(Root);
    }

    /// <summary>
    /// Simplify the parse tree and recompose lists.
    /// </summary>
    /// <param name="node">The parse tree node to check.</param>
    /// <returns>On success the new node is returned.</returns>
    private ParseTreeNode TransformToASTNode(ParseTreeNode node) {
      if (node.IsLeaf) {
        return node;
      }
      var nchildren = new List<ParseTreeNode>();
      foreach (var child in node.Children) {
        var tchild = TransformToASTNode(child);
        FlattenList(nchildren, node, tchild);
      }
      // An inner node left with one child is replaced by that child, which collapses chains of
      // single-child rules.
      if (nchildren.Count == 1) {
        return nchildren[0];
      }
      // The node is reused, so the original tree is changed in place.
      node.RemoveAllChildren();
      foreach (var child in nchildren) {
        node.AddChild(child);
      }
      return node;
    }

    /// <summary>
    /// Flatten list nodes.
    /// </summary>
    /// <param name="children">Destination list.</param>
    /// <param name="parent">The parent of the original child.</param>
    /// <param name="child">The original child.</param>
    private void FlattenList(List<ParseTreeNode> children, ParseTreeNode parent, ParseTreeNode child) {
      // A child made by the same rule as its parent is spliced in, turning left or right recursive
      // lists into one flat node.
      if (child.Rule != parent.Rule) {
        children.Add(child);
        return;
      }
      foreach (var grandChild in child.Children) {
        FlattenList(children, parent, grandChild);
      }
    }
  }
}
