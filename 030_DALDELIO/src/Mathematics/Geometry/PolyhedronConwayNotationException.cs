/*
 * An exception whose message is built by string.Format from a format string and its arguments.
 */
using System;

namespace DALDELIO.Mathematics.Geometry
{
      #region class PolyhedronConwayNotationException

      public class PolyhedronConwayNotationException : Exception
      {
            #region constructors

            /// <summary>
            /// For example, fmt "bad {0}" with argument 'q' gives the message "bad q"; a
            /// placeholder without a matching argument throws FormatException before this exception
            /// is created.
            /// </summary>
            public PolyhedronConwayNotationException( string fmt, params object[] args ) : base( string.Format( fmt, args ) )
            {
            }

            public PolyhedronConwayNotationException( string text, int pos, string fmt, params object[] args ) :
                  base( string.Format( fmt, args ) )
            {
            }

            #endregion
      }

      #endregion
}
