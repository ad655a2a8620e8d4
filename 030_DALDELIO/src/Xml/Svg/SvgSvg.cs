/*
 * Models an SVG svg element whose position and size are kept as integer attributes through the
 * inherited indexer; when it is written as the top-level element, it also declares the SVG and
 * XLink namespaces.
 */
using System.Xml;
using DALDELIO.Xml.Xxx;

namespace DALDELIO.Xml.Svg
{
	/// <summary>
	/// Wrapper for the SVG element SVG
	/// </summary>
	public class SvgSvg : SvgElement
	{
		public int X
		{
			get { return (int) this["x"]; }
			set { this["x"] = value; }
		}

		public int Y
		{
			get { return (int) this["y"]; }
			set { this["y"] = value; }
		}

		public int Width
		{
			get { return (int) this["width"]; }
			set { this["width"] = value; }
		}

		public int Height
		{
			get { return (int) this["height"]; }
			set { this["height"] = value; }
		}

		public SvgSvg() : base( "svg" ) 
		{
			X = 0;
			Y = 0;
			Width = 0;
			Height = 0;
		}

		protected override void OpenElement( XmlWriter writer )
		{
			// Only an element with no parent declares the namespaces; a nested svg element falls
			// back to the base opening.
			if (Parent == null) {
				writer.WriteStartElement( Name );
				writer.WriteAttributeString( "xmlns", "xlink", null, "http://www.w3.org/1999/xlink" );
				writer.WriteAttributeString( "xmlns", null, null, "http://www.w3.org/2000/svg" );
				return ;
			}
			base.OpenElement( writer );
		}
	}
}
