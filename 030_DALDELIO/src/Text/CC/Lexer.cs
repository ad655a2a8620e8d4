/*
 * Tokenizes a string with an ordered LexDictionary and tracks line and column for error messages.
 * Callers either pull lexemes with ReadNext and PeekNext, which share a one-lexeme lookahead
 * buffer, or call ParseData. ParseData pushes every lexeme through the Lexeme event until the
 * input ends or a handler sets Done. The static factories build a grammar from a description with
 * LexParser and ask it for a lexer.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using DALDELIO.IO;


namespace DALDELIO.Text.CC
{
    public class Lexer
    {
        public static Exception SyntaxError(Lexer lexer, string format, params object[] args)
        {
            var msg = string.Format("[line {0}, column {1}]{2}", lexer.CurrentLine, lexer.CurrentColumn, string.Format(format, args));
            return new LexerException(lexer, msg);
        }

        /// <summary>
        /// Consumes one lexeme and requires its kind to match, and also its text unless text is
        /// null.
        /// </summary>
        public static void CheckNextToken(Lexer lexer, string token, string text)
        {
            Lexeme lxm = lexer.ReadNext();
            if (lxm == null) throw SyntaxError(lexer, "unexpected EOF");
            if ((lxm.Id == token) && ((text == null) || (lxm.Text == text))) return;
            throw SyntaxError(lexer, "unexpected token {0} text={1}", lxm.Id, lxm.Text);
        }

        public static Lexer CreateFromFile(string fname)
        {
            return LexParser.CreateGrammarFromFile(fname).CreateLexer();
        }
        public static Lexer CreateFromResource(object obj, string name)
        {
            return LexParser.CreateGrammarFromResource(obj, name).CreateLexer();
        }
        public static Lexer CreateFromResource(Type type, string name)
        {
            return LexParser.CreateGrammarFromResource(type, name).CreateLexer();
        }
        public static Lexer CreateFromResource(System.Reflection.Assembly asm, string name)
        {
            return LexParser.CreateGrammarFromResource(asm, name).CreateLexer();
        }

        #region Delegates and Events
        public event EventHandler<Lexeme> Lexeme;
        public event EventHandler<Lexeme> Error;
        #endregion

        #region Public Properties
        public LexRule[] LexRules {
            get { return Tokens.Rules; }
        }
        public string Input { get; private set; }
        public int InputPosition { get; private set; }
        public int CurrentLine { get; private set; }
        public int CurrentColumn { get; private set; }
        public bool Done { get; set; }
        /// <summary>
        /// A null input counts as exhausted, so ReadNext then returns null.
        /// </summary>
        public bool IsEOF {
            get { return ((Input == null) || (Input.Length <= InputPosition)); }
        }
        #endregion

        public Lexer(LexDictionary tokens)
            : this(tokens, null)
        {
        }
        public Lexer(LexDictionary tokens, string input)
        {
            Input = input;
            InputPosition = 0;
            Tokens = tokens;
        }
        #region Public Methods
        public void Parse(string fname)
        {
            ParseData(FileLib.ReadFile(fname));
        }
        public void Parse(StreamReader reader)
        {
            ParseData(reader.ReadToEnd());
        }
        //
        // ParseData
        public void ParseData(string input)
        {
            SetInput(input);
            Lexeme lxm; while ((lxm = ReadNext()) != null) { OnLexeme(lxm); if (Done) return; }
        }
        /// <summary>
        /// Resets the position, sets line and column to 1, and clears the lookahead buffer and
        /// Done. Call it before reading new input, or a buffered lexeme from the old input would be
        /// returned first.
        /// </summary>
        public void SetInput(string input)
        {
            Input = input;
            InputPosition = 0;
            CurrentColumn = 1;
            CurrentLine = 1;
            LookAhead = null;
            Done = false;
        }
        /// <summary>
        /// Repeated calls return the same buffered lexeme without advancing. Position and line
        /// counters move when the lexeme is first scanned, not when ReadNext later takes it.
        /// </summary>
        public Lexeme PeekNext()
        {
            if (LookAhead != null) return LookAhead;
            int pos = InputPosition;
            LookAhead = ReadNextHelper();
            return LookAhead;
        }
        public void SkipNext()
        {
            ReadNext();
        }
        public Lexeme ReadNext()
        {
            if (LookAhead != null) { var n = LookAhead; LookAhead = null; return n; }
            return ReadNextHelper();
        }
        #endregion
        #region Protected Methods

        protected void OnLexeme(Lexeme args) { if (Lexeme != null) Lexeme(this, args); }
        protected void OnError(Lexeme args) { if (Error != null) Error(this, args); }
        #endregion
        #region Private Methods
        /// <summary>
        /// Tries rules in dictionary order, skipping keyword rules, and takes the first that
        /// FindMatch reports; that match's length is consumed from the current position. A rule
        /// with OptIgnore (a name ending in '^') is consumed silently, and i = -1 restarts the scan
        /// at rule 0, so whitespace and comments are dropped. If no rule matches, the syntax error
        /// shows up to five characters of the remaining input.
        /// </summary>
        private Lexeme ReadNextHelper()
        {
            if (IsEOF) return null;
            for (int i = 0; i < Tokens.Count; i++)
            {
                LexRule rule = Tokens[i];
                if (rule.IsKeyword) continue;
                Match m = rule.FindMatch(Input, InputPosition);
                if (m == null) continue;
                UpdatePositionIndicators(m.Length);
                if (!rule.OptIgnore) return CreateLexeme(rule, m.Value);
                if (IsEOF) return null; i = -1;
            }
            throw SyntaxError(this, "cannot recognized token {0}...", GetHeadInput());
        }
        private Lexeme CreateLexeme(LexRule rule, string text)
        {
            Lexeme lxm = new Lexeme(rule, text);
            return lxm;
        }
        private void UpdatePositionIndicators(int mlength)
        {
            for (int i = 0; i < mlength; i++)
            {
                char c = Input[InputPosition];
                switch (c)
                {
                    case '\n': CurrentLine++; CurrentColumn = 1; break;
                    case '\r': CurrentColumn = 1; break;
                    default: CurrentColumn++; break;
                }
                InputPosition++;
            }
        }
        private string GetHeadInput()
        {
            // Called only while input remains, so n is between 1 and 5; e.g. 3 characters left
            // gives 3, and ten gives 5.
            int n = Math.Max(Math.Min(5, Input.Length - InputPosition), 1), k;
            var s = Input.Substring(InputPosition, n);
            for (k = n - 1; k >= 0; k--) if ((s[k] != '\r') && (s[k] != '\n')) break;
            return s;
        }
        #endregion
        private Lexeme LookAhead = null;
        private LexDictionary Tokens;
        #region Singleton
        #endregion
    }
}
