/*
 * Borderless tool window that hosts one editor control while it drops down. A left click on its
 * own surface, closing, or losing activation hides it, and only losing activation marks the edit
 * as aborted.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DALDELIO.Windows.Forms
{
	public class DropDownEditorForm : BaseForm
	{
		Control	m_control;
		public Control Control
		{
			get{return m_control;}
			set
			{ 
				// The previous control is detached first, so only one control is hosted at a time.
				// A null value leaves the form empty and disabled.
				if (m_control != null)
				{
					Controls.Remove(m_control);
					m_control=null;
				}
				if (value==null)
				{
					Enabled=false;
				}
				else
				{
					m_control=value;
					this.Controls.Add(m_control);
					Enabled=true;
				}
			}
		}

		bool m_aborted=false;
		public bool Aborted
		{
			get{ return m_aborted;}
		}

		public DropDownEditorForm()
		{
			StartPosition=FormStartPosition.Manual;
			FormBorderStyle=FormBorderStyle.FixedToolWindow;
			ControlBox=false;
			MinimizeBox=false;
			MaximizeBox=false;
			Text="";
			ShowInTaskbar=false;				
			Visible=false;
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
				Hide();
			base.OnMouseDown (e);
		}
		protected override void OnClosed(EventArgs e)
		{
			Hide();
			base.OnClosed (e);
		}

		/// <summary>
		/// The Visible check limits Aborted to a drop-down that was still showing when focus moved
		/// away, such as a click outside it.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			if (Visible == true)
			{
				m_aborted=true;
				Hide();
			}
			base.OnDeactivate (e);
		}
	}
}
