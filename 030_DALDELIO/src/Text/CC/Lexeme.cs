/*
 * Pairs matched text with the LexRule that produced it. Id is the rule's name, which callers
 * compare with kinds such as "SECTIONS". It derives from EventArgs so it can be passed to Lexer's
 * events.
 */
using System;


namespace DALDELIO.Text.CC
{
    public class Lexeme : EventArgs
    {
        public string Id { get { return Rule.Name; } }
        public string Text { get; private set; }
        public LexRule Rule { get; private set; }
        public Lexeme(LexRule rule, string text)
        {
            Rule = rule;
            Text = text;
        }
    }
}
