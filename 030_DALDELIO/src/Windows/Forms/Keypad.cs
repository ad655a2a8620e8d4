/*
 * Builds an on-screen numeric keypad as a panel holding fourteen EnhButton keys, each stored in a
 * table under its name. The constructor creates the keys and then lays them out, and every later
 * resize repeats the layout. A key click is translated from the button's name into Keys values. It
 * is then raised as the panel's own Click with a KeypadEventArgs, so a Click handler reads the
 * pressed keys from that argument.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DALDELIO.Tools;

namespace DALDELIO.Windows.Forms
{
	#region class Keypad

    [ToolboxItem(true)]
    [ToolboxBitmap( typeof(Keypad), "DALDELIO.Windows.Forms.LRControl.bmp")]
    [Description("UI keyboard")]
	public class Keypad : Panel
	{
		#region fields
		private DALDELIO.Tools.Localizer m_localizer;
		#endregion

		#region data buttons' properties
		/// <summary>
		/// Maps each key name to its button. The layout and click code find buttons only by these
		/// names, so they must match CreateButtons.
		/// </summary>
		private Hashtable m_buttons = new Hashtable();

		private ButtonShapes m_ButtonsShape = ButtonShapes.Ellipse;
		[Category("Keypad"), Description("Shape of the keys")]
		public ButtonShapes ButtonsShape
		{
			get{return m_ButtonsShape;}
			set
			{
				m_ButtonsShape = value;
				// Applies a new shape to the keys already created; CreateButton reads the field
				// for any key made later.
				foreach(EnhButton b in m_buttons.Values)
					b.Shape = value;
			}
		}
		#endregion

		#region construction

		public Keypad()
		{
			CreateButtons();
			// Passing null lays the keys out for the initial size without calling base.OnResize,
			// so the constructor raises no Resize event.
			OnResize(null);
		}

		public void SetLocalizer(DALDELIO.Tools.Localizer localizer)
		{
			m_localizer = localizer;
		}

		protected override void OnResize(EventArgs e)
		{
			/* the control is to be resized here, no change to any global properties here
			 */
			if(m_buttons.Count<1)
				return;
			int cw=this.Width;
			int ch=this.Height;
			// Cell width leaves 8 pixels before, between and after four columns. For a width of
			// 200: (200-8)/4-8 = 40, and 8+4*40+3*8 = 192, which ends 8 pixels short of the edge.
			// Height splits into four rows the same way.
			int w = (cw-8)/4-8;
			int h = (ch-8)/4-8;
			// A panel smaller than its margins would give negative sizes, so they are clamped to
			// zero.
			if(w<0) w=0;
			if(h<0) h=0;
			Button b;

			// Rows run 7 8 9 Esc, 4 5 6 Back, 1 2 3 Enter, 0 00. Each key is placed from the
			// Right, Top or Bottom of a key placed earlier, so the order of these blocks matters.
			b=(Button)m_buttons["7"];
			b.Left=8;
			b.Top=8;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["8"];
			b.Left=((Button)m_buttons["7"]).Right+8;
			b.Top=((Button)m_buttons["7"]).Top;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["9"];
			b.Left=((Button)m_buttons["8"]).Right+8;
			b.Top=((Button)m_buttons["7"]).Top;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["Esc"];
			b.Left=((Button)m_buttons["9"]).Right+8;
			b.Top=((Button)m_buttons["7"]).Top;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["4"];
			b.Left=8;
			b.Top=((Button)m_buttons["7"]).Bottom+8;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["5"];
			b.Left=((Button)m_buttons["4"]).Right+8;
			b.Top=((Button)m_buttons["4"]).Top;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["6"];
			b.Left=((Button)m_buttons["5"]).Right+8;
			b.Top=((Button)m_buttons["4"]).Top;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["Back"];
			b.Left=((Button)m_buttons["6"]).Right+8;
			b.Top=((Button)m_buttons["4"]).Top;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["1"];
			b.Left=8;
			b.Top=((Button)m_buttons["4"]).Bottom+8;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["2"];
			b.Left=((Button)m_buttons["1"]).Right+8;
			b.Top=((Button)m_buttons["1"]).Top;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["3"];
			b.Left=((Button)m_buttons["2"]).Right+8;
			b.Top=((Button)m_buttons["1"]).Top;
			b.Width=w;
			b.Height=h;
			b=(Button)m_buttons["Enter"];
			b.Left=((Button)m_buttons["3"]).Right+8;
			b.Top=((Button)m_buttons["1"]).Top;
			b.Width=w;
			// Enter spans the third and fourth rows: two cell heights plus the gap between them.
			b.Height=2*h+8;
			b=(Button)m_buttons["0"];
			b.Left=8;
			b.Top=((Button)m_buttons["1"]).Bottom+8;
			// 0 spans the first two columns, which leaves 00 in the third column and the fourth
			// free under Enter.
			b.Width=2*w+8;
			b.Height=h;
			b=(Button)m_buttons["00"];
			b.Left=((Button)m_buttons["0"]).Right+8;
			b.Top=((Button)m_buttons["0"]).Top;
			b.Width=w;
			b.Height=h;
			if(e!=null)
				base.OnResize(e);
		}
		#endregion

		#region creating buttons
		private void CreateButtons()
		{
			CreateButton("0", "0",1);
			CreateButton("1", "1",1);
			CreateButton("2", "2",1);
			CreateButton("3", "3",1);
			CreateButton("4", "4",1);
			CreateButton("5", "5",1);
			CreateButton("6", "6",1);
			CreateButton("7", "7",1);
			CreateButton("8", "8",1);
			CreateButton("9", "9",1);
			CreateButton("00", "00",1);
			CreateButton("Back", "Back",2);
			CreateButton("Esc", "Esc",2);
			CreateButton("Enter", "Enter",3);			
		}

		/// <summary>
		/// type picks the colour scheme: 3 for Enter, 2 for Back and Esc, and any other value for
		/// the digits. The schemes differ only in NormalColor1. Hover colours copy the normal ones,
		/// so on hover only the border changes, from transparent to NormalColor1.
		/// </summary>
		private void CreateButton(string name, string text, int type)
		{
			EnhButton b = new EnhButton();
			b.BackColor = Color.Transparent;
			b.FlatStyle = FlatStyle.Flat;
			b.Name = name;
			b.Text = text;
            b.Click += new EventHandler(btn_Click);
			switch(type)
			{
				case 3:
					b.Shape = m_ButtonsShape;
					b.NormalBorderColor = Color.Transparent;
					b.NormalColor1 = Color.RoyalBlue;
					b.NormalColor2 = Color.White;
					b.HoverBorderColor = b.NormalColor1;
					b.HoverColor1 = b.NormalColor1;
					b.HoverColor2 = b.NormalColor2;
					break;
				case 2:
					b.Shape = m_ButtonsShape;
					b.NormalBorderColor = Color.Transparent;
					b.NormalColor1 = Color.Orchid;
					b.NormalColor2 = Color.White;
					b.HoverBorderColor = b.NormalColor1;
					b.HoverColor1 = b.NormalColor1;
					b.HoverColor2 = b.NormalColor2;
					break;
				default:
					b.Shape = m_ButtonsShape;
					b.NormalBorderColor = Color.Transparent;
					b.NormalColor1 = Color.PaleGreen;
					b.NormalColor2 = Color.White;
					b.HoverBorderColor = b.NormalColor1;
					b.HoverColor1 = b.NormalColor1;
					b.HoverColor2 = b.NormalColor2;
					break;
			}
			Controls.Add(b);
			// Hashtable.Add throws if the name is already present, so each key name must be
			// unique.
			m_buttons.Add(name, b);
		}
		#endregion

		#region listen data button pressed
		private void btn_Click(object sender, EventArgs e)
		{
			Button b = sender as Button;
			if(b==null) return;
			// Only Button senders get here, and the name, not the text, chooses the key. 00 sends
			// two NumPad0 values in one event, and an unmatched name raises nothing.
			if(b.Name=="0")
				OnClick(new KeypadEventArgs(Keys.NumPad0));
			else if(b.Name=="1")
				OnClick(new KeypadEventArgs(Keys.NumPad1));
			else if(b.Name=="2")
				OnClick(new KeypadEventArgs(Keys.NumPad2));
			else if(b.Name=="3")
				OnClick(new KeypadEventArgs(Keys.NumPad3));
			else if(b.Name=="4")
				OnClick(new KeypadEventArgs(Keys.NumPad4));
			else if(b.Name=="5")
				OnClick(new KeypadEventArgs(Keys.NumPad5));
			else if(b.Name=="6")
				OnClick(new KeypadEventArgs(Keys.NumPad6));
			else if(b.Name=="7")
				OnClick(new KeypadEventArgs(Keys.NumPad7));
			else if(b.Name=="8")
				OnClick(new KeypadEventArgs(Keys.NumPad8));
			else if(b.Name=="9")
				OnClick(new KeypadEventArgs(Keys.NumPad9));
			else if(b.Name=="00")
				OnClick(new KeypadEventArgs(Keys.NumPad0, Keys.NumPad0));
			else if(b.Name=="Back")
				OnClick(new KeypadEventArgs(Keys.Back));
			else if(b.Name=="Esc")
				OnClick(new KeypadEventArgs(Keys.Escape));
			else if(b.Name=="Enter")
				OnClick(new KeypadEventArgs(Keys.Return));			
		}

		#endregion
	}
	#endregion
}
