using System;
using System.Collections;

namespace DALDELIO.Tools {

	/// <summary>
	/// A range consists of two integers, the lower and upper bounds of
	/// a range. There are several ways to specify a range: it could be
	/// 10-20, which would mean range (10, 20). It could be 10 txihc would
	/// mean upper bound would be equal to lower bound, or range (10, 10).
	/// And it could also start with a -, for example -20 which would be
	/// parsed as (0, 20) or left unspecified like 10- which would mean
	/// (10, MaxValue)
	/// </summary>
	public class Range {

		public readonly int Lower;
		public readonly int Upper;

		public static Range[] Parse(string data) {
			ArrayList ranges = new ArrayList();

			// Groups are comma-separated; empty groups such as in "1,,3" are skipped.
			string[] groups = data.Split(new char[]{','});

			if((groups == null) || (groups.Length < 1)) return null;

			foreach(string group in groups) {
				if (group == null) continue;
				if (StdLib.IsNullOrEmpty(group) == true) continue;

				string[] bounds = group.Split(new char[]{'-'});
				if((bounds == null) || (bounds.Length < 1)) continue;

				int Min = 0;
				int Max = Int32.MaxValue;

				// An empty lower bound, as in "-20", keeps 0; an empty upper bound, as in "10-",
				// keeps Int32.MaxValue.
				if(StdLib.IsNullOrEmpty(bounds[0]) == false) {
					// Non-numeric text throws FormatException from Int32.Parse; Lower is not
					// checked against Upper, and parts after a second dash are ignored.
					Min = Int32.Parse(bounds[0]);
				}

				if(bounds.Length == 1) {
					Max = Min;
				} else if(StdLib.IsNullOrEmpty(bounds[1]) == false) {
					Max = Int32.Parse(bounds[1]);
				}

				ranges.Add(new Range(Min, Max));
			}

			// Returns null rather than an empty array when no group produced a range.
			if(ranges.Count < 1) return null;

			Range[] bounds2 = new Range[ranges.Count];

			for(int i=0; i<bounds2.Length; i++) {
				bounds2[i] = (Range)ranges[i];
			}

			return bounds2;
		}

		// Constructors

		public Range(int min, int max) {
			Lower = min;
			Upper = max;
		}

	}
}
