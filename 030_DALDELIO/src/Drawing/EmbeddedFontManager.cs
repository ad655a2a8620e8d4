/*
 * Keeps one shared registry of fonts for the process. Font files go into a private GDI+
 * collection, and files registered with the system flag are also added to Windows through
 * AddFontResource. EmbeddedFont objects, deduplicated by descriptor, can be zipped as ".ttf"
 * entries by Archive. Restore extracts such a zip into a folder, registers each file and raises
 * events before and after the run. The CreateFont overloads all end in two full overloads; the
 * name-based one searches SupportedFonts, which merges installed and private families by name.
 * UnloadEmbeddedFonts undoes only the system registrations.
 */
using System;
using System.IO;
using System.Drawing;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Text;
using ICSharpCode.SharpZipLib.Zip;
using DALDELIO.IO;
using DALDELIO.Win32;

namespace DALDELIO.Drawing
{
	public class EmbeddedFontManager
	{
		#region Public Events
		/// <summary>
		/// For the archive events, fname is the zip file path and path is the folder its entries
		/// are extracted into.
		/// </summary>
		public delegate void FontArchiveEventHandler( EmbeddedFontManager manager, String fname, String path, Boolean system );

		/// <summary>
		/// Restore raises this after opening the zip and before reading any entry;
		/// AfterLoadFontArchive fires after every entry is registered and after the WM_FONTCHANGE
		/// broadcast in system mode.
		/// </summary>
		public event FontArchiveEventHandler BeforeLoadFontArchive;
		public event FontArchiveEventHandler AfterLoadFontArchive;

		public delegate void FontFileEventHandler( EmbeddedFontManager manager, String fname, Boolean system );
		/// <summary>
		/// Raised once per RegisterFont call, so a Restore raises it once for each entry it
		/// accepts.
		/// </summary>
		public event FontFileEventHandler FontFileAdded;
		#endregion

		#region Singleton
		/// <summary>
		/// Singleton Pattern - static reference to single instance of this class
		/// </summary>
		public static readonly EmbeddedFontManager Instance = new EmbeddedFontManager();
		#endregion

		#region Private Members
		/// <summary>
		/// Fonts that Archive writes out; Add keeps at most one item per descriptor.
		/// </summary>
		private List<EmbeddedFont> m_embedded = new List<EmbeddedFont>();
		/// <summary>
		/// Every file passed to RegisterFont is added here, whether or not it is also registered
		/// with Windows.
		/// </summary>
		private PrivateFontCollection m_managed = new PrivateFontCollection();
		/// <summary>
		/// Only files registered with the system flag, so UnloadEmbeddedFonts removes exactly what
		/// AddFontResource added.
		/// </summary>
		private List<String> m_system = new List<String>();
		#endregion

		#region Public Properties
		/// <summary>
		/// Each read runs a new GDI enumeration; nothing is cached.
		/// </summary>
		public Win32.LOGFONT[] InstalledWin32Fonts
		{
			get
			{
				return this.EnumerateWin32Fonts();
			}
		}

		public FontFamily[] InstalledFonts
		{
			get
			{
				// A new InstalledFontCollection is built on every read, so fonts added since the
				// last call are included.
				InstalledFontCollection installed = new System.Drawing.Text.InstalledFontCollection();
				return installed.Families;
			}
		}

		public FontFamily[] ManagedFonts
		{
			get
			{
				return m_managed.Families;
			}
		}

		public FontFamily[] SupportedFonts
		{
			get
			{
				// Keyed by family name, so the result comes out sorted by name; the private loop
				// runs second, and a private family with the same name as an installed one
				// replaces it.
				System.Collections.SortedList unifiedlist = new System.Collections.SortedList();
				foreach( FontFamily family in InstalledFonts )
				{
					unifiedlist[family.Name] = family;
				}

				foreach( FontFamily family in ManagedFonts )
				{
					unifiedlist[family.Name] = family;
				}

				List<FontFamily> result = new List<FontFamily>();
				foreach( FontFamily family in unifiedlist.Values )
				{
					result.Add( family );
				}

				return result.ToArray();
			}
		}

