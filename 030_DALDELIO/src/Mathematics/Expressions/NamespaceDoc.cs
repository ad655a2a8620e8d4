/*
 * Defines the exceptions for expression errors, each carrying the expression text in Expr.
 * CompileExpressionException adds the generated code and the CodeDom compiler results, and
 * InvalidExpressionException wraps the parse failure as its inner exception. NamespaceDoc is an
 * empty internal class.
 */
using System;

namespace DALDELIO.Mathematics.Expressions
{
    public class ExpressionException : Exception
    {
        /// <summary>
        /// Set only through the constructors, so it holds whatever text the thrower passed in.
        /// </summary>
        public string Expr { get; private set; }

        public ExpressionException(string msg, string expr, Exception ex)
            : base(msg, ex)
        {
            Expr = expr;
        }

        public ExpressionException(string msg, string expr)
            : base(msg)
        {
            Expr = expr;
        }
    }

    public class CompileExpressionException : ExpressionException
    {
        public string Code { get; private set; }
        /// <summary>
        /// Kept whole so a handler can read the compiler's error list alongside Code.
        /// </summary>
        public System.CodeDom.Compiler.CompilerResults Results { get; private set; }

        public CompileExpressionException(string expr, string code, System.CodeDom.Compiler.CompilerResults results)
            : base("Expression cannot be compiled!", expr)
        {
            Code = code;
            Results = results;
        }
    }

    public class InvalidExpressionException : ExpressionException
    {
        public InvalidExpressionException(string expr, Exception ex)
            : base("Expression cannot be parsed!", expr, ex)
        {
        }
    }

    internal class NamespaceDoc
    {
    }
}
