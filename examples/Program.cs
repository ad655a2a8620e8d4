using System;
using DALDELIO;
using NAop;

namespace Examples
{
	/// <summary>
	/// A class whose virtual methods a NAop proxy can intercept.
	/// </summary>
	public class Greeter
	{
		public virtual string Hello(string name) { return "Hello, " + name; }
	}

	/// <summary>
	/// An aspect that prints each call it sees, before and after it runs.
	/// </summary>
	public class PrintCalls : IAspect
	{
		public void BeforeInvoke(IAopContext c) { Console.WriteLine("before " + c.Method.Name); }
		public void AfterInvoke(IAopContext c) { Console.WriteLine("after " + c.Method.Name + " -> " + c.ReturnValue); }
	}

	public static class Program
	{
		public static void Main()
		{
			// DALDELIO: a Gregorian date in the French Republican calendar, and back
			FrenchRepublicanCalendarDate d = FrenchRepublicanCalendarDate.FromGregorianDay(1794, 7, 27);
			Console.WriteLine("{0} {1} an {2} = {3:yyyy-MM-dd}", d.Day, d.MonthName, d.Year, (DateTime)d);

			// NAop: a proxy whose aspect runs around each virtual call (the constructor's too)
			Greeter g = (Greeter)AopFactory.Create(typeof(Greeter), new AopAspectCollection { new PrintCalls() });
			Console.WriteLine(g.Hello("world"));
		}
	}
}
