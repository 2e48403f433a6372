/*
 * Generates the PRODUCT group's web-service class and checks that it declares WSPRODUCT and, for
 * every field, its name followed by a brace.
 */
using DalteRia.Toolkit.Web;
using Xunit;

namespace DalteRia.Tests
{
	/// <summary>The web-service adapter generator (D2).</summary>
	[Collection("runtime")]
	public class WebGeneratorTests
	{
		[Fact]
		public void WebServicesGenForCSWritesAClassWithAPropertyPerField()
		{
			Application app = Sample.Start();
			Group grp = app.Groups["PRODUCT"];
			string code = new WebServicesGenForCS().GenerateGroupClass(grp, 4, "", "");
			Assert.Contains("public class WSPRODUCT", code);
			foreach (Field fld in grp.Fields)
				Assert.Contains(" " + fld.Name + " {", code);
		}
	}
}
