/*
 * Shows three clickable flag images, each picking a fixed culture name. A click stores the name.
 * When AutoSet is on, the click also hands the name to the shared localizer and refreshes the
 * parent form's text. Any CultureSelected subscribers are then called with the name under a wait
 * cursor.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

namespace DALDELIO.Windows.Forms
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(IntlEFI), "DALDELIO.Windows.Forms.IntlEFI.bmp")]
    [Description(@"Control used for selecting the current language")]
    [Designer(typeof(IntlEFIDesigner))]
    public class IntlEFI : BaseControl
    {
        public delegate void EventHandler(string name);
        
        private event EventHandler m_cultureSelected;
       
        /// <summary>
        /// The accessors combine into the private delegate field so SetCulture can test it for null
        /// and invoke it directly.
        /// </summary>
        public event EventHandler CultureSelected
        {
            add { m_cultureSelected = (EventHandler)Delegate.Combine(m_cultureSelected, value); }
            remove { m_cultureSelected = (EventHandler)Delegate.Remove(m_cultureSelected, value); }
        }

		private string m_culture;

        /// <summary>
        /// This is null until a flag is clicked, and only SetCulture assigns it.
        /// </summary>
        public string Culture
        {
            get { return m_culture; }
        }

        private bool m_autoset = true;

        public bool AutoSet
        {
            get { return m_autoset; }
            set { m_autoset = value; }
        }

        private System.Windows.Forms.PictureBox picUSA;
        private System.Windows.Forms.PictureBox picItalia;
        private System.Windows.Forms.PictureBox picFrance;


        public IntlEFI()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IntlEFI));
            this.picUSA = new System.Windows.Forms.PictureBox();
            this.picItalia = new System.Windows.Forms.PictureBox();
            this.picFrance = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picUSA
            // 
            this.picUSA.BackColor = System.Drawing.Color.Transparent;
            this.picUSA.Image = ((System.Drawing.Image)(resources.GetObject("picUSA.Image")));
            this.picUSA.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picUSA.Location = new System.Drawing.Point(80, 0);
            this.picUSA.Name = "picUSA";
            this.picUSA.Size = new System.Drawing.Size(32, 32);
            this.picUSA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picUSA.TabIndex = 10;
            this.picUSA.TabStop = false;
            this.picUSA.Click += new System.EventHandler(this.picUSA_Click);
            // 
            // picItalia
            // 
            this.picItalia.BackColor = System.Drawing.Color.Transparent;
            this.picItalia.Image = ((System.Drawing.Image)(resources.GetObject("picItalia.Image")));
            this.picItalia.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picItalia.Location = new System.Drawing.Point(40, 0);
            this.picItalia.Name = "picItalia";
            this.picItalia.Size = new System.Drawing.Size(32, 32);
            this.picItalia.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picItalia.TabIndex = 9;
            this.picItalia.TabStop = false;
            this.picItalia.Click += new System.EventHandler(this.picItalia_Click);
            // 
            // picFrance
            // 
            this.picFrance.BackColor = System.Drawing.Color.Transparent;
            this.picFrance.Image = ((System.Drawing.Image)(resources.GetObject("picFrance.Image")));
            this.picFrance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picFrance.Location = new System.Drawing.Point(0, 0);
            this.picFrance.Name = "picFrance";
            this.picFrance.Size = new System.Drawing.Size(32, 32);
            this.picFrance.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picFrance.TabIndex = 8;
            this.picFrance.TabStop = false;
            this.picFrance.Click += new System.EventHandler(this.picFrance_Click);
            // 
            // IntlEFI
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.picUSA);
            this.Controls.Add(this.picItalia);
            this.Controls.Add(this.picFrance);
            this.Name = "IntlEFI";
            this.Size = new System.Drawing.Size(120, 32);
            this.ResumeLayout(false);
        }

        private void picFrance_Click(object sender, EventArgs e)
        {
            SetCulture("fr-FR");
        }

        private void picItalia_Click(object sender, EventArgs e)
        {
            SetCulture("it-IT");
        }

        private void picUSA_Click(object sender, EventArgs e)
        {
            SetCulture("en-US");
        }

        private void SetCulture(string name)
        {
            m_culture = name;

            if (AutoSet)
            {
                // The culture is set before SetText so the form's text is refreshed in the new
                // language.
                Shared.Localizer.SetCulture(name);

                Shared.Localizer.SetText(ParentForm);
            }


            if (m_cultureSelected != null)
            {
                // ParentForm is used unchecked here, so the control must sit on a form when a
                // subscriber exists.
                ParentForm.Cursor = Cursors.WaitCursor;

                try
                {
                    // Handler exceptions are caught so that the cursor is reset below.
                    m_cultureSelected(name);
                }
                catch (Exception)
                {
                }

                ParentForm.Cursor = Cursors.Default;
            }
        }
    }
}
