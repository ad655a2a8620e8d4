/*
 * Supplies form and virtual-key layout settings read from the layout-manager section of the
 * application configuration. The constructor loads that section and subscribes to the
 * configuration's change event, so each later change swaps in the new XML node and may re-enable
 * visual styles. Every property and lookup reads the XML again on each call and falls back to a
 * fixed default when a value is absent. SetLayout applies the background image and color to a
 * form, and DrawBackground paints a gradient for a control when gradients are enabled. The VKey
 * methods resolve per-type button colors and shapes through a shared xpath lookup.
 */
namespace DALDELIO.Windows.Components {
    using System;
    using System.Xml;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using DALDELIO.Tools;
    using DALDELIO.Xml;

    public class LayoutManager {
        XmlNode _Config;
        /// <summary>
        /// Setting null is allowed and is only traced. Elem then returns empty strings, so the VKey
        /// methods yield their defaults.
        /// </summary>
        public XmlNode Config {get {return _Config;} 
            set { 
                if ((_Config = value) == null) {
                    Shared.Tracer.Write("LayoutManager: configuration data set to null!");
                } else {
                    Shared.Tracer.Write("LayoutManager: configuration data set");
                    Shared.Tracer.Debug("LayoutManager: configuration data set: {0}", value.InnerXml);
                }
            }
        }

        public bool EnableVisualStyles {
            get {
                bool b = XmlLib.GetXpathAttr(Config, "form", "enable-visual-styles", true);
                return b;
            }
        }

        public bool UseDefaultBackground {
            get {
                bool b = XmlLib.GetXpathAttr(Config, "form", "use-default-background", true);
                return b;
            }
        }

        /// <summary>
        /// A value starting with # names an embedded image loaded through Shared.GetImage, so
        /// #logo.png looks up logo.png; anything else is treated as a file path. Any load error is
        /// traced and gives null, and each get loads a new image.
        /// </summary>
        public Image BackgroundImage {
            get {
                string f = XmlLib.GetXpathAttr(Config, "form", "background-image", "");
                if (f.IsNullOrEmpty()) return null;
                try {
                    if (f.StartsWith("#")) return Shared.GetImage(this.GetType(), f.Substring(1));
                    return Image.FromFile(f);
                } catch (Exception e) {
                    Shared.Tracer.Write(e, "0_errLoadingFile", f);
                    return null;
                }
            }
        }

        public Color BackgroundColor {
            get {
                Color c = XmlLib.GetXpathAttr(Config, "form", "background", SystemColors.Window);
                return c;
            }
        }

        public bool UseGradients {
            get {
                bool enabled = XmlLib.GetXpathAttr(Config, "gradients", "use-gradients", false);
                return enabled;
            }
        }

        //----------------------------------------------------

        public LayoutManager() : this(Shared.Config) { // use default config
        }

        /// <summary>
        /// Runs ConfigChanged once for the current configuration before subscribing. The instance
        /// is therefore usable immediately and stays in step with later reloads.
        /// </summary>
        public LayoutManager(Config config) {
            ConfigChanged(config);
            config.ConfigChanged += new Config.ConfigChangedEventHandler(ConfigChanged);
        }

        /// <summary>
        /// Forms that derive from BaseForm and set OverrideDefaultLayout are left untouched. For
        /// all other forms nothing changes unless use-default-background is explicitly false, since
        /// its default is true.
        /// </summary>
        public void SetLayout(Form form) {
            DALDELIO.Windows.Forms.BaseForm x = form as DALDELIO.Windows.Forms.BaseForm;
            if (x != null && x.OverrideDefaultLayout) {
                return;
            }

            if (!UseDefaultBackground) {
                try  {
                    form.BackgroundImage = BackgroundImage;
                } catch (Exception e) {
                    Shared.Tracer.Debug(e, "LayoutManager: error setting background image '{0}'", BackgroundImage);
                }
                try {
                    form.BackColor = BackgroundColor;
                } catch (Exception e) {
                    Shared.Tracer.Debug(e, "LayoutManager: error setting background color {0}", BackgroundColor);
                }
            }
        }
            
