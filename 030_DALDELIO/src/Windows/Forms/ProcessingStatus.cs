using System;
using System.Windows.Forms;
using System.Threading;

namespace DALDELIO.Windows.Forms
{
    public class ProcessingStatus : BaseControl
    {
        PictureBox m_picBusy;
        ImageList m_busyIL;
        System.Threading.Timer m_timer;
        int m_busyidx;

        public ProcessingStatus() : base() { InitializeComponent(); }

        public void Start()
        {
            // Calling Start again while running keeps the existing timer; the first tick fires
            // immediately.
            if (m_timer == null)
                m_timer = new System.Threading.Timer(ProcessingTimer, this, 0, 500);
        }

        public void Stop()
        {
            if (m_timer != null)
            {
                // Stopping the timer does not wait for a tick already in progress; a tick that
                // reaches the UI thread afterwards sees the cleared timer and does nothing.
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                m_timer = null;
                m_picBusy.Visible = false;
            }
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
            
			m_busyidx = 0;
			m_picBusy.Visible = false;
		}

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProcessingStatus));
            this.m_picBusy = new System.Windows.Forms.PictureBox();
            this.m_busyIL = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_picBusy
            // 
            this.m_picBusy.BackColor = System.Drawing.Color.Transparent;
            this.m_picBusy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_picBusy.Location = new System.Drawing.Point(0, 0);
            this.m_picBusy.Name = "m_picBusy";
            this.m_picBusy.Size = new System.Drawing.Size(22, 22);
            this.m_picBusy.TabIndex = 0;
            this.m_picBusy.TabStop = false;
            // 
            // m_busyIL
            // 
            this.m_busyIL.ImageSize = new System.Drawing.Size(22, 22);
            this.m_busyIL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_busyIL.ImageStream")));
            this.m_busyIL.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ProcessingStatus
            // 
            this.Controls.Add(this.m_picBusy);
            this.Name = "ProcessingStatus";
            this.Size = new System.Drawing.Size(22, 22);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Runs on a thread-pool thread and moves onto the UI thread before setting control properties.
        /// The index wraps to 0 at the image count, and the first tick shows frame 1, not 0.
        /// </summary>
        private void ProcessingTimer(object state)
        {
            if (!IsHandleCreated || IsDisposed)
                return;
            if (InvokeRequired)
            {
                try { BeginInvoke(new TimerCallback(ProcessingTimer), state); }
                catch (InvalidOperationException) { }
                return;
            }
            if (m_timer == null)
                return;

            if (++m_busyidx >= m_busyIL.Images.Count)
                m_busyidx = 0;

            m_picBusy.Visible = true;
            m_picBusy.Image = m_busyIL.Images[m_busyidx];
        }
    }
}
