/*
 * Keeps rules in insertion order and finds them by name through a linear scan. Every looked-up
 * name is first passed through BaseRule.TrimBehaviours. Add is the way rules enter, and it returns
 * the existing rule when a name is already present, so names stay unique.
 */
using System;
using System.Collections.Generic;

namespace DALDELIO.Text.CC {
	/** <summary>RulesDictionary</summary> */
	public class RulesDictionary<T> where T : BaseRule {
		/** <summary>_Rules</summary> */
		private List<T> _Rules = new List<T>();
		/**
		<summary>Rules</summary>
		<returns>T.</returns>
		*/
		public T[] Rules {
			get {
				// Returns a copy, so changing the array does not change the stored rules.
				return _Rules.ToArray();
			}
		}
		/**
		<summary>Count</summary>
		<returns>int</returns>
		*/
		public int Count {
			get {
				return _Rules.Count;
			}
		}
		/**
		<summary>Names</summary>
		<returns>string[]</returns>
		*/
		public string[] Names {
			get {
				var temp = new List<string>();
				foreach (var rule in _Rules) {
					temp.Add(rule.Name);
				}
				return temp.ToArray();
			}
		}
		/**
		<summary>Indexed get.</summary>
		<param name="name"></param>
		<returns>T</returns>
		*/
		public T this[string name] {
			get {
				// Returns null rather than throwing when no rule matches.
				name = BaseRule.TrimBehaviours(name);
				lock (_Rules) {
					foreach (var re in _Rules) {
						if (re.Name == name) {
							return re;
						}
					}
					return null;
				}
			}
		}
		/**
		<summary>Indexed get.</summary>
		<param name="index"></param>
		<returns>T</returns>
		*/
		public T this[int index] {
			get {
				lock (_Rules) {
					// An index past the end throws IndexOutOfRangeException.
					if (index >= _Rules.Count) {
						throw new IndexOutOfRangeException();
					}
					return _Rules[index];
				}
			}
		}
		/**
		<summary>Add.</summary>
		<param name="name"></param>
		<returns>T</returns>
		*/
		public T Add(string name) {
			// Goes through the name indexer, so the name is trimmed before the duplicate check.
			// The new rule, however, is built by BaseRule.CreateRule from the name as given.
			T ret = this[name];
			if (ret == null) {
				ret = BaseRule.CreateRule<T>(name);
				_Rules.Add(ret);
			}
			return ret;
		}
		/**
		<summary>Has rule.</summary>
		<param name="name"></param>
		<returns>bool</returns>
		*/
		public bool HasRule(string name) {
			name = BaseRule.TrimBehaviours(name);
			foreach (var re in _Rules) {
				if (re.Name == name) {
					return true;
				}
			}
			return false;
		}
	}
}
