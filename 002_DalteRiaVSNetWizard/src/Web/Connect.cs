/*
 * Hosts the Visual Studio wizard entry point. Execute reads the language and the generation mode
 * from the custom parameters and picks one of two context parameters. It then passes both choices
 * to frmMain and shows that form modally.
 */
namespace DalteRia.VSNetWizard.Web
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Web;
	using EnvDTE;
	using EnvDTE80;
	using Microsoft.VisualStudio.CommandBars;
	using Microsoft.Win32;
	
	/// <summary>
	/// Implementation class for asp.net web wizard
	/// </summary>
	[GuidAttribute("A510F8E1-177A-4704-9F7D-37D40F7BFE6E"), ProgId("DalteRiaWebWizard72.Connect")]
	public class Connect : IDTWizard
	{

        /// <summary>
		/// Ctor
		/// </summary>
		public Connect()
		{
		}
		
		/// <summary>
		/// Main execute point
		/// </summary>
		public void Execute(Object vsApp, IntPtr hwndOwner, ref Object[] ContextParams, ref Object[] CustomParams, ref wizardResult retval)
		{
		
		

			// get language information

	        frmMain frmMain;
	        // CustomParams[0] must be present. The match is exact and case-sensitive, so any text
	        // other than "LANGUAGE = VB", such as "LANGUAGE=VB", falls back to C#.
	        string strCustomParams = CustomParams[0].ToString();
	        ProgramLanguageE progLanguage;
	        if(strCustomParams.IndexOf("LANGUAGE = VB") != -1)
	        {
		        progLanguage = ProgramLanguageE.sdVisualBasic;
	        }
	        else 
	        {
		        progLanguage = ProgramLanguageE.sdCSharp;
	        }
	        
	        // get generation mode information
	        
	        GenerationModeE generationMode;
	        strCustomParams = CustomParams[1].ToString();
	        // The same exact match applies here: anything but "TYPE = APPLICATION" selects item
	        // mode.
	        if(strCustomParams.IndexOf("TYPE = APPLICATION") != -1)
			{
     		  	generationMode = GenerationModeE.sdApplication;
	        }
	        else
	        {
		        generationMode = GenerationModeE.sdItem;
	        }
	        
			// Both modes pass ContextParams[1]. The application mode then takes ContextParams[2],
			// while the item mode takes ContextParams[3], so that index must exist in the item
			// case.
			if (generationMode == GenerationModeE.sdApplication)
			{
				frmMain = new frmMain(vsApp as DTE, ContextParams[1].ToString(), ContextParams[2].ToString(), progLanguage, generationMode);
			}
			else
			{
  				frmMain = new frmMain(vsApp as DTE, ContextParams[1].ToString(), ContextParams[3].ToString(), progLanguage, generationMode);			
			}

			// The using block disposes the form once the modal dialog closes.
			using (frmMain)
			{
				frmMain.ShowDialog();
			}
		}
	}

}