        /// <summary>
        /// Returns false without painting when gradients are off, letting the caller fall back to
        /// normal painting. Every control type uses the same two colors; only the direction
        /// differs: horizontal for tab controls, forward diagonal for tab pages and vertical for
        /// anything else.
        /// </summary>
        public bool DrawBackground(Control control, Graphics g) {
            if (!this.UseGradients) return false;

            Color c1 = Color.FromArgb(221, 236, 254); //BackColor
            Color c2 = Color.FromArgb(129, 169, 226); //SelectedColor
            LinearGradientMode mode = LinearGradientMode.Vertical;

            if (control is DALDELIO.Windows.Forms.EnhTabControl) {
                c1 = Color.FromArgb(221, 236, 254); //BackColor
                c2 = Color.FromArgb(129, 169, 226); //SelectedColor
                mode = LinearGradientMode.Horizontal;
            } else if (control is DALDELIO.Windows.Forms.EnhTabPage) {
                c1 = Color.FromArgb(221, 236, 254); //BackColor
                c2 = Color.FromArgb(129, 169, 226); //SelectedColor
                mode = LinearGradientMode.ForwardDiagonal;
            }

            // The gradient spans the control's full width and height, starting from its top-left
            // corner.
            RectangleF rect = new RectangleF(0, 0, control.Width, control.Height);
            LinearGradientBrush brush = new LinearGradientBrush(rect, c1, c2, mode);
            g.FillRectangle(brush, rect);

            return true;
        }

        // Factory methods for easier xpath navigation/xml values for real factory methods

        public DALDELIO.Windows.Forms.ButtonShapes VKeyShape(string type) {
            return StyleElem("vkeys/vkey", type, "shape", DALDELIO.Windows.Forms.ButtonShapes.Standard);
        }

        public Color VKeyForeColor(string type) {
            return ColorElem("vkeys/vkey", type, "fgcolor", Color.Black);
        }

        public Color VKeyBackColor(string type) {
            return ColorElem("vkeys/vkey", type, "bgcolor", Color.Transparent);
        }

        public Color VKeyNormalColorBorder(string type) {
            return ColorElem("vkeys/vkey", type, "normal-border-color", Color.Transparent);
        }

        public Color VKeyNormalColor1(string type) {
            return ColorElem("vkeys/vkey", type, "normal-color-1", Color.Transparent);
        }

        public Color VKeyNormalColor2(string type) {
            return ColorElem("vkeys/vkey", type, "normal-color-2", Color.Transparent);
        }

        public Color VKeyHoverColorBorder(string type) {
            return ColorElem("vkeys/vkey", type, "hover-border-color", Color.Transparent);
        }

        public Color VKeyHoverColor1(string type) {
            return ColorElem("vkeys/vkey", type, "hover-color-1", Color.Transparent);
        }

        public Color VKeyHoverColor2(string type) {
            return ColorElem("vkeys/vkey", type, "hover-color-2", Color.Transparent);
        }

        //-----------------------------------------------------------------

        void ConfigChanged(Config config) {
            // SelectSingleNode yields null when the section is missing, and the Config setter
            // traces that case.
            this.Config = config.MyConfig.SelectSingleNode("/configuration/lr/layout-manager");

            if (EnableVisualStyles) {
                // SetCompatibleTextRenderingDefault throws once any window has been created. On
                // reloads after startup, the empty catch absorbs that failure.
                try {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                } catch {}
            }
        }

        /// <summary>
        /// An empty or missing attribute gives dflt; any other text is converted by
        /// ColorUtil.GetColor.
        /// </summary>
        Color ColorElem(string elem, string type, string attr, Color dflt) {
            string s = Elem(elem, type, attr);
            if (s.IsNullOrEmpty()) return dflt;
            return DALDELIO.Drawing.ColorUtil.GetColor(s);
        }
         

        /// <summary>
        /// Parses the attribute case-insensitively as a ButtonShapes name, so standard matches
        /// Standard. An unknown name is traced and dflt is returned.
        /// </summary>
        DALDELIO.Windows.Forms.ButtonShapes StyleElem(string elem, string type, string attr, DALDELIO.Windows.Forms.ButtonShapes dflt) {
            string s = Elem(elem, type, attr);
            if (s.IsNullOrEmpty()) return dflt;
            try {
                return (DALDELIO.Windows.Forms.ButtonShapes)Enum.Parse(typeof(DALDELIO.Windows.Forms.ButtonShapes), s, true);
            } catch (Exception) {
                Shared.Tracer.Write("LayoutManager: invalid button shape {3} at xpath element {0}[@type='{1}']/{2}", elem, type, attr, s);
                return dflt;
            }
        }

        string Elem(string elem, string type, string attr) {
            if (Config == null) {
                Shared.Tracer.Write("LayoutManager: no configuration data available for element {0}/[@type='{1}']", elem, type);
                return "";
            }
            string xpath = elem + "[@type = '" + type + "']";
            XmlNode node = Config.SelectSingleNode(xpath);
            if (node == null) {
                Shared.Tracer.Write( "LayoutManager: no element at xpath '{0}'", xpath);
                return "";
            }
            string s = XmlLib.GetAttr(node, attr, "");
            if (s.IsNullOrEmpty()) {
                Shared.Tracer.Write("LayoutManager: element attribute '{1}' at xpath '{0}' is empty", xpath, attr);
            }
            return s;
        }
    }
}
