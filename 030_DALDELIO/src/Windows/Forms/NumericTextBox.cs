using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DALDELIO.Mathematics;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// A form control for capturing numeric values.
	/// </summary>
	[ System.Drawing.ToolboxBitmap(typeof(NumericTextBox), "DALDELIO.Windows.Forms.NumericTextBox.bmp") ]
	[ Description("Edit integer values") ]
	[ Designer(typeof(DALDELIO.Windows.Forms.NumericTextBoxDesigner)) ]
	[ ToolboxItem(true) ]
	public class NumericTextBox : TextBoxWithToolTip
	{
		/// <summary>
		/// The setter keeps the old text when the string does not parse in the current InputBase.
		/// </summary>
		[ Browsable(false) ]
		[ DefaultValue("0") ]
		public override string Text
		{
			get { return base.Text; }
			set { SetValidatedValue(value); }
		}

		/// <summary>
		///  Current value (in base 10) of the user input
		/// </summary>

		[ Description("Current value (in base 10) of the user input") ]
		[ Browsable(true) ]
		[ CLSCompliant(false)]
		[ Category("Appearence") ]
		[ DefaultValue(0) ]
		public virtual ulong Value
		{
			get
			{
				try
				{
					// Text that fails to parse, such as an empty box, reads as 0.
					BigInteger v = new BigInteger(base.Text, InputBase);
					return (ulong) v;
				}
				catch {
					return 0;
				}
			}
			set
			{
				BigInteger v = (BigInteger) value;
				// Writes base.Text directly, skipping both parse validation and range clamping.
				base.Text = v.ToString(InputBase);
			}
		}

		ulong _MinValue;

		/// <summary>
		/// Determine the minimum value (in base 10) that the user can enter
		/// </summary>
		[ Browsable(true) ]
		[ CLSCompliant(false)]
		[ Category("Format") ]
		[ Description("Determine the minimum value (in base 10) that the user can enter") ]
		[ DefaultValue(0) ]
		public virtual ulong MinValue
		{
			get { return _MinValue; }
			set 
			{
				if (_MinValue != value)
				{
					// A MaxValue of 0 means no upper limit. A MinValue above a nonzero MaxValue is
					// silently ignored.
					if (_MaxValue == 0 || _MaxValue >= value)
					{
						_MinValue = value;
						OnRangeChanged();
					}
				}
			}
		}

		ulong _MaxValue;

		/// <summary>
		/// Determine the maximum value (in base 10) that the user can enter
		/// </summary>
		[ Browsable(true) ]
		[ DefaultValue(0) ]
		[ Category("Format") ]
		[ CLSCompliant(false)]
		[ Description("Determine the maximum value (in base 10) that the user can enter") ]
		public virtual ulong MaxValue
		{
			get { return _MaxValue; }
			set 
			{
				if (_MaxValue != value)
				{
					// A value below MinValue is silently ignored, except 0, which removes the
					// upper limit.
					if (value == 0 || _MinValue <= value)
					{
						_MaxValue = value;
						OnRangeChanged();
					}
				}
			}
		}


		ushort _InputBase = 10;

		/// <summary>
		/// Determine the input base (in base 10) of the input box. It must range 2-36.
		/// </summary>
		[ Browsable(true) ]
		[ Category("Format") ]
		[ Description("Determine the input base (in base 10) of the input box. It must range 2-36.") ]
		[ DefaultValue(10) ]
		[ CLSCompliant(false)]
		public virtual ushort InputBase
		{
			get { return _InputBase; }
			set
			{
				if (_InputBase != value)
				{
					try 
					{ 
						// An invalid radix throws. The catch then leaves the base and text
						// unchanged.
						Radix.CheckValidRadix(value);
						// The value must be read under the old base before switching. Text "11" in
						// base 10 becomes "1011" in base 2.
						ulong oldValue = Value;
						_InputBase = value;
						Value = oldValue;
						this.OnBaseChanged();
					}
					catch {}
				}
			}
		}

		public NumericTextBox()
		{
			ToolTip = "0_LR.Windows.Forms.NumericTextBox.Tooltip";
			Value = 0;
		}

		protected virtual void OnRangeChanged()
		{
			// The early return is sound because the setters keep MinValue ≤ MaxValue whenever
			// MaxValue is nonzero.
			if (Value < MinValue)
			{
				Value = MinValue;
				return;
			}

			if (MaxValue > 0 && Value > MaxValue)
			{
				Value = MaxValue;
			}
		}

		protected virtual void OnBaseChanged()
		{
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// Control characters such as backspace always pass, so editing keys keep working.
			if (Char.IsControl(e.KeyChar)) return;
			if (!Radix.IsValidForRadix(InputBase, e.KeyChar))
				e.Handled = true;
		}

		void SetValidatedValue()
		{
			SetValidatedValue(Text);
		}

		void SetValidatedValue(string text)
		{
			try
			{
				// Built only to validate. The constructor throws on text that is invalid for the
				// base.
				new BigInteger(text, InputBase);
				base.Text = text;
			}
			catch {}
		}


	}

	/// <summary>
	/// The designer for the NumericTextBox control, responsible for hiding 
	/// properties that do not apply to the control at design time.
	/// </summary>
	public class NumericTextBoxDesigner : ControlDesigner
	{
		#region Constructors
		/// <summary>
		/// NumericTextBoxDesigner constructor
		/// </summary>
		public NumericTextBoxDesigner() 
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Remove unnecessary properties of the NumericTextBox control.
		/// </summary>
		protected override void PostFilterProperties(IDictionary Properties)
		{
			// Hidden from the designer's property grid.
			Properties.Remove("BackgroundImage");
			Properties.Remove("Image");
			Properties.Remove("ImageAlign");
			Properties.Remove("ImageIndex");
			Properties.Remove("ImageList");
			Properties.Remove("MaxLength");
			Properties.Remove("PasswordChar");
		}

		#endregion

	}


}
