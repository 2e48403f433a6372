/*
 * Supplies the C# variant of GeneratorBase. It creates a C# web project, writes a dispatch class
 * source file into it and generates typed-instance code with the C# generator. It also reports
 * ".cs" as the code extension. AddDispatchClassV looks up an existing project by name, so
 * CreateProjectP must have produced that project first. Each generation method finds the project
 * again by name and reads shared settings from m_genTypedInstParam.
 */
namespace DalteRia.VSNetWizard.Web
{
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;
	using EnvDTE;
	using System.Web.UI.Design;



	/// <summary>
	/// class GeneratorForCS
	/// </summary>
	internal class GeneratorForCS: GeneratorBase
	{

        /// <summary>
		/// Ctor
		/// </summary>
		public GeneratorForCS(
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
			// Both names are passed by ref, so Utility may change the project name and fills in
			// the full name for the caller.
			return Utility.CreateWebProject(m_vsApp, ProgramLanguageE.sdCSharp, ref strPrjName, ref strPrjFullName);
		}
		

		/// <summary>
		/// Add dispatch class
		/// </summary>
		protected override void AddDispatchClassV(string strPrjName)
		{
			Project project = GetProjectP(strPrjName);

			// The file is placed beside the project file. For example, a FullName of
			// "C:\Web\Proj\Proj.csproj" gives "C:\Web\Proj\SCUserDispatch.cs".
			string strFilePath = Path.GetDirectoryName(project.FullName);
			strFilePath = Path.Combine(strFilePath, "SCUserDispatch.cs");
			
			// The project name is spliced in as the namespace, so it has to be a valid C#
			// namespace. The class derives from sdfwwebcsnet.SCDispatchASPNet, so the project
			// needs that reference to compile.
			string strCode = @"using System;

namespace " + strPrjName + @"
{
    /// <summary>
    /// SCUserDispatch: The dispatch class
    /// </summary>
    public class SCUserDispatch : sdfwwebcsnet.SCDispatchASPNet
    {
        public SCUserDispatch()
        {
        }
    }
}";

			// File.CreateText overwrites an existing file of the same name without prompting.
			using(StreamWriter file = File.CreateText(strFilePath))
			{
				file.Write(strCode);
			}
			
			// The file has to be written to disk before AddFromFile can add it to the project.
			project.ProjectItems.AddFromFile(strFilePath);
		}


		/// <summary>
		/// generate card typed instance
		/// </summary>
		protected override void GenCardTypedInstanceV(string strPrjName, string strCardName)
		{
			// The adapter flag is true only when m_eGenType is TypedInstAndWSAdapter. Existing
			// files are replaced without asking. A missing card name depends on how the Cards
			// indexer behaves.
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
				new DalteRia.Toolkit.TypedInstanceGenForCS(),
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
			// Unlike the card call, this one passes no card base class and no trailing boolean.
			Utility.GenGroupTypedInstance(
				Utility.GetProject(m_vsApp, strPrjName),
				m_genTypedInstParam.m_strCardInstClassPrefix,
				m_genTypedInstParam.m_strGroupInstClassPrefix,
				m_genTypedInstParam.m_strGroupInstPropPrefix,
				m_genTypedInstParam.m_strFieldPropPrefix,
				m_genTypedInstParam.m_strNamespace,
				m_genTypedInstParam.m_strRootNamespace,
				m_genTypedInstParam.m_strGroupInstBaseClass,
				new DalteRia.Toolkit.TypedInstanceGenForCS(),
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
				// Includes the leading dot, ready to append to a file name.
				return ".cs";
			}
		}

	}

}
