/*
 * Implements the editor service that UI type editors use to show a drop-down next to an owner
 * control. DropDownControl wraps the given control in a fresh DropDownEditorForm, places it, shows
 * it, and blocks in a message-pumping loop until the form hides. It then copies the form's Aborted
 * flag and disposes the form. Modal dialogs are not supported.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using DALDELIO.Win32;
namespace DALDELIO.Windows.Forms
{

	public class DropDownEditorService:IWindowsFormsEditorService,IServiceProvider
	{
		Control m_owner;
		DropDownEditorForm m_frmDropDown;
		bool m_aborted=false;
		public bool Aborted
		{
			get{return m_aborted;}
		}
		public DropDownEditorService(Control owner)
		{
			m_owner=owner;
		}
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType==typeof(IWindowsFormsEditorService))
				return this;
			else
				return null;
		}
		void IWindowsFormsEditorService.CloseDropDown()
		{
			if (m_frmDropDown != null)
				m_frmDropDown.Visible=false;
		}
		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			throw new NotSupportedException();
		}
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
			if (m_frmDropDown==null)
				m_frmDropDown=new DropDownEditorForm();
			m_frmDropDown.Visible=false;
			m_frmDropDown.Control=control;
			m_frmDropDown.Bounds=control.Bounds;
			m_frmDropDown.Owner = m_owner.Parent as Form;
			if (m_frmDropDown.Owner!=null)
				m_frmDropDown.TopMost = m_frmDropDown.Owner.TopMost;
			SetLocation();
			m_frmDropDown.Show();
			doModalLoop();
			// The control is removed before Dispose so that disposing the form does not also
			// dispose the caller's editor control.
			if (m_frmDropDown!=null)
			{
				m_aborted=m_frmDropDown.Aborted;
				m_frmDropDown.Control=null;
				m_frmDropDown.Dispose();
				m_frmDropDown=null;
			}
			else
				m_aborted=true;
		}
		void SetLocation()
		{
			// Opens below the owner unless that would pass the working area's bottom. For example,
			// with owner Y 700, owner height 20, drop-down height 200 and bottom 800, the total
			// 920 exceeds 800, so Y becomes 500 instead of 720.
			Point point=m_owner.Parent.PointToScreen(m_owner.Location);
			Rectangle workingArea=Screen.PrimaryScreen.WorkingArea;
			if (point.X < workingArea.X)
				point.X=workingArea.X;
			else if (point.X + m_frmDropDown.Width > workingArea.Right)
				point.X = workingArea.Right - m_frmDropDown.Width;
			if (point.Y + m_owner.Height + m_frmDropDown.Height > workingArea.Bottom)
				point.Offset(0,-m_frmDropDown.Height);
			else
				point.Offset(0,m_owner.Height);
			m_frmDropDown.Location=point;
		}
		/// <summary>
		/// Keeps DropDownControl synchronous: it pumps messages until CloseDropDown, a deactivation
		/// or a click hides the form.
		/// </summary>
		void doModalLoop()
		{
			while(m_frmDropDown!=null && m_frmDropDown.Visible)
			{
				Application.DoEvents();
				Win32API.MsgWaitForMultipleObjects(1,IntPtr.Zero,1,5,255);
			}
		}
	}
}
