/*
 * Abstract base for parsers that turn a string into a ParseTree over a Grammar. It holds the
 * ParseCompleted event and helpers that build syntax errors with the lexer's current line and
 * column, which derived parsers then throw.
 */
using System;
using System.Collections.Generic;

namespace DALDELIO.Text.CC {
	public abstract class Parser {

		public abstract Grammar Grammar { get; }

		public abstract ParseTree ParseString(string s);

		#region EVENT HANDLER

		private EventHandler<ParserEventArgs> fParseCompleted;
		/// <summary>
		/// Subscription uses a compare-and-swap retry loop, so concurrent adds and removes are not
		/// lost.
		/// </summary>
		public event EventHandler<ParserEventArgs> ParseCompleted {
			add {
				for(EventHandler<ParserEventArgs> h = fParseCompleted; ; ) {
					var h0 = h;
					var h1 = (EventHandler<ParserEventArgs>)
						Delegate.Combine(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fParseCompleted, h1, h0);
					if(h == h0) break;
				}
			}
			remove {
				for(EventHandler<ParserEventArgs> h = fParseCompleted; ; ) {
					var h0 = h;
					var h1 = (EventHandler<ParserEventArgs>)
						Delegate.Remove(h0, value);
					h = System.Threading.Interlocked.CompareExchange
						(ref fParseCompleted, h1, h0);
					if(h == h0) break;
				}
			}
		}

		#endregion

		#region INTERNAL METHODS

		/// <summary>
		/// Position comes from the lexer's current state, not from the lexeme, and the message
		/// shows the lexeme's text.
		/// </summary>
		protected ParseException SyntaxError(Lexer lexer, Lexeme lexeme) {
			return new ParseException(lexer, "[line {0}, column {1}]invalid token {2}",
				lexer.CurrentLine, lexer.CurrentColumn, lexeme.Text);
		}

		/// <summary>
		/// Reports an invalid character while input remains at the lexer's position, and otherwise
		/// an unexpected end of input.
		/// </summary>
		protected ParseException SyntaxErrorEOI(Lexer lexer) {
			if(lexer.InputPosition < lexer.Input.Length) {
				return new ParseException(lexer, "[line {0}, column {1}]invalid character",
					lexer.CurrentLine, lexer.CurrentColumn);
			} else {
				return new ParseException(lexer,  "unexpected end of input encountered");
			}
		}

		/// <summary>
		/// Derived parsers call this after a successful parse; the args are built even when nobody
		/// is subscribed.
		/// </summary>
		protected void OnParseCompleted(ParseTree ptree) {
			var e = new ParserEventArgs();
			if(fParseCompleted != null) fParseCompleted(this, e);
		}

		#endregion
	}
}
