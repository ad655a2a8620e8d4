/*
 * Shows modal messages, passing every format and its arguments through Shared.Localizer.GetText,
 * so a format can be a localizer key. Error overloads without an Assembly pass
 * Assembly.GetCallingAssembly() to an ErrorForm, along with the exception when one is given and
 * null otherwise. Info, the queries and the private Error overload use MessageBox with
 * MSGBOX_TITLE, and each Qry method returns true only when Yes is chosen.
 */
using System;
using System.Windows.Forms;
using DALDELIO.Tools.Tracing;
using System.Reflection;

namespace DALDELIO.Windows.Forms {
	/// <summary>
	/// Modal dialog boxes
	/// </summary>
	public static class MsgBox
	{
		/// <summary>
		/// Public and writable, so changing it changes the title of every MessageBox shown from
		/// here.
		/// </summary>
		public static string MSGBOX_TITLE = "DALDELIO.NET";

		public static void Error(Exception e) 
		{
			 // GetCallingAssembly is called in each public overload, since inside the shared
			 // overload it would name this assembly instead of the caller's.
			 Error(Assembly.GetCallingAssembly(), e, "");
		}
		public static void Error(Exception e, string format, params object[] args)
		{
			Error(Assembly.GetCallingAssembly(), e, format, args);
		}
		public static void Error(Assembly assembly, Exception e, string format, params object[] args)
		{
			string msg = GetMsg(format, args);
			var form = new ErrorForm();
			form.Description = msg;
			form.SetDetails(assembly, e);
			form.Report();
		}

		public static void Error(string format, params object[] args)
		{
			Error(Assembly.GetCallingAssembly(), format, args);
		}
		public static void Error(Assembly assembly, string format, params object[] args)
		{
			string msg = GetMsg(format, args);
			var form = new ErrorForm();
			form.Description = msg;
			form.SetDetails(assembly, null);
			form.Report();
		}

		public static void Info(string format, params object[] args)
		{
			string msg = GetMsg(format, args);
			MessageBox.Show(msg, MSGBOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static bool QryContinue(Exception e) {
			string msg = GetMsg ("0_LR.Windows.Forms.MsgBox.QryContinue", e.Message);
			// The already localized text is passed as the argument of "{0}", so it is not looked
			// up or formatted a second time.
			return Error (MessageBoxButtons.YesNo, "{0}", msg) == DialogResult.Yes;
		}

		static DialogResult Error(MessageBoxButtons buttons, string format, params object[] args)
		{
			string msg = GetMsg(format, args);
			return MessageBox.Show(msg, MSGBOX_TITLE, buttons, MessageBoxIcon.Error);
		}

		public static bool QryQuit()
		{
			string msg = GetMsg("0_LR.Windows.Forms.MsgBox.QryQuit");
			DialogResult result = MessageBox.Show(msg, MSGBOX_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			return result == DialogResult.Yes;
		}

		public static bool QryConfirmDelete(string msg, params object[] args)
		{
			msg = GetMsg(msg, args);
			DialogResult result = MessageBox.Show(msg, MSGBOX_TITLE, MessageBoxButtons.YesNo,  MessageBoxIcon.Question);
			return result == DialogResult.Yes;
		}

		public static DialogResult GetFileOpConfirmation(string filename, string text )
		{
			ConfirmFileOp frm = new ConfirmFileOp(filename, text);
			// The dialog result of ConfirmFileOp is returned unchanged, so callers see whichever
			// buttons that form offers.
			DialogResult result = frm.ShowDialog();
			return result;
		}

		static string GetMsg(string format, params object[] args)
		{
			return Shared.Localizer.GetText(format, args);
		}
	}
}
