using System;
using DALDELIO.Xml.Xxx;

namespace DALDELIO.Xml.Svg
{
	/// <summary>
	/// Summary description for SvgText
	/// </summary>
	public class SvgText : SvgElement
	{
		public SvgText() : base( "text" ) 
		{
		}

		// Constructor
		public SvgText( string text ) : base( "text" ) 
		{
			// The text is carried by a child tspan, not by the text element itself.
			this.AddChild( new SvgTextSpan( text ) );
		}

		// Formatted constructor
		public SvgText(string format, params object[] args) : base( "text" )
		{
			this.AddChild( new SvgTextSpan( format, args ) );
		}
	}

	/// <summary>
	///  Summary description for SvgTextSpan 
	/// </summary>
	public class SvgTextSpan : SvgElement
	{
		/// <summary>
		/// Starts with empty text, so Text is never null after this constructor.
		/// </summary>
		public SvgTextSpan() : this( "" ) 
		{
		}

		// Constructor
		public SvgTextSpan( string text ) : base( "tspan" ) 
		{
			this.Text = text;
		}

		// Formatted constructor
		public SvgTextSpan( string format, params object[] args ) : base( "tspan" )
		{
			// Invariant culture keeps numbers in the formatted text, such as 2.5, free of locale
			// separators.
			this.Text = String.Format(System.Globalization.CultureInfo.InvariantCulture, format, args );
		}
	}
}
