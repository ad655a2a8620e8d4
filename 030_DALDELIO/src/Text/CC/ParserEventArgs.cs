/*
 * Event payload carrying the lexer, the current lexeme and the parse tree for a parser event; all
 * three are settable and start null.
 */
using DALDELIO.Text.CC;

namespace DALDELIO.Text.CC {
	/** <summary>ParserEventArgs</summary> */
	public class ParserEventArgs : System.EventArgs {
		/**
		<summary>Lexer</summary>
		<returns>Lexer</returns>
		*/
		public Lexer Lexer {
			get;
			set;
		}
		/**
		<summary>Lexeme</summary>
		<returns>Lexeme</returns>
		*/
		public Lexeme Lexeme {
			get;
			set;
		}
		/**
		<summary>ParseTree</summary>
		<returns>ParseTree</returns>
		*/
		public ParseTree ParseTree {
			get;
			set;
		}
	}
}
