/*
 * Base form that owns one ToolTip, exposed through the ToolTip property for derived forms; the
 * shorter constructors pass null for the missing config and app.
 */
using System.Windows.Forms;
using System.Resources;

namespace DALDELIO.Windows.Forms
{
	public class FormWithToolTip : DALDELIO.Windows.Forms.BaseForm
	{
		public FormWithToolTip():
		this(null){}

		public FormWithToolTip(DALDELIO.App.AppConfig config):
		this(config, null){}

		private System.Windows.Forms.ToolTip	m_tooltip = new System.Windows.Forms.ToolTip();

		public FormWithToolTip(DALDELIO.App.AppConfig config, DALDELIO.App.CmdLineApp app):
		base(config, app)
		{
			m_tooltip	= new ToolTip();
			// AutomaticDelay is set first because assigning it recomputes the other three delays,
			// which the following lines then override.
			m_tooltip.AutomaticDelay	= 500;
			m_tooltip.AutoPopDelay		= 20000;
			m_tooltip.InitialDelay		= 200;
			m_tooltip.ReshowDelay		= 100;
			m_tooltip.ShowAlways		= true;
		}

		public ToolTip ToolTip
		{
			get{return m_tooltip;}
		}
	}
}
