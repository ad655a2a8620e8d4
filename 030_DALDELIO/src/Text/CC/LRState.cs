using System.Collections.Generic;

namespace DALDELIO.Text.CC {
  /// <summary>
  /// This is a set of DALDELIO items (also referred to as state).
  /// </summary>
  public class LRState {
    /// <summary>
    /// Holds the kernel items.
    /// </summary>
    public readonly List<LRItem> Kernel = new List<LRItem>();

    /// <summary>
    /// Holds the closure items.
    /// </summary>
    public readonly List<LRItem> Closure = new List<LRItem>();

    /// <summary>
    /// Holds all GOTO transitions.
    /// </summary>
    public readonly Dictionary<BaseRule, LRState> Goto = new Dictionary<BaseRule, LRState>();

    /// <summary>
    /// Holds all SHIFT transitions.
    /// </summary>
    public readonly Dictionary<BaseRule, LRState> Shift = new Dictionary<BaseRule, LRState>();

    /// <summary>
    /// Holds the watch set for each SHIFT transition.
    /// </summary>
    public readonly Dictionary<BaseRule, List<BaseRule>> ShiftLA = new Dictionary<BaseRule, List<BaseRule>>();

    /// <summary>
    /// Holds all REDUCE transition.
    /// </summary>
    public readonly List<ProductionRule> Reduce = new List<ProductionRule>();

    /// <summary>
    /// Holds the watch set for each REDUCE transition.
    /// </summary>
    public readonly List<List<BaseRule>> ReduceLA = new List<List<BaseRule>>();

    /// <summary>
    /// The id of this state.
    /// </summary>
    public int Id;

    /// <summary>
    /// Enumerates all (kernel and closure) items of this state.
    /// </summary>
    public IEnumerable<LRItem> Items {
      get {
        foreach (var rule in Kernel) {
          yield return rule;
        }
        foreach (var rule in Closure) {
          yield return rule;
        }
      }
    }

    /// <summary>
    /// Items are grouped by the symbol after the dot; complete items belong to no partition.
    /// </summary>
    public List<List<LRItem>> Partitions {
      get {
        var split = new Dictionary<BaseRule, List<LRItem>>();
        foreach (var item in Items) {
          var first = item.FirstRule;
          if (first != null) {
            List<LRItem> partition;
            if (!split.TryGetValue(first, out partition)) {
              partition = new List<LRItem>();
              split[first] = partition;
            }
            partition.Add(item);
          }
        }
        var result = new List<List<LRItem>>();
        foreach (var partition in split.Values) {
          if (partition.Count > 0) {
            result.Add(partition);
          }
        }
        return result;
      }
    }

    /// <summary>
    /// Determines whether there is a reduce/reduce conflict with this state.
    /// </summary>
    public bool HasReduceReduceConflict {
      get {
        return Reduce.Count > 1;
      }
    }

    /// <summary>
    /// Determines whether there is a shift/reduce conflict with this state.
    /// </summary>
    public bool HasShiftReduceConflict {
      get {
        // A shift/reduce conflict is assumed when a shifting item's previous symbol equals the
        // last symbol of a reduced production; look-ahead is not consulted.
        if (Reduce.Count == 0) return false;
        foreach (var item in Items) {
          if (item.FirstRule != null) {
            var prev = item.PreviousRule;
            if (prev != null) {
              foreach (var state in Reduce) {
                var rules = state.RHS;
                if ((rules.Count > 0) && (rules[rules.Count - 1] == prev)) {
                  return true;
                }
              }
            }
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Determines whether there is no conflict with this state.
    /// </summary>
    public bool IsLR0 {
      get {
        return   
          !HasReduceReduceConflict && 
          !HasShiftReduceConflict;
      }
    }

    /// <summary>
    /// Determines whether this state is an accept state, i.e. whether there is an item of goal rule id 0 with the dot at its end.
    /// </summary>
    public bool IsAccept {
      get {
        foreach (var item in Items) {
          // An accept state holds an item of rule id 0 with the dot at the end, i.e. the goal rule
          // is complete.
          if ((item.Production.RuleId == 0) && (item.FirstRule == null)) {
            return true;
          }
        }
        return false;
      }
    }

    public LRState(int id, List<LRItem> kernel) {
      Id = id;
      Kernel.AddRange(kernel);
    }

    /// <summary>
    /// Add an item to the closure list.
    /// </summary>
    /// <param name="drule">The item.</param>
    public void AddClosure(LRItem drule) {
      Closure.Add(drule);
    }

    /// <summary>
    /// Determines whether this state contains a certain item with the given information.
    /// </summary>
    /// <param name="production">The production rule to be searched.</param>
    /// <param name="dot">The item index to be searched.</param>
    /// <returns>On success true is returned.</returns>
    public bool Contains(ProductionRule production, int dot) {
      foreach (var item in Items) {
        if ((item.Production == production) && (item.Dot == dot)) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Determines whether all action conflicts for this state are eliminable using one token look-ahead.
    /// </summary>
    /// <returns>True is returned only when there is no action conflit or it is eliminable using one token look-ahead.</returns>
    public bool IsSLR1(LLParseTables ptables) {
      // A state with a possible conflict passes when the shifted symbol is not in the follow set
      // of the reduced rule.
      if (IsLR0) {
        return true;
      }
      foreach (var item in Items) {
        if (item.FirstRule != null) {
          var prev = item.PreviousRule;
          if (prev != null) {
            foreach (var state in Reduce) {
              var rhs = state.RHS;
              if ((rhs.Count > 0) && (rhs[rhs.Count - 1] == prev)) {
                var follow = ptables.Grammar[state.Name];
                if ((follow != null) && ptables.FollowSet[follow].Contains(item.FirstRule)) {
                  return false;
                }
              }
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Determines whether all action conflicts for this state are eliminable using one token look-ahead.
    /// </summary>
    /// <returns>True is returned only when there is no action conflit or it is eliminable using one token look-ahead.</returns>
    public bool IsLR1(LRParseTables ptables) {
      // This check answers false in any mode other than DALDELIO(1), including LALR(1).
      if (ptables.Mode != ParseModes.LR1) {
        return false;
      }
      foreach (var item in Items) {
        if (item.FirstRule != null) {
          var prev = item.PreviousRule;
          if (prev != null) {
            foreach (var state in Reduce) {
              var rhs = state.RHS;
              if ((rhs.Count > 0) && (rhs[rhs.Count - 1] == prev)) {
                var follow = ptables.Grammar[state.Name];
                if ((follow != null) && ptables.FollowSet[follow].Contains(item.FirstRule)) {
                  return false;
                }
              }
            }
          }
        }
      }
      return true;
    }
  }
}
