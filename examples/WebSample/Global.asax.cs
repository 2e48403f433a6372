/*
 * The web sample: its runtime is started once for the site, on the sample repository named by
 * DALTERIA_REPOSITORY.
 */
using System;

namespace WebSample
{
	public class Global : System.Web.HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			DalteRia.Application app = DalteRia.Application.Create();
			if (app.Init("DEMO", "ORDERS", "SAMPLE", "web", "", DalteRia.LanguageCode.Neutral, 0) != 0)
				throw new ApplicationException("The sample program could not start: is DALTERIA_REPOSITORY the sample repository?");
		}
	}
}
