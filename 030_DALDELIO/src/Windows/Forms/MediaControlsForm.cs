/*
 * Shows a small always-on-top toolbar window that turns clicks on picture boxes into parameterless
 * events (stop, first, previous, next, last, play, pause) for the owner to handle. Play and pause
 * each have an "off" picture that PlayEnabled and PauseEnabled show in place of the live one. The
 * window is dragged by the gray grip panel on its left edge: mouse-down there records an offset
 * and captures the mouse, the form's mouse-move shifts the window while capture holds, and
 * mouse-up releases it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using DALDELIO.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	public class MediaControlsForm : BaseForm
	{
		public delegate void ActionEventHandler();
		public event ActionEventHandler Stop;
		public event ActionEventHandler MoveFirst;
		public event ActionEventHandler MovePrevious;
		public event ActionEventHandler MoveNext;
		public event ActionEventHandler MoveLast;
		public event ActionEventHandler Play;
		public event ActionEventHandler Pause;

		private System.Windows.Forms.PictureBox picPlay;
		private System.Windows.Forms.PictureBox picMoveLast;
		private System.Windows.Forms.PictureBox picMoveNext;
		private System.Windows.Forms.PictureBox picMovePrev;
		private System.Windows.Forms.PictureBox picStop;
		private System.Windows.Forms.Panel pnlGrip;
		private System.Windows.Forms.PictureBox picMoveFirst;
		private System.Windows.Forms.PictureBox picPlayOff;
		private System.Windows.Forms.PictureBox picPauseOff;
		private System.Windows.Forms.PictureBox picPause;

		/// <summary>
		/// Grab point in form client coordinates, recorded at grip mouse-down; MouseMove subtracts
		/// it so the pressed point stays under the cursor.
		/// </summary>
		private int m_ofsX;
		private int m_ofsY;

		public bool PlayEnabled {
			get { return picPlay.Visible; }
			// Only one of the two pictures is visible at a time, and the "off" picture has no
			// Click handler, so a disabled play button ignores clicks.
			set { picPlay.Visible = value; picPlayOff.Visible = !value; }
		}

		public bool PauseEnabled {
			get { return picPause.Visible; } 
			set { picPause.Visible = value; picPauseOff.Visible = !value; }
		}

		public MediaControlsForm()
		{
			InitializeComponent();
			TopMost = true;
		}


		private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(MediaControlsForm));
			this.picPauseOff = new System.Windows.Forms.PictureBox();
			this.picPlay = new System.Windows.Forms.PictureBox();
			this.picMoveLast = new System.Windows.Forms.PictureBox();
			this.picMoveNext = new System.Windows.Forms.PictureBox();
			this.picMovePrev = new System.Windows.Forms.PictureBox();
			this.picMoveFirst = new System.Windows.Forms.PictureBox();
			this.picStop = new System.Windows.Forms.PictureBox();
			this.pnlGrip = new System.Windows.Forms.Panel();
			this.picPlayOff = new System.Windows.Forms.PictureBox();
			this.picPause = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picPauseOff
			// 
			this.picPauseOff.Image = ((System.Drawing.Image)(resources.GetObject("picPauseOff.Image")));
			this.picPauseOff.Location = new System.Drawing.Point(160, 2);
			this.picPauseOff.Name = "picPauseOff";
			this.picPauseOff.Size = new System.Drawing.Size(23, 23);
			this.picPauseOff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picPauseOff.TabIndex = 11;
			this.picPauseOff.TabStop = false;
			// 
			// picPlay
			// 
			this.picPlay.Image = ((System.Drawing.Image)(resources.GetObject("picPlay.Image")));
			this.picPlay.Location = new System.Drawing.Point(192, 2);
			this.picPlay.Name = "picPlay";
			this.picPlay.Size = new System.Drawing.Size(23, 23);
			this.picPlay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picPlay.TabIndex = 10;
			this.picPlay.TabStop = false;
			this.picPlay.Click += new System.EventHandler(this.picPlay_Click);
			// 
			// picMoveLast
			// 
			this.picMoveLast.Image = ((System.Drawing.Image)(resources.GetObject("picMoveLast.Image")));
			this.picMoveLast.Location = new System.Drawing.Point(128, 4);
			this.picMoveLast.Name = "picMoveLast";
			this.picMoveLast.Size = new System.Drawing.Size(19, 19);
			this.picMoveLast.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMoveLast.TabIndex = 9;
			this.picMoveLast.TabStop = false;
			this.picMoveLast.Click += new System.EventHandler(this.picMoveLast_Click);
			// 
			// picMoveNext
			// 
			this.picMoveNext.Image = ((System.Drawing.Image)(resources.GetObject("picMoveNext.Image")));
			this.picMoveNext.Location = new System.Drawing.Point(104, 4);
			this.picMoveNext.Name = "picMoveNext";
			this.picMoveNext.Size = new System.Drawing.Size(19, 19);
			this.picMoveNext.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMoveNext.TabIndex = 8;
			this.picMoveNext.TabStop = false;
			this.picMoveNext.Click += new System.EventHandler(this.picMoveNext_Click);
			// 
			// picMovePrev
			// 
			this.picMovePrev.Image = ((System.Drawing.Image)(resources.GetObject("picMovePrev.Image")));
			this.picMovePrev.Location = new System.Drawing.Point(80, 4);
			this.picMovePrev.Name = "picMovePrev";
			this.picMovePrev.Size = new System.Drawing.Size(19, 19);
			this.picMovePrev.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMovePrev.TabIndex = 7;
			this.picMovePrev.TabStop = false;
			this.picMovePrev.Click += new System.EventHandler(this.picMovePrev_Click);
			// 
			// picMoveFirst
			// 
			this.picMoveFirst.Image = ((System.Drawing.Image)(resources.GetObject("picMoveFirst.Image")));
			this.picMoveFirst.Location = new System.Drawing.Point(56, 4);
			this.picMoveFirst.Name = "picMoveFirst";
			this.picMoveFirst.Size = new System.Drawing.Size(19, 19);
			this.picMoveFirst.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMoveFirst.TabIndex = 6;
			this.picMoveFirst.TabStop = false;
			this.picMoveFirst.Click += new System.EventHandler(this.picMoveFirst_Click);
			// 
			// picStop
			// 
			this.picStop.Image = ((System.Drawing.Image)(resources.GetObject("picStop.Image")));
			this.picStop.Location = new System.Drawing.Point(24, 4);
			this.picStop.Name = "picStop";
			this.picStop.Size = new System.Drawing.Size(19, 19);
			this.picStop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picStop.TabIndex = 12;
			this.picStop.TabStop = false;
			this.picStop.Click += new System.EventHandler(this.picStop_Click);
			// 
			// pnlGrip
			// 
			this.pnlGrip.BackColor = System.Drawing.Color.Gray;
			this.pnlGrip.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlGrip.Location = new System.Drawing.Point(0, 0);
			this.pnlGrip.Name = "pnlGrip";
			this.pnlGrip.Size = new System.Drawing.Size(16, 27);
			this.pnlGrip.TabIndex = 13;
			this.pnlGrip.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlGrip_MouseDown);
			// 
			// picPlayOff
			// 
			this.picPlayOff.Image = ((System.Drawing.Image)(resources.GetObject("picPlayOff.Image")));
			this.picPlayOff.Location = new System.Drawing.Point(192, 2);
			this.picPlayOff.Name = "picPlayOff";
			this.picPlayOff.Size = new System.Drawing.Size(23, 23);
			this.picPlayOff.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picPlayOff.TabIndex = 14;
			this.picPlayOff.TabStop = false;
			this.picPlayOff.Visible = false;
			// 
			// picPause
			// 
			this.picPause.Image = ((System.Drawing.Image)(resources.GetObject("picPause.Image")));
			this.picPause.Location = new System.Drawing.Point(162, 2);
			this.picPause.Name = "picPause";
			this.picPause.Size = new System.Drawing.Size(23, 23);
			this.picPause.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picPause.TabIndex = 15;
			this.picPause.TabStop = false;
			this.picPause.Click += new System.EventHandler(this.picPause_Click);
			// 
			// MediaControlsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
			this.ClientSize = new System.Drawing.Size(226, 27);
			this.ControlBox = false;
			this.Controls.Add(this.picPause);
			this.Controls.Add(this.picPlayOff);
			this.Controls.Add(this.pnlGrip);
			this.Controls.Add(this.picStop);
			this.Controls.Add(this.picPauseOff);
			this.Controls.Add(this.picPlay);
			this.Controls.Add(this.picMoveLast);
			this.Controls.Add(this.picMoveNext);
			this.Controls.Add(this.picMovePrev);
			this.Controls.Add(this.picMoveFirst);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MediaControlsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormControls_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormControls_MouseMove);
			this.ResumeLayout(false);

		}

		private void pnlGrip_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// e is relative to the grip panel, so adding the panel's position converts it to form
			// client coordinates, the space the form's MouseMove reports in while it holds
			// capture.
			m_ofsX = e.X + pnlGrip.Left;
			m_ofsY = e.Y + pnlGrip.Top;
			this.Capture = true;
		}

		private void FormControls_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!this.Capture) return;
			// e.X - m_ofsX is how far the cursor has left the grab point; with offset 5 and e.X 12
			// the form moves 7 pixels right, after which the same cursor point reads 5 again.
			this.Left += e.X - m_ofsX;
			this.Top += e.Y - m_ofsY;
		}

		private void FormControls_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.Capture)
				this.Capture = false;
		}

		private void picStop_Click(object sender, System.EventArgs e) {
			// Events are null until someone subscribes, so the check avoids a
			// NullReferenceException when nothing listens.
			if (Stop != null) Stop();
		}

		private void picMoveFirst_Click(object sender, System.EventArgs e) {
			if (MoveFirst != null) MoveFirst();
		}

		private void picMovePrev_Click(object sender, System.EventArgs e) {
			if (MovePrevious != null) MovePrevious();
		}

		private void picMoveNext_Click(object sender, System.EventArgs e) {
			if (MoveNext != null) MoveNext();
		}

		private void picMoveLast_Click(object sender, System.EventArgs e) {
			if (MoveLast != null) MoveLast();
		}

		private void picPlay_Click(object sender, System.EventArgs e) {
			if (Play != null) Play();
		}

		private void picPause_Click(object sender, System.EventArgs e) {
			if (Pause != null) Pause();
		}
	}
}
