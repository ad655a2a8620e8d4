using System;
using System.Text;
using System.Xml;
using System.Collections;
using DALDELIO.Xml.Xxx;

namespace DALDELIO.Xml.Svg
{
	/// <summary>
	/// Summary description for SvgStyle.
	/// </summary>
	public class SvgStyle
	{
		/// <summary>
		/// Keys are style property names and values are stored as given (strings, doubles or other
		/// objects); a Hashtable keeps no order, so printed output need not follow insertion order.
		/// </summary>
		private Hashtable Styles  =  new Hashtable();

		// Constructor
		public SvgStyle()
		{
		}

		// object that will String into a SvgStyle through a simple cast.
		public static implicit operator SvgStyle( string s )
		{
			// Allows a style text such as "fill:red;stroke:blue" to be passed wherever an SvgStyle
			// is expected; a malformed fragment is skipped, and a null string raises SvgException
			// from FromString.
			return new SvgStyle( s );
		}

		// Combines two styles into a new one.
		public static SvgStyle operator +( SvgStyle ss1, SvgStyle ss2 )
		{
			// The result is a new object, so neither operand is changed by the addition.
			SvgStyle ss_ret = new SvgStyle();
			object o;

			// Set values from these
			foreach( string key in ss2.Styles.Keys )
			{
				// ss2 is copied first so that ss1, copied second, overwrites any shared key:
				// ("fill:red" + "fill:blue").Fill is "red".
				o = ss2[key];
				// Cloneable values are copied so that later changes to the result do not reach the
				// operands; other values are shared by reference.
				if (typeof(ICloneable).IsInstanceOfType(o)) {
					ss_ret[key] = ((ICloneable)o).Clone();
				} else {
					ss_ret[key] = o;
				}
			}

			// Then just keep adding to it, they should not overlap
			// But this would keep whatever is in string 1 if they do
			foreach( string key in ss1.Styles.Keys )
			{
				o = ss1[key];
				if (typeof(ICloneable).IsInstanceOfType(o)) {
					ss_ret[key] = ((ICloneable) o).Clone();
				} else {
					ss_ret[key] = o;
				}
			}

			return ss_ret;
		}

		public string Fill {
			// An unset fill reads as "inherit" instead of null.
			get { return this.GetAsString( "fill", "inherit" ); }
			set { this.Styles["fill"] = value; }
		}

		public string Stroke {
			get { return this.GetAsString( "stroke", "inherit" ); }
			set { this.Styles["stroke"] = value; }
		}

		public double StrokeWidth {
			// An unset width, or one that cannot be converted, reads as 0.
			get { return this.GetAsDouble( "stroke-width", 0 ); }
			set { this.Styles["stroke-width"] = value; }
		}

		public double Opacity {
			// An unset opacity, or one that cannot be converted, reads as 1.0 (fully opaque).
			get { return this.GetAsDouble( "opacity", 1.0 ); }
			set { this.Styles["opacity"] = value; }
		}

		// Constructor
		public SvgStyle( string s ) : this()
		{
			FromString( s );
		}

		// Set the value of a style
		public void Set( string key, object val )
		{
			// Null values or empty strings will cause the key to be nullified
			if( StdLib.IsNullOrEmpty( val ) )
			{
				// Unlike the indexer, Set never stores an empty value, so it is not printed later
				// as "key:;".
				Styles.Remove( key );
			}
			else
			{
				Styles[key] = val;
			}
		}

		// Fetch a value from the list in object form.  If they key does not exist, return null
		public object Get( string key ) {
			// Hashtable returns null for a missing key instead of throwing.
			return this.Styles[key];
		}

		// The indexer, so we can do myStyle["fill"] = "#FF0000";
		public object this[ string name ] {
			get { return Styles[name]; }
			// The indexer stores null or empty values as given; use Set to remove a key.
			set	{ Styles[name] = value; }
		}

