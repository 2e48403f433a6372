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

namespace DalteRia.Tests
{
	using System.Collections.Specialized;
	using System.IO;
	using System.Web.UI;
	using DalteRia.Toolkit;

	/// <summary>The ASP.NET field controls (W1).</summary>
	[Collection("runtime")]
	public class WebControlTests
	{
		[Fact]
		public void FldTextBoxRendersTheValueAndTakesAPostedValueBack()
		{
			Application app = Sample.Start();
			Sample.Customers(app);
			var txt = new DalteRia.Toolkit.Web.FldTextBox { ID = "txtName", FieldFullName = new FldFullName("CUSTOMER", "NAME") };
			var html = new StringWriter();
			txt.RenderControl(new HtmlTextWriter(html));
			Assert.Contains("value=\"Ada Lovelace\"", html.ToString());

			((IPostBackDataHandler)txt).LoadPostData("txtName", new NameValueCollection { { "txtName", "Ada King" } });
			Assert.Equal("Ada King", app.Field("CUSTOMER", "NAME").Value);
		}
	}
}
