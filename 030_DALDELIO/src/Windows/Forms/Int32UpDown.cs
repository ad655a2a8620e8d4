/*
 * Wraps NumericUpDown so callers read and write Value, Minimum and Maximum as int, casting to and
 * from the decimal the base keeps. Typed input is limited to backspace, minus and the ten digits,
 * and the typed text is validated when focus leaves.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace DALDELIO.Windows.Forms
{
    [ToolboxItem(true)]
    [Description(@"Integer based up/down control")]	
    public class Int32UpDown : NumericUpDown
    {
        public Int32UpDown()
        {
            // With zero decimal places the shown text stays whole, which matches the int casts
            // below.
            DecimalPlaces = 0;
        }

        public new int Value
        {
            // The decimal-to-int cast drops any fraction toward zero, so 2.7 reads as 2.
            get { return (int)base.Value; }
            set { base.Value = (decimal)value; }
        }

        public new int Maximum
        {
            get { return (int)base.Maximum; }
            set { base.Maximum = (decimal)value; }
        }

        public new int Minimum
        {
            get { return (int)base.Minimum; }
            set { base.Minimum = (decimal)value; }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // Codes 8, 45 and 48 to 57 are backspace, minus and the digits 0 to 9. Any other
                // key is marked handled and never reaches the base.
                case (char)8: case (char)45: 
                case (char)48: case (char)49: case (char)50: case (char)51: case (char)52:
                case (char)53: case (char)54: case (char)55: case (char)56: case (char)57:
                    e.Handled = false;
                    base.OnKeyPress(e);
                    break;

                default:
                    e.Handled = true;
                    break;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // This commits typed text into Value before leave handlers run, so a number typed
            // without pressing Enter is kept.
            this.ValidateEditText();
            base.OnLeave(e);
        }
    }

}