		// Get a value as a string, this is handled as a cast in most cases, but -
		// sometimes you wish to supply a default value.
		public string GetAsString( string name, string dflt )
		{
			object o = Styles[name];
			if( o == null ) return dflt;

			try {
				// Invariant culture keeps a stored double such as 1.5 as "1.5" whatever the
				// machine's locale.
				return Convert.ToString( o, System.Globalization.CultureInfo.InvariantCulture );
			} catch {
				return dflt;
			}
		}

		// Get the value as an integer, with a default value
		public int GetAsInt( string name, int dflt ) {
			object o = Styles[name];
			if( o == null ) return dflt;

			try {
				// Conversion failures, for example "abc" or a value beyond the int range, fall
				// back to the default instead of throwing.
				return Convert.ToInt32( o, System.Globalization.CultureInfo.InvariantCulture );
			} catch {
				return dflt;
			}
		}

		// Get the value as a double, with a default value
		public double GetAsDouble( string name, double dflt ) {
			object o = Styles[name];
			if( o == null ) return dflt;

			try {
				// A value loaded by FromString is a string, so "0.5" is parsed here with a '.'
				// decimal separator.
				return Convert.ToDouble( o, System.Globalization.CultureInfo.InvariantCulture );
			} catch {
				return dflt;
			}
		}

		// Get a collection of names
		public ICollection Names
		{
			get { return Styles.Keys; }
		}

		// Quick to write a string handler for colors
		public void SetFillColor( string color ) { this.Fill = color; }

		// Optimised for System.Drawing.Color, but will work with anything that supplys a ToString()
		public void SetFillColor( object color )
		{
			// A string is used unchanged; any other object gives its ToString(), and null leaves
			// the fill untouched.
			string s = color as string;

			if (s == null && color != null)
				s = color.ToString();

			if (s == null) return ;

			this.Fill = s;
		}

		// Quick to write a string handler for colors
		public void SetStrokeColor( string color ) { this.Stroke = color; }

		// Optimised for System.Drawing.Color, but will work with anything that supplys a ToString()
		public void SetStrokeColor( object color ) 
		{
			string s = color as string;

			if (s == null && color != null)
				s = color.ToString();

			if (s == null) return ;

			this.Stroke = s;
		}

		// Set the stroke width directly
		public void SetStrokeWidth( double width ) { this.StrokeWidth = width; }

		// Will work with anything that supplys a ToString()
		public void SetStrokeWidth( object width ) 
		{
			string s = width as string;

			if (s == null && width != null)
				s = width.ToString();

			if (s == null) return ;

			// Unlike the getters, this throws FormatException when the text is not a number in
			// invariant format.
			this.StrokeWidth = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
		}

		// Set the opacity directly
		public void SetOpacity( double opacity ) { this.Opacity = opacity; }

		// Will work with anything that supplys a ToString()
		public void SetOpacity( object opacity ) 
		{ 
			string s = opacity as string;

			if (s == null && opacity != null)
				s = opacity.ToString();

			if (s == null) return ;

			// Throws FormatException for text that is not an invariant-format number; the value is
			// not clamped to any range.
			this.Opacity = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
		}
	


		// ToString yields something that can be used as a style in svg files
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			foreach( string name in this.Names )
			{
				// Each pair is written as "name:value;", so "fill:red;" read back by FromString
				// gives the same pair.
				sb.AppendFormat( System.Globalization.CultureInfo.InvariantCulture, "{0}:{1};", name, Styles[name]);
			}

			return sb.ToString();
		}

		// Settings loaded from string
		public void FromString( string s )
		{
			// Any exception, including the one from a null s, is turned into an SvgException
			// carrying the input text.
			try
			{
				// Tach into fragments
				string[] fragments = s.Split( new char[] {';'} );

				// Process fragments
				foreach( string fragment in fragments )
				{
					// Split once more
					string[] values = fragment.Split( new char[] {':'} );

					// Ignore unknown patterns
					if( values.Length == 2 )
					{
						// A fragment with no colon or more than one, such as "a:b:c", is skipped;
						// an empty value removes the key through Set.
						Set( values[0].Trim(), values[1].Trim() );
					}
				}
			}
			catch
			{
				throw new SvgException( "Invalid style string '{0}'", new object[] {s} );
			}
		}
	}
}
