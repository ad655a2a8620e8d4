/*
 * Event data that carries a step number and the Rational approximation reached at that step; only
 * the constructor sets them, because both setters are private.
 */
using System;

namespace DALDELIO.Mathematics
{
	/// <summary>
	/// Summary description for BISqrtStepEventArgs.
	/// </summary>
	public class BISqrtStepEventArgs : EventArgs
	{
		private int _Step;
		public int Step { 
			get { return _Step; } 
			private set { _Step = value; } 
		}

		private Rational _Approximation;
		public Rational Approximation { 
			get { return _Approximation; } 
			private set { _Approximation = value; } 
		}

		public BISqrtStepEventArgs(int step, Rational approx)
		{
			Step = step;
			Approximation  = approx;
		}

	}
}
