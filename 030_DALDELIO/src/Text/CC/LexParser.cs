/*
 * Parses a grammar description into a Grammar. It builds a small built-in token set, tokenizes the
 * description with a Lexer and dispatches on %% section headers. OPTIONS sets case sensitivity;
 * COMMENTS, TOKENS and KEYWORDS add LexRules to Grammar.Tokens; RULES builds ProductionRules with
 * alternatives and rewrite markers. Regexes are compiled as each section is read, so an OPTIONS
 * section only affects patterns that come after it. The first rule in RULES becomes the goal.
 */
using System;
using System.Text.RegularExpressions;
using DALDELIO.IO;
using System.IO;

namespace DALDELIO.Text.CC
{
    internal class LexParser
    {
        #region Public Methods
        /// <summary>
        /// Each factory uses a fresh parser because Grammar and IsCaseSensitive are per-instance
        /// state that parsing changes.
        /// </summary>
        public static Grammar CreateGrammarFromString(string str)
        {
            LexParser parser = new LexParser();
            return parser.ParseString(str);
        }
        public static Grammar CreateGrammarFromFile(string fname)
        {
            LexParser parser = new LexParser();
            return parser.Parse(fname);
        }
        public static Grammar CreateGrammarFromResource(object obj, string name)
        {
            LexParser parser = new LexParser();
            return parser.Parse(Shared.GetStream(obj, name));
        }
        public static Grammar CreateGrammarFromResource(Type type, string name)
        {
            LexParser parser = new LexParser();
            return parser.Parse(Shared.GetStream(type, name));
        }
        public static Grammar CreateGrammarFromResource(System.Reflection.Assembly asm, string name)
        {
            LexParser parser = new LexParser();
            return parser.Parse(Shared.GetStream(asm, name));
        }
        #endregion

