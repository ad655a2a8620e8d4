using System;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using System.IO;

namespace DALDELIO.Tools.CodeDomain
{
    [Serializable]
    public class CodeCompilerException : Exception
    {
        /// <summary>
        /// Keeps the compiler results so Write can list every CompilerError, while the exception
        /// message stays the fixed text.
        /// </summary>
        public CodeCompilerException(string src, CompilerResults results)
            : base("Compilation error")
        {
            m_src = src;
            m_results = results;
        }
        /// <summary>
        /// The message is built with string.Format, so each placeholder in format needs a matching
        /// arg; m_results stays null here.
        /// </summary>
        public CodeCompilerException(string src, string format, params object[] args)
            : base(string.Format(format, args))
        {
            m_src = src;
        }
        public CodeCompilerException(string src, Exception e, string format, params object[] args)
            : base(string.Format(format, args), e)
        {
            m_src = src;
        }
        public CodeCompilerException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public void Write(TextWriter writer)
        {
            writer.WriteLine("-------------------------------------");
            writer.WriteLine("Compilation of {0} failed:", m_src);

            // Null when a formatting constructor was used, so the message is the only detail
            // available.
            if (m_results == null)
            {
                writer.WriteLine("{0}", Message);
                return;
            }

            foreach (CompilerError e in m_results.Errors)
            {
                writer.WriteLine(">>>>>>Error in {0} position ({1},{2}):", e.FileName, e.Line, e.Column);
                writer.WriteLine("{0}: {1}", e.ErrorNumber, e.ErrorText);
            }
        }
        /// <summary>
        /// Gives the same output as Write(TextWriter), but sends each line to Shared.Tracer
        /// instead.
        /// </summary>
        public void Write()
        {
            Shared.Tracer.Write("-------------------------------------");
            Shared.Tracer.Write("Compilation of {0} failed:", m_src);

            if (m_results == null)
            {
                Shared.Tracer.Write("{0}", Message);
                return;
            }

            foreach (CompilerError e in m_results.Errors)
            {
                Shared.Tracer.Write(">>>>>>Error in {0} position ({1},{2}):", e.FileName, e.Line, e.Column);
                Shared.Tracer.Write("{0}: {1}", e.ErrorNumber, e.ErrorText);
            }
        }

        private CompilerResults m_results;
        private string m_src;
    }

    public class CodeRunnerException : Exception
    {
        public CodeRunnerException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }

        public CodeRunnerException(Exception e, string format, params object[] args)
            : base(string.Format(format, args), e)
        {
        }
    }
}
