using System;
using System.IO;
using DalteRia;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>Points the runtime at examples/Sample and starts the sample program.</summary>
	static class Sample
	{
		public static string Dir
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!Directory.Exists(Path.Combine(dir, "examples", "Sample")))
					dir = Path.GetDirectoryName(dir);
				return Path.Combine(dir, "examples", "Sample");
			}
		}

		public static Application Start(LanguageCode language = LanguageCode.Neutral)
		{
			Environment.SetEnvironmentVariable("DALTERIA_REPOSITORY", Dir);
			Application app = Application.Create();
			Assert.Equal(0, app.Init("DEMO", "ORDERS", "SAMPLE", "demo", "", language, 0));
			return app;
		}
	}
}
