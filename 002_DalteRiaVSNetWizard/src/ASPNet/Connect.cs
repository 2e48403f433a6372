namespace DalteRia.VSNetWizard.ASPNet
{
	using System;
	using System.Runtime.InteropServices;
	using EnvDTE;

	/// <summary>
	/// The ASP.NET wizard's entry point, as a .vsz runs it: CustomParams give the language
	/// (LANGUAGE = CS|VB) and the mode (TYPE = APPLICATION for a new site, else an item).
	/// </summary>
	[GuidAttribute(Global.ASPNET_WIZARD_GUID)]
	[ProgId(Global.ASPNET_WIZARD_PRGID)]
	public class Connect : IDTWizard
	{
		public void Execute(Object vsApp, IntPtr hwndOwner, ref Object[] ContextParams, ref Object[] CustomParams, ref wizardResult retval)
		{
			ProgramLanguageE progLanguage = CustomParams[0].ToString().IndexOf("LANGUAGE = VB") != -1 ? ProgramLanguageE.sdVisualBasic : ProgramLanguageE.sdCSharp;
			GenerationModeE generationMode = CustomParams[1].ToString().IndexOf("TYPE = APPLICATION") != -1 ? GenerationModeE.sdApplication : GenerationModeE.sdItem;
			string strPrjDir = (generationMode == GenerationModeE.sdApplication ? ContextParams[2] : ContextParams[3]).ToString();
			using (frmMain frmMain = new frmMain(vsApp as DTE, ContextParams[1].ToString(), strPrjDir, progLanguage, generationMode))
			{
				frmMain.ShowDialog();
			}
		}
	}
}