        #region Public Methods
        public static string NormalizedName (string name)
        {
            return name;
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// The grammar being built; every section parser adds to it and Parse(Lexer) returns it.
        /// </summary>
        private Grammar Grammar = new Grammar();
        /// <summary>
        /// Read by AddTokenRegex each time a regex is created, so only patterns compiled after
        /// casesensitive : false has been parsed are case-insensitive.
        /// </summary>
        private bool IsCaseSensitive = true;
        #endregion

        #region Singleton
        public LexParser()
        {
        }
        #endregion
        public Grammar ParseString(string str)
        {
            // The description itself is tokenized with the built-in kinds, not with the grammar
            // being built.
            LexDictionary dict = new LexDictionary();
            AddBuiltInTokens(dict);
            var lexer = new Lexer(dict, str);
            return Parse(lexer);
        }

        public Grammar Parse(string fname)
        {
            using (var reader = FileLib.OpenTextFileForRead(fname))
                return Parse(reader);
        }
        public Grammar Parse(StreamReader reader)
        {
            return ParseString(reader.ReadToEnd());
        }

        /// <summary>
        /// At top level only section headers are accepted. Each section parser stops at the next
        /// header, or at end of input, without consuming it, so this loop reads that header next.
        /// Sections may come in any order and may repeat.
        /// </summary>
        private Grammar Parse(Lexer lexer)
        {
            Lexeme lxm;
            while ((lxm = lexer.ReadNext()) != null)
            {
                switch (lxm.Id)
                {
                    case "SECTIONS":
                        switch (lxm.Text)
                        {
                            case "%%INFO": ParseInfoSection(lexer); break;
                            case "%%OPTIONS": ParseOptionsSection(lexer); break;
                            case "%%COMMENTS": ParseCommentsSection(lexer); break;
                            case "%%TOKENS": ParseTokensSection(lexer); break;
                            case "%%KEYWORDS": ParseKeywordsSection(lexer); break;
                            case "%%RULES": ParseRulesSection(lexer); break;
                            default: throw Lexer.SyntaxError(lexer, "unsupported section {0}", lxm.Text);
                        }
                        break;
                    default: throw Lexer.SyntaxError(lexer, "unexpected token {0}, text={1}", lxm.Id, lxm.Text);
                }
            }
            return Grammar;
        }

        /// <summary>
        /// INFO content is read and discarded up to the next header.
        /// </summary>
        private void ParseInfoSection(Lexer lexer)
        {
            while (true)
            {
                var lxm = lexer.PeekNext(); if (lxm == null) return;
                if (lxm.Id == "SECTIONS") return;
                lexer.ReadNext();
            }
        }
        /// <summary>
        /// Options take the form name : value ; e.g. casesensitive : false ; The first identifier
        /// becomes the pending option and ':' is accepted only while one is pending. The next
        /// identifier is its value, and ';' clears the pending option.
        /// </summary>
        private void ParseOptionsSection(Lexer lexer)
        {
            String lopt = null;
            while (true)
            {
                var lxm = lexer.PeekNext(); if (lxm == null) return;
                if (lxm.Id == "SECTIONS") return;
                switch (lxm.Id)
                {
                    case "KEYWORDS":
                        // A separator with no pending option name is an error.
                        if (lopt == null) throw Lexer.SyntaxError(lexer, "unexpected start of pattern separator '{0}'", lxm.Text);
                        if (lxm.Text == ";") { lopt = null; break; }
                        if ((lxm.Text == ":") && (lopt != null)) break;
                        throw Lexer.SyntaxError(lexer, "unexpected pattern separator '{0}'", lxm.Text);
                    case "RULE_ID":
                    case "TOKEN_ID":
                        if (lopt == null) { lopt = lxm.Text; break; }
                        switch (lopt.ToLowerInvariant())
                        {
                            // Any value other than true, compared case-insensitively, turns case
                            // sensitivity off.
                            case "casesensitive": IsCaseSensitive = lxm.Text.ToLowerInvariant() == "true"; break;
                            default: throw Lexer.SyntaxError(lexer, "unknown option '{0}'", lopt);
                        }
                        break;
                    default: throw Lexer.SyntaxError(lexer, "unexpected token {0}: '{1}'!", lxm.Id, lxm.Text);
                }
                lexer.ReadNext();
            }
        }

        /// <summary>
        /// Each definition is Name pattern ... ; The first TOKEN_ID names a token
        /// "LEX.COMMENT.&lt;Name&gt;". Each later pattern gets "[^\r\n]*" appended, so it matches
        /// the marker and the rest of its line.
        /// </summary>
        private void ParseCommentsSection(Lexer lexer)
        {
            LexRule rule = null;
            while (true)
            {
                var lxm = lexer.PeekNext(); if (lxm == null) return;
                if (lxm.Id == "SECTIONS") return;
                switch (lxm.Id)
                {
                    case "KEYWORDS":
                        if (rule == null) throw Lexer.SyntaxError(lexer, "unexpected start of pattern separator '{0}'", lxm.Text);
                        if (lxm.Text == ";") { rule = null; break; }
                        // Separators other than ';', such as ':', are tolerated inside an open
                        // definition.
                        break;
                    case "TOKEN_ID":
                        // An identifier inside a definition is escaped and taken literally, e.g.
                        // Rem matches Rem followed by everything up to the line end.
                        if (rule != null) { AddTokenRegex(rule, LexRule.Escape(lxm.Text) + "[^\\r\\n]*"); break; }
                        { var name = "LEX.COMMENT." + lxm.Text;
                            // A second definition with the same name is rejected rather than
                            // merged.
                            if (Grammar.Tokens.HasRule(name)) throw Lexer.SyntaxError(lexer, "redefinition of comment token {0} [full name: {1}!", lxm.Text, name);
                            rule = Grammar.Tokens.Add(name); break; }
                    case "STRING":
                        // Substring drops the surrounding double quotes from the STRING lexeme.
                        if (rule != null) { AddTokenRegex(rule, lxm.Text.Substring(1, lxm.Text.Length - 2) + "[^\\r\\n]*"); break; }
                        throw Lexer.SyntaxError(lexer, "unexpected string {0}!", lxm.Text);
                    case "REGEX":
                        if (rule != null) { AddTokenRegex(rule, lxm.Text + "[^\\r\\n]*"); break; }
                        throw Lexer.SyntaxError(lexer, "unexpected regular expression {0}!", lxm.Text);
                    default: throw Lexer.SyntaxError(lexer, "unexpected token {0}: '{1}'!", lxm.Id, lxm.Text);
                }
                lexer.ReadNext();
            }
        }
        /// <summary>
        /// Definitions take the form Name : item ... ; where items are literal identifiers, quoted
        /// strings, regexes or references to tokens defined earlier. Unlike the other sections,
        /// reaching end of input or a header inside an open definition is an error.
        /// </summary>
        private void ParseTokensSection(Lexer lexer)
        {
            LexRule rsym = null;
            while (true)
            {
                var lxm = lexer.PeekNext(); if (lxm == null) { if (rsym != null) throw Lexer.SyntaxError(lexer, "unexpected EOF!"); return; }
                switch (lxm.Id)
                {
                    case "SECTIONS":
                        if (rsym != null) throw Lexer.SyntaxError(lexer, "unexpected start of section token {0}", lxm.Text);
                        return;
                    case "KEYWORDS":
                        if (rsym == null) throw Lexer.SyntaxError(lexer, "unexpected start of pattern separator '{0}'", lxm.Text);
                        if (lxm.Text == ";") { rsym = null; break; }
                        break;
                    case "TOKEN_ID":
                        // An uppercase identifier that already names a token becomes a reference
                        // to it; otherwise its text is matched literally. So a token must be
                        // defined before another one can refer to it.
                        if (rsym != null) { if (Grammar.Tokens.HasRule(lxm.Text)) AddTokenReference(rsym, lxm.Text); else AddTokenStr(rsym, lxm.Text); break; }
                        if (Grammar.Tokens.HasRule(lxm.Text)) throw Lexer.SyntaxError(lexer, "redefinition of token {0}!", lxm.Text);
                        rsym = Grammar.Tokens.Add(lxm.Text); break;
                    case "RULE_ID":
                        // Lowercase identifiers inside a token definition are literal text.
                        if (rsym != null) { AddTokenStr(rsym, lxm.Text); break; }
                        throw Lexer.SyntaxError(lexer, "unexpected unquoted string {0}!", lxm.Text);
                    case "STRING":
                        if (rsym != null) { AddTokenStr(rsym, lxm.Text.Substring(1, lxm.Text.Length - 2)); break; }
                        throw Lexer.SyntaxError(lexer, "unexpected string {0}!", lxm.Text);
                    case "REGEX":
                        // Regex lexemes are used as written, without escaping.
                        if (rsym != null) { AddTokenRegex(rsym, lxm.Text); break; }
                        throw Lexer.SyntaxError(lexer, "unexpected regular expression {0}!", lxm.Text);
                    default: throw Lexer.SyntaxError(lexer, "unexpected token {0}: '{1}'!", lxm.Id, lxm.Text);
                }
                lexer.ReadNext();
            }
        }
        /// <summary>
        /// Each uppercase identifier becomes a keyword token; this section has no separators, only
        /// a list of TOKEN_IDs.
        /// </summary>
        private void ParseKeywordsSection(Lexer lexer)
        {
            while (true)
            {
                var lxm = lexer.PeekNext(); if (lxm == null) return;
                if (lxm.Id == "SECTIONS") return;
                if (lxm.Id != "TOKEN_ID") throw Lexer.SyntaxError(lexer, "unexpected token {0}: '{1}'!", lxm.Id, lxm.Text);
                AddTokenKeyword(lexer, lxm.Text);
                // SkipNext consumes the lexeme that PeekNext returned.
                lexer.SkipNext();
            }
        }

        //   ParseRulesSection
        //     rules
        private void ParseRulesSection(Lexer lexer)
        {
            Lexeme lxm;
            while (true)
            {
                lxm = lexer.PeekNext();
                if (lxm == null) return;
                switch (lxm.Id)
                {
                    case "SECTIONS": return;
                    case "RULE_ID":
                        lexer.ReadNext();
                        Lexer.CheckNextToken(lexer, "KEYWORDS", ":");
                        // References in rule bodies go through the same Grammar.Add call as
                        // definitions.
                        var prules = Grammar.Add(lxm.Text);
                        if (Grammar.Goal == null) Grammar.Goal = prules;
                        ParseRule(lexer, prules);
                        break;
                    default:
                        throw Lexer.SyntaxError(lexer, "unexpected token {0}: '{1}'!", lxm.Id, lxm.Text);
                }
            }
        }
        //   ParseRule
        //       sentence
        private void ParseRule(Lexer lexer, ProductionRules prules)
        {
            // The first alternative exists before any symbol is read. So an empty body such as x :
            // ; yields one production with an empty RHS, which ProductionRule treats as nullable.
            var prule = prules.CreateProduction();
            while (true)
            {
                Lexeme lxm;
                lxm = lexer.ReadNext();
                if (lxm == null) throw Lexer.SyntaxError(lexer, "unexpected EOF!");
                switch (lxm.Id)
                {
                    case "KEYWORDS":
                        switch (lxm.Text)
                        {
                            case ";":
                                return;
                            case "|":
                                prule = prules.CreateProduction();
                                break;
                            case "->":
                                ParseRewriteRule(lexer, prule);
                                break;
                            default:
                                throw Lexer.SyntaxError(lexer, "unexpected start of pattern separator '{0}'", lxm.Text);
                        }
                        break;
                    case "TOKEN_ID":
                        // Uppercase names must already be defined in TOKENS, COMMENTS or KEYWORDS;
                        // a null lookup is reported as an unknown token.
                        var rule = Grammar.Tokens[lxm.Text];
                        if (rule == null) throw Lexer.SyntaxError(lexer, "unknown token {0}!", lxm.Text);
                        prule.RHS.Add(rule);
                        break;
                    case "RULE_ID":
                        var prules0 = Grammar.Add(lxm.Text);
                        prule.RHS.Add(prules0);
                        break;
                    case "STRING":
                        // Quoted literals become tokens named by their unquoted text, e.g. "+"
                        // creates a token named + with an escaped regex.
                        var rstring = lxm.Text.Substring(1,lxm.Text.Length - 2);
                        prule.RHS.Add(AddTokenStr(rstring));
                        break;
                    case "REGEX":
                        // Inline regexes become tokens named by the regex text itself.
                        prule.RHS.Add(AddTokenRegex(lxm.Text));
                        break;
                    default:
                        throw Lexer.SyntaxError(lexer, "unexpected token {0}: '{1}'!", lxm.Id, lxm.Text);
                }
            }
        }
        //   ParseRewriteRule
        //       rewrite-rule
        private void ParseRewriteRule(Lexer lexer, ProductionRule prule)
        {
            prule.HasRewriteRules = true;
            prule.RewriteRules.Clear();
            Lexeme lxm;
            while (true)
            {
                lxm = lexer.PeekNext();
                if (lxm == null) throw Lexer.SyntaxError(lexer, "unexpected EOF!");
                if (lxm.Id == "KEYWORDS") return;
                switch (lxm.Id)
                {
                    case "REWRITE_RULES":
                        prule.RewriteRules.Add(new RewriteRule(lxm.Text));
                        lexer.SkipNext();
                        break;
                    default:
                        throw Lexer.SyntaxError(lexer, "unexpected token {0}: '{1}'!", lxm.Id, lxm.Text);
                }
            }
        }
        #region Lexical Rules
        /// <summary>
        /// The lexer tries these kinds in the order they are added and takes the first match, so
        /// the order settles ambiguities; e.g. SECTIONS comes before REGEX, so %%RULES is read as a
        /// header. The trailing '^' on COMMENT and WS makes the lexer consume and drop them.
        /// </summary>
        private void AddBuiltInTokens(LexDictionary dict)
        {
            var rule = dict.Add("COMMENT^");
            rule.AddRegex(@"/\*.*?\*/");
            rule.AddRegex(@"//[^\r\n]*[\r\n]+");
            rule.AddRegex(@"#[^\r\n]*[\r\n]+");
            rule = dict.Add("KEYWORDS");
            rule.AddStr(":");
            rule.AddStr("|");
            rule.AddStr(";");
            rule.AddStr("->");
            rule.AddStr("");
            rule.AddStr("");
            rule = dict.Add("REWRITE_RULES");
            // Matches $ followed by digits and an optional ? or !, the form that RewriteRule
            // parses.
            rule.AddRegex(@"\$[0-9]+[\?!]?");
            rule = dict.Add("SECTIONS");
            rule.AddStr("%%INFO");
            rule.AddStr("%%OPTIONS");
            rule.AddStr("%%COMMENTS");
            rule.AddStr("%%TOKENS");
            rule.AddStr("%%KEYWORDS");
            rule.AddStr("%%RULES");
            rule = dict.Add("RULE_ID");
            // A lowercase letter or underscore at the start marks a nonterminal name.
            rule.AddRegex(@"[\p{Ll}_][\p{L}_\p{Nd}]*");
            rule = dict.Add("TOKEN_ID");
            // An uppercase letter at the start marks a token name; a trailing '^' is allowed so a
            // token can be declared ignored.
            rule.AddRegex(@"[\p{Lu}][\p{L}_\p{Nd}]*\^?");
            rule = dict.Add("STRING");
            // Double-quoted text on one line, allowing backslash-escaped quotes inside.
            rule.AddRegex("\"(\\\\\"|[^\n\r\"])*\"");
            rule = dict.Add("REGEX");
            // Added last, so the lexer tries it only after every other kind has failed.
            rule.AddRegex(@"(\[^ |\[ |[^\s])+");
            rule = dict.Add("WS^");
            rule.AddRegex(@"\s+");
        }


        /// <summary>
        /// Links to an existing token by name; ParseTokensSection checks HasRule before calling
        /// this.
        /// </summary>
        private void AddTokenReference(LexRule rule, string str)
        {
            rule.AddReference(Grammar.Tokens[str]);
        }
        private LexRule AddTokenStr(string str)
        {
            LexRule rule = Grammar.Tokens.Add(str);
            AddTokenRegex(rule, LexRule.Escape(str));
            return rule;
        }
        private void AddTokenStr(LexRule rule, string str)
        {
            AddTokenRegex(rule, LexRule.Escape(str));
        }
        private LexRule AddTokenRegex(string str)
        {
            LexRule rule = Grammar.Tokens.Add(str);
            AddTokenRegex(rule, str);
            return rule;
        }
        /// <summary>
        /// Every grammar regex is created here, so IgnoreCase follows the casesensitive option as
        /// it stands at this call. Singleline lets '.' cross line breaks, and Multiline makes ^ and
        /// $ match at line boundaries.
        /// </summary>
        private void AddTokenRegex(LexRule rule, string str)
        {
            var options = RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;
            if (!IsCaseSensitive) options |= RegexOptions.IgnoreCase;
            Regex reg = new Regex(str, options);
            rule.AddRegex(reg);
        }
        private LexRule AddTokenKeyword(Lexer lexer, string str)
        {
            // E.g. While becomes K_WHILE with regex While\b. The word boundary stops a longer
            // identifier such as Whiles from matching as the keyword.
            var rname = string.Format("K_{0}", str.ToUpperInvariant());
            if (Grammar.Tokens.HasRule(rname)) throw Lexer.SyntaxError(lexer, "token {0} already exists for keyword {1}!", rname, str);
            LexRule rule = Grammar.Tokens.Add(rname);
            AddTokenRegex(rule, str + "\\b");
            return rule;
        }
        #endregion
    }
}
