/*
 * Holds one entry of a result list. The entry is either a file header, shown as ===> followed by
 * the file name and a colon, or a localized formatted message tied to a file. In console mode, the
 * first two characters of the data carry the background and foreground console colors, and the
 * rest is the text to show.
 */
namespace DALDELIO.Windows.Components {
    using System;
    using System.Drawing;
    using DALDELIO.Drawing;
    using DALDELIO.Xml;

    public class ResultListData { // we can have formatted result data in listview
        private string m_fname;
        private bool m_isFile;
        private string m_data;

        public ResultListData(string fname) {
            this.m_fname = fname;
            this.m_isFile = true;
            this.m_data = string.Format("===> {0}:", fname);
        }

        public ResultListData(string fname, string format, params object[] args) {
            this.m_fname = fname;
            this.m_isFile = false;
            this.m_data = Shared.Localizer.GetText(format, args);
        }

        /// <summary>
        /// Outside console mode the text is the raw data, including any color characters, and the
        /// caller's brushes are left as they were.
        /// </summary>
        public void ExtractParams(DALDELIO.Windows.Components.ItemModes mode, out string text, ref Brush bgBrush, ref Brush fgBrush) {
            switch (mode) {
                case DALDELIO.Windows.Components.ItemModes.ItemModeConsole:
                    ExtractParamsForConsoleMode(out text, ref bgBrush, ref fgBrush);
                    break;
                default:
                    text = m_data;
                    break;
            }//switch
        }

        public override string ToString() {
            return m_data;
        }

        public bool IsFilename {
            get { return m_isFile;}
        }

        public string Filename {
            get { return m_fname;}
        }

        public string RawData {
            get { return m_data;}
            set { m_data = value;}
        }

        /// <summary>
        /// Data shorter than two characters is returned whole, with the brushes unchanged.
        /// Otherwise each of the first two characters is cast to ConsoleColor; codes 1 and 14, for
        /// example, give a DarkBlue background and a Yellow foreground. The text then starts at
        /// index 2, so data of exactly two characters leaves empty text. If a conversion throws,
        /// Crimson is used for the background or WhiteSmoke for the foreground.
        /// </summary>
        void ExtractParamsForConsoleMode(out string text, ref Brush bgBrush, ref Brush fgBrush) {
            text = this.m_data;
            if (this.m_data.Length < 2)
                return;
            try {
                bgBrush = new SolidBrush(ColorUtil.GetColor((ConsoleColor)(int)this.m_data[0]));
            } catch (Exception) {
                bgBrush = new SolidBrush(Color.Crimson);
            }
            try {
                fgBrush = new SolidBrush(ColorUtil.GetColor((ConsoleColor)(int)this.m_data[1]));
            } catch (Exception) {
                fgBrush = new SolidBrush(Color.WhiteSmoke);
            }
            text = this.m_data.Substring(2);
        }
    }
}
