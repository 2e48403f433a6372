/*
 * Gives each test its own copy of the sample repository and a runtime started on it. Dir walks up
 * from the test assembly's folder to the first folder that holds examples/Sample. Copy copies that
 * folder's top-level files, except .db files, into a new temp folder. Start resets the runtime,
 * points DALTERIA_REPOSITORY at a fresh copy and inits an Application, failing on any nonzero
 * code. Customers and Count read through that application.
 */
using System;
using System.IO;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>Starts the sample program on a fresh copy of examples/Sample.</summary>
	static class Sample
	{
		public static string Dir
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				// Each pass moves one folder up; if no ancestor holds the folder, GetDirectoryName
				// eventually returns null and Path.Combine throws.
				while (!Directory.Exists(Path.Combine(dir, "examples", "Sample")))
					dir = Path.GetDirectoryName(dir);
				return Path.Combine(dir, "examples", "Sample");
			}
		}

		public static string Copy()
		{
			string to = Path.Combine(Path.GetTempPath(), "dalteria-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(Dir))
				if (!f.EndsWith(".db"))
					File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			return to;
		}

		public static Application Start(LanguageCode language = LanguageCode.Neutral)
		{
			Application.Reset(null);
			Environment.SetEnvironmentVariable("DALTERIA_REPOSITORY", Copy());
			Application app = Application.Create();
			Assert.Equal(0, app.Init("DEMO", "ORDERS", "SAMPLE", "demo", "", language, 0));
			return app;
		}

		/// <summary>The CUSTOMERS card read from the database.</summary>
		public static CardInstance Customers(Application app)
		{
			CardInstance cinst = app.Cards["CUSTOMERS"].CardInstances.Add();
			Assert.Equal(0, cinst.ReadFromDb(false));
			return cinst;
		}

		/// <summary>The number a counting query gives, its marker set to the value.</summary>
		public static int Count(Application app, string sql, string marker, string value)
		{
			SqlCommand cmd = app.DataConnection.SqlCommands.Open(sql, SqlOptimization.Fastest);
			cmd.SetParameterValue(marker, value, FieldType.sdFTString);
			SqlCursor cur = null;
			cmd.Execute(ref cur);
			cur.Next();
			return int.Parse(cur.GetColumnValue(0));
		}
	}
}
