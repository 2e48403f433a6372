/*
 * Supplies the Visual Basic variant of GeneratorBase. It creates a VB web project, writes a VB
 * dispatch class file into it and generates typed-instance code with the VB generator. It also
 * reports ".vb" as the code extension. AddDispatchClassV finds the project by name, so the project
 * has to exist first, normally through CreateProjectP. The generation methods look the project up
 * by name on each call and take their prefixes, namespaces and base classes from
 * m_genTypedInstParam.
 */
namespace DalteRia.VSNetWizard.Web
{
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;
	using EnvDTE;
	using System.Web.UI.Design;


	/// <summary>
	/// class GeneratorForVB
	/// </summary>
	internal class GeneratorForVB: GeneratorBase
	{

        /// <summary>
		/// Ctor
		/// </summary>
		public GeneratorForVB(
			DTE vsApp, 
			IApplication app, 
			string strHTMLTemplateDir, 
			string strHTMLMetaTemplateFile, 
			ArrayList arrLanguages,
			Utility.GenTypedInstParam genTypedInstParam
			) : base(
			           vsApp, 
				       app, 
					   strHTMLTemplateDir, 
					   strHTMLMetaTemplateFile, 
					   arrLanguages,
					   genTypedInstParam
				     )
		{
			
		}
		

		/// <summary>
		/// One step to create project
		/// </summary>
		/// <param name="strPrjName">used both for input and output</param>
		/// <param name="strPrjFullName">output</param>
		protected override Project CreateProjectP(ref string strPrjName, ref string strPrjFullName)
		{
			// The name arguments are passed by ref, so the caller receives any adjusted project
			// name along with its full name.
			return Utility.CreateWebProject(m_vsApp, ProgramLanguageE.sdVisualBasic, ref strPrjName, ref strPrjFullName);
		}
		

		/// <summary>
		/// Add dispatch class
		/// </summary>
		protected override void AddDispatchClassV(string strPrjName)
		{
			Project project = GetProjectP(strPrjName);

			// The path is derived from the project file's folder. For example,
			// "C:\Web\Proj\Proj.vbproj" becomes "C:\Web\Proj\SCUserDispatch.vb".
			string strFilePath = Path.GetDirectoryName(project.FullName);
			strFilePath = Path.Combine(strFilePath, "SCUserDispatch.vb");
			
			// The code has no Namespace block and does not use strPrjName, so the class lands in
			// whatever root namespace the VB project sets. It inherits from
			// sdfwwebcsnet.SCDispatchASPNet, which the project must reference.
			string strCode = @"' <summary>
' SCUserDispatch: The dispatch class
' </summary>
Public Class SCUserDispatch
    Inherits sdfwwebcsnet.SCDispatchASPNet
    Public Sub New()
        MyBase.New()
    End Sub
End Class";

			// The replace mode is passed to Utility.CreateTextFile, which creates the file the
			// writer is returned for.
			using (StreamWriter file = Utility.CreateTextFile(strFilePath, Utility.ReplaceFileModeE.sdReplaceWithoutAsk))
			{
				file.Write(strCode);
			}

			// The file is added to the project only after the writer has been closed and the
			// content written.
			project.ProjectItems.AddFromFile(strFilePath);
		}


		/// <summary>
		/// generate card typed instance
		/// </summary>
		protected override void GenCardTypedInstanceV(string strPrjName, string strCardName)
		{
			// The flag sent to the generator is true only for TypedInstAndWSAdapter, and existing
			// output files are replaced without asking.
			Utility.GenCardTypedInstance(
				Utility.GetProject(m_vsApp, strPrjName),
				m_genTypedInstParam.m_strCardInstClassPrefix,
				m_genTypedInstParam.m_strGroupInstClassPrefix,
				m_genTypedInstParam.m_strGroupInstPropPrefix,
				m_genTypedInstParam.m_strFieldPropPrefix,
				m_genTypedInstParam.m_strNamespace,
				m_genTypedInstParam.m_strRootNamespace,
				m_genTypedInstParam.m_strCardInstBaseClass,
				m_genTypedInstParam.m_strGroupInstBaseClass,
				new DalteRia.Toolkit.TypedInstanceGenForVB(),
				m_genTypedInstParam.m_eGenType == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter,
				this.m_app.Cards[strCardName],
				Utility.ReplaceFileModeE.sdReplaceWithoutAsk,
				string.Empty,
				true
				);				
		}
		
		
		/// <summary>
		/// generate group typed instance
		/// </summary>
		protected override void GenGroupTypedInstanceV(string strPrjName, string strGroupName)
		{
			// This call passes only the group base class and, compared with the card call, drops
			// the final boolean argument.
			Utility.GenGroupTypedInstance(
				Utility.GetProject(m_vsApp, strPrjName),
				m_genTypedInstParam.m_strCardInstClassPrefix,
				m_genTypedInstParam.m_strGroupInstClassPrefix,
				m_genTypedInstParam.m_strGroupInstPropPrefix,
				m_genTypedInstParam.m_strFieldPropPrefix,
				m_genTypedInstParam.m_strNamespace,
				m_genTypedInstParam.m_strRootNamespace,
				m_genTypedInstParam.m_strGroupInstBaseClass,
				new DalteRia.Toolkit.TypedInstanceGenForVB(),
				m_genTypedInstParam.m_eGenType == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter,
				this.m_app.Groups[strGroupName],
				Utility.ReplaceFileModeE.sdReplaceWithoutAsk,
				string.Empty
				);
		}


		/// <summary>
		/// file extension
		/// </summary>
		protected override string CodeFileExtension
		{
			get
			{
				// The extension includes its leading dot.
				return ".vb";
			}
		}

	}
}
