using System.Collections.Generic;

namespace DALDELIO.Text.CC {
  /// <summary>
  /// This class creates DALDELIO parse tables.
  /// </summary>
  public class LRParseTables : LLParseTables {
    /// <summary>
    /// This function creates DALDELIO parse tables for the given grammar.
    /// </summary>
    /// <param name="grammar">The grammar.</param>
    /// <returns>On success parse tables are returned.</returns>
    public static LRParseTables CreateLRTables(Grammar grammar, ParseModes mode) {
      return new LRParseTables(grammar, mode);
    }

    /// <summary>
    /// The list of DALDELIO states.
    /// </summary>
    public readonly List<LRState> States = new List<LRState>();

    /// <summary>
    /// This function determines whether the grammar is LR0 "compiled".
    /// </summary>
    /// <returns>On success true is returned.</returns>
    public bool IsLR0() {
      foreach (var state in States) {
        if (!state.IsLR0) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// This function determines whether the grammar is SLR1 "compiled".
    /// </summary>
    /// <returns>On success true is returned.</returns>
    public bool IsSLR1() {
      foreach (var state in States) {
        if (!state.IsSLR1(this)) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// This function determines whether the grammar is LR1 "compiled".
    /// </summary>
    /// <returns>On success true is returned.</returns>
    public bool IsLR1() {
      switch (Mode) {
        case ParseModes.LR1:
        case ParseModes.LALR1:
          // Tables built in DALDELIO(1) or LALR(1) mode carry per-item look-ahead, and this answer
          // is given by the same state check as SLR(1).
          return IsSLR1();
      }
      return false;
    }

    /// <summary>
    /// This function determines whether the grammar is LALR1 "compiled".
    /// </summary>
    /// <returns>On success true is returned.</returns>
    public bool IsLALR1() {
      switch (Mode) {
        case ParseModes.LALR1:
          return IsSLR1();
      }
      return false;
    }

    /// <summary>
    /// Construct parse tables.
    /// </summary>
    /// <param name="grammar">The grammar.</param>
    protected LRParseTables(Grammar grammar, ParseModes mode) : base(grammar, mode) {
    }

    /// <summary>
    /// Construct first/follow sets and the DALDELIO states.
    /// </summary>
    protected override void BuildTables() {
      base.BuildTables();
      CreateLRStates();
    }

    private void CreateLRStates() {
      // State 0 must be created first because the parser always starts from States[0].
      LRState seed = AddSeedItems();
      AddTransitions(seed);
    }

    private LRState AddSeedItems() {
      var kernel = new List<LRItem>();
      foreach (var production in Grammar.Goal.Productions) {
        kernel.Add(CreateSeedItem(production));
      }
      return CreateState(kernel);
    }

    private void AddTransitions(LRState state) {
      var closures = new List<LRState>();
      // Partitions is recomputed on every read, so it is captured once here.
      var partitions = state.Partitions;
      var partitions0 = new List<List<LRItem>>();
      var partitions1 = new List<List<LRItem>>();
      foreach (var partition in partitions) {
        if (partition.Count > 0) {
          var rule = partition[0].FirstRule;
          if ((rule == null) || !rule.IsTerminal) {
            partitions1.Add(partition);
          }
          else {
            partitions0.Add(partition);
          }
        }
      }
      // Terminal partitions are moved ahead of nonterminal ones, so shift targets get lower state
      // ids than goto targets within this state.
      partitions = partitions0;
      partitions.AddRange(partitions1);
      foreach (var partition in partitions) {
        var kernel = new List<LRItem>();
        foreach (var item in partition) {
          // Advancing the dot by one gives the kernel of the successor state; the look-ahead list
          // is shared with the source item, not copied.
          kernel.Add(new LRItem(item.Production, item.Dot + 1, item.LookAhead));
        }
        LRState newstate = FindState(kernel);
        if (newstate == null) {
          newstate = CreateState(kernel);
          closures.Add(newstate);
        }
        else if (Mode == ParseModes.LALR1) {
          bool modified = false;
          foreach (var oldItem in newstate.Kernel) {
            foreach (var newItem in kernel) {
              if ((oldItem.Dot == newItem.Dot) && (oldItem.Production == newItem.Production)) {
                modified |= Merge(oldItem.LookAhead, newItem.LookAhead);
              }
            }
          }
          if (modified) {
            closures.Add(newstate);
          }
        }
        // The symbol just passed by the dot labels the edge; terminals become shifts and
        // nonterminals gotos.
        var rule = newstate.Kernel[0].PreviousRule;
        if (rule != null) {
          if (rule.IsTerminal) {
            state.Shift[rule] = newstate;
            state.ShiftLA[rule] = newstate.Kernel[0].LookAhead;
          }
          else {
            state.Goto[rule] = newstate;
          }
        }
      }
      // Recursion for all new states.
      foreach (var newstate in closures) {
        AddTransitions(newstate);
      }
      // Add all reduce actions.
      foreach (var item in state.Items) {
        if ((item.FirstRule == null) && !state.Reduce.Contains(item.Production)) {
          state.Reduce.Add(item.Production);
          state.ReduceLA.Add(item.LookAhead);
        }
      }
    }

    private bool closureWidened;

    private void AddClosure(LRState state) {
      // Closure is repeated until a pass adds nothing, since new items can start further
      // nonterminals.
      while (true) {
        closureWidened = false;
        var closure = new List<LRItem>();
        foreach (var item in state.Items) {
          var rule = item.FirstRule;
          if ((rule != null) && !rule.IsTerminal && Grammar.HasRule(rule.Name)) {
            foreach (var production in Grammar[rule.Name].Productions) {
              AddClosureItems(state, item, closure, production);
            }
          }
        }
        if ((closure.Count == 0) && !closureWidened) {
          break;
        }
        foreach (var item in closure) {
          state.AddClosure(item);
        }
      }
    }

    private LRState CreateState(List<LRItem> kernel) {
      // The id is the index in States, which keeps States[id] valid for every state.
      var result = new LRState(States.Count, kernel);
      States.Add(result);
      AddClosure(result);
      return result;
    }

    private LRState FindState(List<LRItem> kernel) {
      foreach (var state in States) {
        // In DALDELIO(1) mode kernels must match in look-ahead too, so states are split by
        // look-ahead; in LALR(1) they match by core and look-ahead is merged.
        if (SameKernels(kernel, state.Kernel)) {
          if (Mode == ParseModes.LALR1) {
            foreach (var item1 in state.Kernel) {
              foreach (var item2 in kernel) {
                if ((item1.Dot == item2.Dot) && (item1.Production == item2.Production)) {
                  Merge(item1.LookAhead, item2.LookAhead);
                }
              }
            }
          }
          return state;
        }
      }
      return null;
    }

    private bool SameKernels(List<LRItem> kernel1, List<LRItem> kernel2) {
      if (kernel1.Count != kernel2.Count) {
        return false;
      }
      foreach (var item1 in kernel1) {
        bool found = false;
        foreach (var item2 in kernel2) {
          if ((item1.Dot == item2.Dot) && (item1.Production == item2.Production)) {
            // Kernels are compared as sets: order does not matter, only equal counts and a match
            // for every item.
            if ((Mode == ParseModes.LALR1) || SameLookAhead(item1.LookAhead, item2.LookAhead)) {
              found = true;
              break;
            }
          }
        }
        if (!found) {
          return false;
        }
      }
      return true;
    }

    private bool SameLookAhead(List<BaseRule> list1, List<BaseRule> list2) {
      if (list1.Count != list2.Count) {
        return false;
      }
      foreach (var rule in list1) {
        if (!list2.Contains(rule)) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Create a seed item for a production of the goal rule.
    /// </summary>
    /// <param name="production">The goal production.</param>
    private LRItem CreateSeedItem(ProductionRule production) {
      if ((Mode == ParseModes.LR1) || (Mode == ParseModes.LALR1)) {
        // DALDELIO(1) and LALR(1) seed items look ahead at end of input; other modes carry no
        // look-ahead.
        return new LRItem(production, 0, LexRule.EOI);
      }
      else {
        return new LRItem(production, 0);
      }
    }

    /// <summary>
    /// Add closure items to a <see cref="LRState"/>.
    /// </summary>
    /// <param name="state">The state where the closure items are added.</param>
    /// <param name="item">The item.</param>
    /// <param name="to">The list of closures to be added.</param>
    /// <param name="production">The next LHS.</param>
    private void AddClosureItems(LRState state, LRItem item, List<LRItem> to, ProductionRule production) {
      if ((Mode != ParseModes.LR1) && (Mode != ParseModes.LALR1)) {
        // Without look-ahead an item is added once per production with the dot at 0.
        if (!state.Contains(production, 0) && !InList(to, production, 0)) {
          to.Add(new LRItem(production, 0));
        }
      }
      else {
        // An existing item for the production is widened in place and not added again; a fresh one
        // is added only if its look-ahead actually grew.
        var merge = true;
        LRItem result = null;
        foreach (var drule in state.Items) {
          if ((drule.Production == production) && (drule.Dot == 0)) {
            result = drule;
            merge = false;
            break;
          }
        }
        if (result == null) {
          foreach (var drule in to) {
            if ((drule.Production == production) && (drule.Dot == 0)) {
              result = drule;
              merge = false;
              break;
            }
          }
        }
        if (result == null) {
          result = new LRItem(production, 0);
        }
        if (Merge(result.LookAhead, GetNextFirst(item))) {
          if (merge) {
            to.Add(result);
          }
          else {
            closureWidened = true;
          }
        }
      }
    }

    /// <summary>
    /// This function goes through the items following the dot and determines their first sets.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>On success a list of rule names is returned.</returns>
    private List<BaseRule> GetNextFirst(LRItem item) {
      var result = new List<BaseRule>();
      var rule = item.Production;
      var rules = rule.RHS;
      var seenNullable = true;
      // The symbol at Dot is the one being expanded, so the look-ahead is taken from the symbols
      // after it.
      for (int i = item.Dot + 1; i < rules.Count; i++) {
        var brule = rules[i];
        if (brule.IsTerminal) {
          Merge(result, brule);
          seenNullable = false;
          break;
        }
        else {
          var prules = Grammar[brule.Name];
          if (prules != null) {
            if (FirstSet.ContainsKey(prules)) {
              Merge(result, FirstSet[prules]);
            }
            if (!brule.IsNullable) {
              seenNullable = false;
              break;
            }
          }
        }
      }
      // If every following symbol can be empty, or there are none, the item's own look-ahead is
      // passed on.
      if (seenNullable) {
        Merge(result, item.LookAhead);
      }
      return result;
    }

    private bool InList(List<LRItem> list, ProductionRule production, int dot) {
      foreach (var drule in list) {
        if ((drule.Production == production) && (drule.Dot == dot)) {
          return true;
        }
      }
      return false;
    }
  }
}