		public EmbeddedFont[] EmbeddedFonts
		{
			get
			{
				return m_embedded.ToArray();
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The file goes into the private collection before the optional system registration, and
		/// listeners are told only after both steps.
		/// </summary>
		public void RegisterFont( String fname, Boolean system )
		{
			m_managed.AddFontFile( fname );
			if( system )
			{
				m_system.Add( fname );
				Win32.Win32API.AddFontResource( fname );
			}
			OnFontFileAdded( fname, system );
		}

		/// <summary>
		/// Offers six style variants; Add(Font, FontStyle) skips each one the family lacks, and
		/// Add(Font) skips duplicates.
		/// </summary>
		public void AddFamily( Font font )
		{
			Add( font, FontStyle.Regular );
			Add( font, FontStyle.Bold );
			Add( font, FontStyle.Italic );
			Add( font, FontStyle.Bold | FontStyle.Italic ); 
			Add( font, FontStyle.Strikeout );
			Add( font, FontStyle.Underline );
		}

		public void Add( Font font, FontStyle style )
		{
			if( font.FontFamily.IsStyleAvailable( style ) )
			{
				// Builds a copy of the font with the same family and size but the given style.
				Add( new Font( font, style ) );
			}
		}

		/// <summary>
		/// Scans linearly for an item with the same descriptor and returns that stored instance
		/// instead of the new one, so callers always get the instance held in the list.
		/// </summary>
		public EmbeddedFont Add( Font font )
		{
			EmbeddedFont add = new EmbeddedFont( font );
			foreach( EmbeddedFont item in m_embedded )
			{
				if( item.HasSameDescriptor( add ) )
				{
					return item;
				}
			}
			m_embedded.Add( add );
			return add;
		}

		public void RegisterWin32Fonts( string dir )
		{
			// With no pattern given, only ".fon" files are registered.
			RegisterWin32Fonts( dir, "*.fon" );
		}

		public void RegisterWin32Fonts( string dir, string pattern )
		{
			// Any exception ends the loop silently; files handled before it stay registered.
			try
			{
				string[] files = Directory.GetFiles( dir, pattern );
				foreach( String file in files )
				{
					Win32.Win32API.AddFontResource( file );
				}
			}
			catch
			{
			}
		}

		public void UnregisterWin32fonts( string dir )
		{
			UnregisterWin32fonts( dir, "*.fon" );
		}

		public void UnregisterWin32fonts( string dir, string pattern )
		{
			try
			{
				string[] files = Directory.GetFiles( dir, pattern );
				foreach( String file in files )
				{
					Win32.Win32API.RemoveFontResource( file );
				}
			}
			catch
			{
			}
		}

		public String Archive()
		{
			return this.Archive( (Font)null );
		}

		public String Archive( Font pattern )
		{
			// GetTempFileName creates an empty file that the Archive overload then overwrites, and
			// the caller must delete it.
			String result = Path.GetTempFileName();
			this.Archive( result, pattern );
			return result;
		}

		public void Archive( String archive )
		{
			this.Archive( archive, null );
		}

		/// <summary>
		/// A null pattern writes every embedded font; otherwise only fonts whose Font.Name equals
		/// pattern.Name with a case-sensitive match are written.
		/// </summary>
		public void Archive( String archive, Font pattern )
		{
			using( Stream ws = File.Create( archive ) )
			{
				ZipOutputStream zos = new ZipOutputStream( ws );
				foreach( EmbeddedFont ef in m_embedded )
				{
					if( pattern == null || ef.Font.Name.Equals( pattern.Name ) )
					{
						zos.PutNextEntry( new ZipEntry( String.Format( "{0}.ttf", ef.FullName ) ) );
						ef.Archive( zos );
						zos.CloseEntry();
					}
				}
				// Closing the zip stream writes the zip directory, which a reader needs before it
				// can list the entries.
				zos.Close();
			}
		}

		public void Restore( String archive )
		{
			// By default entries go to the temp folder and are registered only privately.
			this.Restore( archive, Path.GetTempPath(), false );
		}

		public void Restore( String archive, Boolean system )
		{
			String path = null;
			if( system )
			{
				// If the SystemRoot value still holds '%' references, they are expanded before
				// "Fonts" is appended.
				String root = Environment.GetEnvironmentVariable( "SystemRoot" );
				if( root.IndexOf( '%' ) != -1 )
				{
					root = Environment.ExpandEnvironmentVariables( root );
				}
			
				path = Path.Combine( root, "Fonts" );
			}
			else
			{
				path = Path.GetTempPath();
			}
			this.Restore( archive, path, system );
		}

		public void Restore( String archive, String path )
		{
			this.Restore( archive, path, false );
		}

		/// <summary>
		/// For each entry the name is flattened, placed in path, skipped if it resolves outside
		/// path, written unless it already exists in system mode, and then registered.
		/// </summary>
		public void Restore( String archive, String path, Boolean system )
		{
			using( Stream rs = File.OpenRead( archive ) )
			{
				this.OnBeforeLoadFontArchive( archive, path, system );

				ZipInputStream zis = new ZipInputStream( rs );
				ZipEntry entry;
				while( ( entry = zis.GetNextEntry() ) != null )
				{
					String name = entry.Name;
					// Replacing these characters with '_' turns nested names into one file name,
					// e.g. "fonts/A.ttf" becomes "fonts_A.ttf".
					String[] invalids = new String[] { ":", "/", "\\", "?" };
					foreach( String invalid in invalids )
					{
						name = name.Replace( invalid, "_" );
					}
					name = Path.Combine( path, name );
					// Catches names that still leave the folder after flattening: an entry named
					// ".." resolves to the parent of path and is skipped.
					if( !IsInsideFolder( path, name ) )
					{
						continue;
					}

					// In system mode an existing file in the target folder is kept rather than
					// overwritten, but it is still registered below.
					if( !system || !File.Exists( name ) )
					{
						using( FileStream fs = File.Create( name ) )
						{
							// Copies in 5120-byte chunks until Read returns 0 at the end of the
							// current entry.
							byte[] buffer = new byte[5120];
							int bytes;
							while( ( bytes = zis.Read( buffer, 0, buffer.Length ) ) > 0 )
							{
								fs.Write( buffer, 0, bytes );
							}
							fs.Close();
						}
					}
					this.RegisterFont( name, system );
				}
				try
				{
					// A failure while closing the zip is ignored, because every entry has already
					// been handled.
					zis.Close();
				}
				catch( Exception ) { }
			}
						
			if( system )
			{
				// PostMessage tells all top-level windows that the font list changed; it returns
				// without waiting for them.
				Win32.Win32API.PostMessage( Win32.Win32Messages.HWND_BROADCAST, Win32.Win32Messages.WM_FONTCHANGE, 0, 0 );
			}

			this.OnAfterLoadFontArchive( archive, path, system );
		}

		/// <summary>
		/// Only the system registrations are undone; the private collection and the embedded list
		/// are left as they are. Clearing the list afterwards makes a second call do nothing.
		/// </summary>
		public void UnloadEmbeddedFonts()
		{
			foreach( String file in m_system )
			{
				try
				{
					Win32.Win32API.RemoveFontResource( file );
				}
				catch {}
			}
			m_system.Clear();
		}
		#endregion

		#region Create Font Methods
		public Font CreateFont( FontFamily family, float emSize )
		{
			// The shorter overloads fill in Regular, Point, character set 1 and non-vertical.
			return this.CreateFont( family, emSize, FontStyle.Regular, GraphicsUnit.Point );
		}

		public Font CreateFont( string familyName, float emSize )
		{
			return this.CreateFont( familyName, emSize, FontStyle.Regular, GraphicsUnit.Point );
		}

		public Font CreateFont( FontFamily family, float emSize, FontStyle style )
		{
			return this.CreateFont( family, emSize, style, GraphicsUnit.Point );
		}

		public Font CreateFont( FontFamily family, float emSize, GraphicsUnit unit )
		{
			return this.CreateFont( family, emSize, FontStyle.Regular, unit );
		}

		public Font CreateFont( string familyName, float emSize, FontStyle style )
		{
			return this.CreateFont( familyName, emSize, style, GraphicsUnit.Point );
		}

		public Font CreateFont( string familyName, float emSize, GraphicsUnit unit )
		{
			return this.CreateFont( familyName, emSize, FontStyle.Regular, unit );
		}

		public Font CreateFont( FontFamily family, float emSize, FontStyle style, GraphicsUnit unit )
		{
			return this.CreateFont( family, emSize, style, unit, 1, false );
		}

		public Font CreateFont( string familyName, float emSize, FontStyle style, GraphicsUnit unit )
		{
			return this.CreateFont( familyName, emSize, style, unit, 1, false );
		}

		public Font CreateFont( FontFamily family, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet )
		{
			return this.CreateFont( family, emSize, style, unit, gdiCharSet, false );
		}

		public Font CreateFont( string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet )
		{
			return this.CreateFont( familyName, emSize, style, unit, gdiCharSet, false );
		}

		/// <summary>
		/// If the requested style is unavailable, the method tries Regular, Italic, Bold, Underline
		/// and Strikeout in that order. For example, asking for Italic on a Bold-only family gives
		/// Bold. If none is available, the requested style is passed on unchanged.
		/// </summary>
		public Font CreateFont( FontFamily family, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet, bool gdiVerticalFont )
		{
			if( !family.IsStyleAvailable( style ) )
			{
				if( family.IsStyleAvailable( FontStyle.Regular ) )
				{
					style = FontStyle.Regular;
				}
				else if( family.IsStyleAvailable( FontStyle.Italic ) )
				{
					style = FontStyle.Italic;
				}
				else if( family.IsStyleAvailable( FontStyle.Bold ) )
				{
					style = FontStyle.Bold;
				}
				else if( family.IsStyleAvailable( FontStyle.Underline ) )
				{
					style = FontStyle.Underline;
				}
				else if( family.IsStyleAvailable( FontStyle.Strikeout ) )
				{
					style = FontStyle.Strikeout;
				}
			}
			return new Font( family, emSize, style, unit, gdiCharSet, gdiVerticalFont );
		}

		public Font CreateFont( string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet, bool gdiVerticalFont )
		{
			// Both sides are trimmed and compared case-insensitively, and the first match wins.
			// SupportedFonts is rebuilt on each call.
			familyName = familyName.Trim();
			foreach( FontFamily family in this.SupportedFonts )
			{
				if( String.Compare( family.Name.Trim(), familyName, true ) == 0 )
				{
					return this.CreateFont( family, emSize, style, unit, gdiCharSet, gdiVerticalFont );
				}
			}
			// With no matching family, the name goes straight to the Font constructor, without the
			// style fallback.
			return new Font( familyName, emSize, style, unit, gdiCharSet, gdiVerticalFont );
		}
		#endregion Create Font Methods

		#region Event Invocation
		protected void OnFontFileAdded( String fname, Boolean system )
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			FontFileEventHandler handler = this.FontFileAdded;
			if( handler != null )
			{
				handler( this, fname, system );
			}
		}
		
		protected void OnBeforeLoadFontArchive( String fname, String path, Boolean system )
		{
			FontArchiveEventHandler handler = this.BeforeLoadFontArchive;
			if( handler != null )
			{
				handler( this, fname, path, system );
			}
		}

		protected void OnAfterLoadFontArchive( String fname, String path, Boolean system )
		{
			FontArchiveEventHandler handler = this.AfterLoadFontArchive;
			if( handler != null )
			{
				handler( this, fname, path, system );
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// A private constructor leaves Instance as the only instance.
		/// </summary>
		private EmbeddedFontManager()
		{
		}

		/// <summary>
		/// Both paths are resolved to full form, and root gets a trailing separator so that
		/// "C:\Temp2\x" is not taken as inside "C:\Temp". An empty folder means the current
		/// directory, and the prefix test ignores case.
		/// </summary>
		private static Boolean IsInsideFolder( String folder, String file )
		{
			String root = Path.GetFullPath( folder.Length == 0 ? "." : folder );
			if( !root.EndsWith( Path.DirectorySeparatorChar.ToString() ) )
			{
				root += Path.DirectorySeparatorChar;
			}
			return Path.GetFullPath( file ).StartsWith( root, StringComparison.OrdinalIgnoreCase );
		}

		/// <summary>
		/// Filled by Win32FontEnumerator while EnumerateWin32Fonts runs; it is cleared at the start
		/// of each enumeration.
		/// </summary>
		private List<LOGFONT> _MyWin32Fonts = new List<LOGFONT>();

		private LOGFONT[] EnumerateWin32Fonts()
		{
			_MyWin32Fonts.Clear();
			// The desktop DC is borrowed only for the enumeration and released in the finally
			// block, even if EnumFontFamilies throws.
			IntPtr hDesktopDC = Win32.Win32API.GetDC( Win32.Win32Messages.HWND_DESKTOP );

			try
			{
				// A null family name asks GDI for one font of each family, each delivered through
				// Win32FontEnumerator.
				Win32.Win32API.EnumFontFamilies( hDesktopDC, null, new Win32.Win32API.EnumFontFamiliesProc( this.Win32FontEnumerator ), 0 );
			}
			finally
			{
				Win32.Win32API.ReleaseDC( Win32.Win32Messages.HWND_DESKTOP, hDesktopDC );
			}
			return _MyWin32Fonts.ToArray();
		}

		private int Win32FontEnumerator( IntPtr lpLogFont, IntPtr lpTextMetrics, IntPtr nFontType, IntPtr lpData )
		{
			// Copies the LOGFONT out of the callback's pointer; returning nonzero tells GDI to
			// keep enumerating.
			_MyWin32Fonts.Add( new Win32.LOGFONT( lpLogFont ) );
			return 1;
		}
		#endregion
	}
}
