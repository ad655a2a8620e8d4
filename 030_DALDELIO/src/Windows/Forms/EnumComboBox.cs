/*
 * Lists an enum's member names as strings in a list-only combo box and converts between those
 * names and enum values. Assigning EnumType clears and refills the items, except at design time or
 * for a null type, and SelectedItem parses the chosen name back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DALDELIO.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	[Description("Enumeration based ComboBox")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(ComboBox))]
	public class EnumComboBox : ComboBox
	{
		private Type	_EnumType = null;

		public EnumComboBox():
		base()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		[Description("Enumeration data type edited by this control")]
		public Type EnumType
		{
			get
			{
				return _EnumType;
			}
			set
			{
				_EnumType	= value;
				Populate();
			}
		}

		public new object SelectedItem
		{
			get
			{
				string value	= base.SelectedItem as string;
				if (value == null)
					return null;
				else
					return Enum.Parse(EnumType, value);
			}
			set
			{
				string value2	= "";
				// A value is matched by its ToString text against each name; null becomes an empty
				// string, matches nothing, and falls through to selecting the first item.
				if (value != null) value2 = value.ToString();
				try
				{
					for (int i=0; i<Items.Count; ++i)
					{
						if (Items[i].ToString() == value2)
						{
							this.SelectedIndex	= i;
							return;
						}
					}
				}
				catch {}
				this.SelectedIndex	= 0;
			}
		}

		private void Populate()
		{
			Items.Clear();
			if (EnumType == null) return;
			if (DesignMode) return;
			foreach(string value in Enum.GetNames(EnumType))
			{
				Items.Add(value);
			}

			this.SelectedIndex = 0;
		}
	}
}
