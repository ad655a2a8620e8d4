using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DALDELIO;
using DALDELIO.IO;
using DALDELIO.Mado;
using DALDELIO.Mathematics;
using DALDELIO.Mathematics.Algebra;
using DALDELIO.Mathematics.UnitSystems;
using DALDELIO.Tools.AOP;
using DALDELIO.Tools.Printing;
using DALDELIO.Tools.Tracing;
using iTextSharp.text;
using iTextSharp.text.pdf;
using NAop;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class Calc
	{
		public virtual int Add(int a, int b) { return a + b; }
		public virtual int Mul(int a, int b) { return a * b; }
		public virtual char Initial(string s) { return s[0]; }
	}

	public interface IGreeter { string Greet(); }
	public sealed class EnGreeter : IGreeter { string word = "hello"; public string Greet() { return word; } }
	public sealed class FrGreeter : IGreeter { public string Greet() { return "bonjour"; } }
	public sealed class DeGreeter : IGreeter { string IGreeter.Greet() { return "hallo"; } }

	public class LibraryTests
	{
		[Fact]
		public void ExamplesPrintWhatTheReadmeSays()
		{
			Assert.Equal("9 Thermidor an II = 1794-07-27\nbefore .ctor\nafter .ctor -> \nbefore Hello\nafter Hello -> Hello, world\nHello, world\n",
				Run.Program("Examples"));
		}

		[Fact]
		public void AopXmlFactoryTracesTheMethodsNamedBesideTheAssembly()
		{
			string dll = new Uri(typeof(Calc).Assembly.CodeBase).LocalPath;
			string xml = "<Aspects><AspectAssembly Name='" + typeof(BaseFilter).Assembly.Location
				+ "'/><AspectClass Name='DALDELIO.Tools.AOP.BaseMethodCallsFilter'/><CrosscutClass Name='"
				+ typeof(Calc).FullName + "'><PointMethod Name='Add'/>";
			File.WriteAllText(dll + ".xml", xml + "</CrosscutClass><CrosscutClass Name='Nowhere' Enable='false'><PointMethod Name='Mul'/></CrosscutClass></Aspects>");
			string dir = Run.TempDir(), log = Path.Combine(dir, "2024-05-06 101112.log"), cfg = Path.Combine(dir, "a.config");
			File.WriteAllText(cfg, "<configuration><lr><tracer trace='true'><listeners><listener type='DALDELIO.Tools.Tracing.TextFileListener'>"
				+ "<options><option name='fname' value='" + log + "'/></options></listener></listeners></tracer></lr></configuration>");
			Shared.Config.Update(cfg);
			var calc = (Calc)AopXmlFactory.Create(typeof(Calc));
			Assert.Equal(6, calc.Mul(2, 3));
			Assert.Equal(5, calc.Add(2, 3));
			File.WriteAllText(dll + ".xml", xml + "<PointMethod Name='Mul'/></CrosscutClass></Aspects>");
			System.Threading.Thread.Sleep(1000);
			for (int i = 0; i < 100 && NAop.AopConfiguration.AspectConfig.GetAspects(typeof(Calc).GetMethod("Mul")).Count == 0; i++)
				System.Threading.Thread.Sleep(50);
			using (new FileStream(dll + ".xml", FileMode.Open, FileAccess.Read, FileShare.None))
				Assert.Equal(3, calc.Add(1, 2));
			File.WriteAllText(cfg, "<configuration><lr><tracer/></lr></configuration>");
			Shared.Config.Update(cfg);
			var lines = new LogFile(log) { ParseLines = true }.Lines.Where(l => l.Text.Contains("Calc.")).ToArray();
			Assert.Equal(new[] { "TRACE", "TRACE", "TRACE", "TRACE" }, lines.Select(l => l.Type));
			Assert.EndsWith("Enter ProofsAndAlgorithms.Tests.Calc.Add(2, 3)", lines[0].Text.Trim());
			Assert.EndsWith("Leave ProofsAndAlgorithms.Tests.Calc.Add", lines[1].Text.Trim());
			Assert.EndsWith("Enter ProofsAndAlgorithms.Tests.Calc.Add(1, 2)", lines[2].Text.Trim());
			Assert.EndsWith("Leave ProofsAndAlgorithms.Tests.Calc.Add", lines[3].Text.Trim());
			// Threads that look up aspects while the file is reread each get the whole list.
			File.WriteAllText(dll + ".xml", xml + string.Concat(Enumerable.Repeat("<PointMethod Name='Initial'/>", 300)) + "</CrosscutClass></Aspects>");
			bool done = false;
			var readers = Enumerable.Range(0, 6).Select(i => System.Threading.Tasks.Task.Run(() =>
			{
				while (!done)
					Assert.Equal(300, NAop.AopConfiguration.AspectConfig.GetAspects(typeof(Calc).GetMethod("Initial")).Count);
			})).ToArray();
			for (int n = 0; n < 40; n++, System.Threading.Thread.Sleep(50))
				File.SetLastWriteTime(dll + ".xml", DateTime.Now.AddSeconds(n));
			done = true;
			System.Threading.Tasks.Task.WaitAll(readers);
		}

		[Fact]
		public void MadoMgrRunsDatastoreQueriesOnMariaDB()
		{
			string cfg = Path.Combine(Run.TempDir(), "db.xml");
			File.WriteAllText(cfg, @"<database><connections default='main'>
				<connection name='main' type='mysql' pool-size='2'
					connect-str='Server=127.0.0.1;Port=43306;Database=pa;Uid=pa;Pwd=pa;SslMode=Disabled'/></connections>
				<datastores><datastore name='people'><query name='byCity' type='select'>
					<sql>select name, age from person where city = '${city}' order by name</sql>
					<parameter name='city' data='${town}'/></query></datastore></datastores></database>");
			var mgr = new MadoMgr(cfg);
			mgr.ExecuteDirectNonQuery("drop table if exists person");
			mgr.ExecuteDirectNonQuery("create table person (name varchar(20), city varchar(20), age int)");
			mgr.ExecuteDirectNonQuery("insert into person values ('Zoe', 'Lyon', 40), ('Ann', 'Lyon', 30), ('Bob', 'Nice', 20)");
			var names = new List<string>();
			using (IDataReader r = mgr.Execute("people", "byCity", "town", "Lyon"))
				while (r.Read()) names.Add(r.GetString(0));
			Assert.Equal(new[] { "Ann", "Zoe" }, names);
			var row = MadoLib.GetRow(mgr, "people", "byCity", "town", "Nice");
			Assert.Equal("Bob", row["name"]);
			Assert.Equal(20, Convert.ToInt32(row["age"]));
			using (IDataReader r = mgr.Execute("people", "byCity", "town", "x' or 'a' = 'a"))
				Assert.False(r.Read());
			Assert.Throws<MadoxNoDatastore>(() => mgr.Execute("none", "byCity"));
		}

		[Fact]
		public void AopProxiesOfTwoSealedClassesCallEachTheirOwnMethod()
		{
			var en = (IGreeter)NAop.AopFactory.Create(typeof(EnGreeter), new NAop.AopAspectCollection());
			var fr = (IGreeter)NAop.AopFactory.Create(typeof(FrGreeter), new NAop.AopAspectCollection());
			Assert.Equal("hello", en.Greet());
			Assert.Equal("bonjour", fr.Greet());
			Assert.Equal("hello", ((IGreeter)NAop.AopFactory.CreateByHandle(typeof(EnGreeter), null)).Greet());
			Assert.Equal("hallo", ((IGreeter)NAop.AopFactory.CreateByHandle(typeof(DeGreeter), null)).Greet());
			Assert.Equal("hallo", ((IGreeter)NAop.AopFactory.Create(typeof(DeGreeter), new NAop.AopAspectCollection())).Greet());
			Assert.Equal('x', ((Calc)NAop.AopFactory.Create(typeof(Calc), new NAop.AopAspectCollection())).Initial("xy"));
		}

		[Fact]
		public void OlderMadoCopiesAreBuilt()
		{
			Assert.Equal(DALDELIO.Mado.Config.SqlTypes.Execute, DALDELIO.Mado.Config.SqlLib.FromName("Execute"));
			Assert.Equal("user", new DALDELIO.Mado.Config.SqlParameter("u", "${user}").ReferencedName);
			Assert.True(typeof(DALDELIO.Mado.Factory.MadoFactory).IsInterface);
		}

		[Fact]
		public void PdfWrittenThroughTheWatchdogsHasPageNumbersAndContents()
		{
			var prm = new DocumentParameters { OutputFile = Path.Combine(Run.TempDir(), "doc.pdf") };
			using (var fs = File.Create(prm.OutputFile))
			{
				var doc = new Document(prm.PageArea, prm.PrintPageMarginLeft, prm.PrintPageMarginRight, prm.PrintPageMarginTop, prm.PrintPageMarginBottom);
				var writer = PdfWriter.GetInstance(doc, fs);
				writer.PageEvent = new PdfPageEventWatchdog(prm);
				doc.AddDocListener(new PdfDocumentWatchdog(doc));
				doc.Open();
				doc.Add(new Chapter(new Paragraph("Intro"), 1));
				prm.NewPage(doc);
				doc.Add(new Chapter(new Paragraph("Results"), 2));
				prm.NewPage(doc);
				prm.TOC.Render(doc, writer);
				doc.Close();
			}
			var reader = new PdfReader(prm.OutputFile);
			Assert.Equal(3, reader.NumberOfPages);
			for (int p = 1; p <= 3; p++)
				Assert.Contains("( " + p + " / )Tj", Encoding.ASCII.GetString(reader.GetPageContent(p)));
			string toc = Encoding.ASCII.GetString(reader.GetPageContent(3));
			Assert.Contains("Intro", toc);
			Assert.Contains("Results", toc);
			var total = Enumerable.Range(1, reader.XrefSize - 1).Select(reader.GetPdfObject).OfType<PrStream>();
			Assert.Contains(total, s => Encoding.ASCII.GetString(PdfReader.GetStreamBytes(s)).Contains("(3)Tj"));
		}

		[Fact]
		public void RijndaelStreamsGiveTheBytesBack()
		{
			byte[] data = Encoding.UTF8.GetBytes(new string('x', 1000) + "end");
			byte[] enc = ((MemoryStream)new RijndaelStreams("secret").Encrypt(new MemoryStream(data))).ToArray();
			Assert.Equal(data, ((MemoryStream)new RijndaelStreams("secret").Decrypt(new MemoryStream(enc))).ToArray());
			Assert.ThrowsAny<Exception>(() => new RijndaelStreams("other").Decrypt(new MemoryStream(enc)));
		}

		[Fact]
		public void FrenchRepublicanDatesStartOnTheEquinoxAndEndWithSansculotides()
		{
			FrenchRepublicanCalendarDate d = new DateTime(1793, 9, 21);
			Assert.True(d.IsSansculotide);
			Assert.Equal("5 Jour des récompenses", d.Day + " " + d.DayName);
			Assert.Equal(new DateTime(1792, 9, 22), (DateTime)FrenchRepublicanCalendarDate.FromRepublicanDay(1, FrenchRepublicanCalendarMonth.Vendémiaire, 1));
		}

		[Fact]
		public void NumbersAndUnitsComputeOnAFewValues()
		{
			BigDecimal a = new BigDecimal("1.25"), b = new BigDecimal("0.5");
			Assert.Equal("1.75 0.625 2.5", (a + b) + " " + (a * b) + " " + (a / b));
			Complex z = new Complex(1, 2) * new Complex(3, -1), w = new Complex(1, 2) / new Complex(3, -1);
			Assert.Equal(new[] { 5, 5, 0.1, 0.7 }, new[] { z.Re, z.Im, w.Re, w.Im }.Select(v => Math.Round(v, 12)));
			Quaternion q = new Quaternion(1, 2, 3, 4) * new Quaternion(5, 6, 7, 8);
			Assert.Equal(new double[] { -60, 12, 30, 24 }, new[] { q.A, q.B, q.C, q.D });
			Assert.Equal(72, new DocumentParameters().CmToPoint(2.54), 4);
			Assert.Equal(100, UomAngleConverter.Convert(UomAngle.Degree, UomAngle.Grade, 90), 9);
			Assert.Equal(12.3456, UomAngleConverter.DegreesMSToDegrees(12.204416), 9);
			Assert.Equal(new Rational(3, 2), new RationalTypeConverter().ConvertFrom(1.5));
		}

		[Fact]
		public void MatrixSolvesThroughLUAndQR()
		{
			Matrix m = new double[,] { { 2, 1, 1 }, { 4, -6, 0 }, { -2, 7, 2 } }, rhs = new Matrix(new double[] { 5, -2, 9 });
			foreach (MatrixFactorization f in new MatrixFactorization[] { new LUMatrixFactorization(m), new QRMatrixFactorization(m) })
			{
				Matrix x = f.Solve(rhs);
				Assert.Equal(new double[] { 1, 1, 2 }, new[] { x[0, 0], x[1, 0], x[2, 0] }.Select(v => Math.Round(v, 9)));
			}
			Matrix a = new double[,] { { 1, 2, 3 }, { 2, 4, 5 }, { 3, 6, 7 } };
			QRMatrixFactorization qr = new QRMatrixFactorization(a);
			Assert.Equal(a, qr.Q * qr.R);
		}
	}
}
