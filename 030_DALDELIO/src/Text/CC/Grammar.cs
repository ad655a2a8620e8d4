/*
 * Holds a grammar as a collection of ProductionRules plus a token dictionary. The factory methods
 * hand the parsing of text, files or embedded resources to LexParser. The instance then answers
 * questions about its shape and gives its tokens to new lexers. The linearity checks ask each rule
 * set in turn, passing the shared Tokens, and stop at the first failure. NumberTransitions gives
 * each production an id by its position across the whole grammar.
 */
using System;
using System.Collections.Generic;

namespace DALDELIO.Text.CC {
	/** <summary>Grammar</summary> */
	public class Grammar : RulesDictionary<ProductionRules> {
		/**
		<summary>CreateFromString</summary>
		<param name="str"></param>
		<returns>Grammar</returns>
		*/
		public static Grammar CreateFromString(string str) {
			return LexParser.CreateGrammarFromString(str);
		}
		/**
		<summary>CreateFromFile</summary>
		<param name="fname"></param>
		<returns>Grammar</returns>
		*/
		public static Grammar CreateFromFile(string fname) {
			return LexParser.CreateGrammarFromFile(fname);
		}
		/**
		<summary>CreateFromResource</summary>
		<param name="obj"></param>
		<param name="name"></param>
		<returns>Grammar</returns>
		*/
		public static Grammar CreateFromResource(object obj, string name) {
			return LexParser.CreateGrammarFromResource(obj, name);
		}
		/**
		<summary>CreateFromResource</summary>
		<param name="type"></param>
		<param name="name"></param>
		<returns>Grammar</returns>
		*/
		public static Grammar CreateFromResource(Type type, string name) {
			return LexParser.CreateGrammarFromResource(type, name);
		}
		/**
		<summary>CreateFromResource</summary>
		<param name="asm"></param>
		<param name="name"></param>
		<returns>Grammar</returns>
		*/
		public static Grammar CreateFromResource(System.Reflection.Assembly asm, string name) {
			return LexParser.CreateGrammarFromResource(asm, name);
		}

		/**
		<summary>Tokens</summary>
		<returns>LexDictionary</returns>
		*/
		public LexDictionary Tokens {
			// Created empty by the constructor and shared by reference with every Lexer that
			// CreateLexer makes.
			get;
			private set;
		}
		/**
		<summary>Productions</summary>
		<returns>ProductionRule[]</returns>
		*/
		public ProductionRule[] Productions {
			get {
				// Builds a fresh flattened array on each read, in rule order and then in each
				// rule's own production order.
				var list = new List<ProductionRule>();
				foreach (ProductionRules p in Rules) {
					list.AddRange(p.Productions);
				}
				return list.ToArray();
			}
		}
		/**
		<summary>Goal rule</summary>
		<returns>ProductionRules</returns>
		*/
		public ProductionRules Goal {
			get;
			set;
		}
		/**
		<summary>IsLinear.</summary>
		<returns>bool</returns>
		*/
		public bool IsLinear {
			get {
				// A grammar with no rules counts as linear, right-linear and left-linear, and
				// therefore also as regular.
				foreach (var rules in Rules) {
					if (!rules.IsLinear(Tokens)) {
						return false;
					}
				}
				return true;
			}
		}
		/**
		<summary>IsNonLinear.</summary>
		<returns>bool</returns>
		*/
		public bool IsNonLinear {
			get {
				return !IsLinear;
			}
		}
		/**
		<summary>IsRightLinear.</summary>
		<returns>bool</returns>
		*/
		public bool IsRightLinear {
			get {
				foreach (var rules in Rules) {
					if (!rules.IsRightLinear(Tokens)) {
						return false;
					}
				}
				return true;
			}
		}
		/**
		<summary>IsLeftLinear.</summary>
		<returns>bool</returns>
		*/
		public bool IsLeftLinear {
			get {
				foreach (var rules in Rules) {
					if (!rules.IsLeftLinear(Tokens)) {
						return false;
					}
				}
				return true;
			}
		}
		/**
		<summary>IsRegular.</summary>
		<returns>bool</returns>
		*/
		public bool IsRegular {
			get {
				// Left-linearity is checked first; the right-linear scan runs only when that check
				// fails.
				return IsLeftLinear || IsRightLinear;
			}
		}
		/**
		<summary>Default constructor.</summary>
		*/
		public Grammar() {
			Tokens = new LexDictionary();
		}
		/**
		<summary>CreateLexer.</summary>
		<returns>Lexer</returns>
		*/
		public Lexer CreateLexer() {
			return new Lexer(Tokens);
		}
		/**
		<summary>Number Transitions.</summary>
		*/
		public void NumberTransitions() {
			// Ids run from zero without gaps. For example, rule A with two productions and rule B
			// with one give 0 and 1 to A and 2 to B. Calling again after the rules change
			// renumbers everything.
			int id = 0;
			foreach (ProductionRules rules in Rules) {
				foreach (ProductionRule rule in rules.Productions) {
					rule.RuleId = id;
					id++;
				}
			}
		}
	}
}
