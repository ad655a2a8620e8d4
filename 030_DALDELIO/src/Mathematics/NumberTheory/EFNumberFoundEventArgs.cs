/*
 * Carries the step and value of one found term, plus a settable Cancel flag that starts false.
 */
using System;

namespace DALDELIO.Mathematics.NumberTheory
{
	public class EFNumberFoundEventArgs : EventArgs
	{
		public bool Cancel { get; set; }

		public int Step { get; private set; }
		public BigInteger Number { get; private set; }

		public EFNumberFoundEventArgs(int step, BigInteger number)
		{
			this.Step = step;
			this.Number = number;
			this.Cancel = false;
		}
	}
}
