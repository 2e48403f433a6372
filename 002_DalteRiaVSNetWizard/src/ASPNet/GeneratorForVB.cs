/*
 * Builds the Visual Basic flavour of an ASP.NET web project and matches the C# generator step for
 * step except for language-specific parts. It creates the web project with sdVisualBasic, removes
 * the Styles.css and Global.asax items, and reports ".vb" as the code-behind extension. Typed
 * entity code for cards and data groups goes into App_Code through a VB code generator. Everything
 * it reads comes from GeneratorBase fields set by the forwarded constructor arguments.
 */
using System.Windows.Forms;
using EnvDTE;

using DalteRia;
using DalteRia.Toolkit;
using Microsoft.VisualStudio.TemplateWizard;


namespace DalteRia.VSNetWizard.ASPNet
{
	/// <summary>
	/// 用于生成 VB 版 ASP.NET 工程。
	/// </summary>
	internal class GeneratorForVB: GeneratorBase
	{
		/// <summary>
		/// 构造函数。
		/// </summary>
		/// <param name="vsApp">VS.NET 应用程序对象。</param>
		/// <param name="app">应用程序结构。</param>
		/// <param name="genTypedInstParam">生成类型化业务实体及WEBSERVICE通讯适配器的参数。</param>
		/// <param name="strTemplFileName">模板文件名。</param>
		/// <param name="eReplaceMode">替换方案。</param>
		public GeneratorForVB(EnvDTE.DTE vsApp, IApplication app, 
			Utility.GenTypedInstParam genTypedInstParam, 
			string strTemplFileName, 
			Utility.ReplaceFileModeE eReplaceMode): 
			base(vsApp, app, genTypedInstParam, strTemplFileName, eReplaceMode)
		{
		}
		
		/// <summary>
		/// 创建工程。
		/// </summary>
		/// <param name="strPrjName">工程名。</param>
		/// <param name="strPrjFullName">工程全名。</param>
		/// <returns>返回工程对象。</returns>
		protected override EnvDTE.Project CreateProject(ref string strPrjName, ref string strPrjFullName)
		{
			//调用公共的工程创建动作。
			EnvDTE.Project prj = Utility.CreateWebProject(m_vsApp, ProgramLanguageE.sdVisualBasic, ref strPrjName, ref strPrjFullName);

			//删除不需要的文件。
			Utility.DeleteProjectItem(prj, "Styles.css");
			// These deletions need the project object returned by CreateWebProject, so they must
			// run after it. The ref name arguments let CreateWebProject pass an adjusted project
			// name back to the caller.
			Utility.DeleteProjectItem(prj, "Global.asax");

			//返回工程。
			return prj;
		}

		/// <summary>
		/// The code-behind extension is ".vb" here; together with sdVisualBasic and
		/// TypedInstanceGenForVB it is what separates this class from the C# generator.
		/// </summary>
		protected override string CodeBehindExtension
		{
			get
			{
				return ".vb";
			}
		}

		/// <summary>
		/// 生成卡片类型化业务实体及WEBSERVICE通讯适配器。
		/// </summary>
		/// <param name="strPrjName">工程名。</param>
		/// <param name="strCardName">卡片名。</param>
		protected override void GenCardTypedInstance(string strPrjName, string strCardName)
		{
			// Generated files go into the ASP.NET App_Code folder, which is compiled
			// automatically. The web service adapter flag is true only for the
			// TypedInstAndWSAdapter generation type. The card comes from m_app.Cards by name, and
			// only this card call passes the card base class and a trailing true.
			string strProjFolder = "App_Code";

			//调用公用的方法实现。
			Utility.GenCardTypedInstance(Utility.GetProject(m_vsApp, strPrjName), 
				m_genTypedInstParam.m_strCardInstClassPrefix, 
				m_genTypedInstParam.m_strGroupInstClassPrefix, 
				m_genTypedInstParam.m_strGroupInstPropPrefix, 
				m_genTypedInstParam.m_strFieldPropPrefix, 
				m_genTypedInstParam.m_strNamespace,
				m_genTypedInstParam.m_strRootNamespace,
				m_genTypedInstParam.m_strCardInstBaseClass, 
				m_genTypedInstParam.m_strGroupInstBaseClass, 
				new TypedInstanceGenForVB(), 
				m_genTypedInstParam.m_eGenType == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter,
				m_app.Cards[strCardName], m_eReplaceFileMode, strProjFolder, true);
		}

		/// <summary>
		/// 生成基础数据业务组类型化业务实体及WEBSERVICE通讯适配器。
		/// </summary>
		/// <param name="strPrjName">工程名。</param>
		/// <param name="strGroupName">基础数据业务组名。</param>
		protected override void GenGroupTypedInstance(string strPrjName, string strGroupName)
		{
			// Group counterpart of the card call. The group is looked up in m_app.Groups by name,
			// and no card base class or trailing flag is passed. The output folder is the same
			// App_Code, and a new TypedInstanceGenForVB produces the VB code.
			string strProjFolder = "App_Code";

			//调用公用的方法实现。
			Utility.GenGroupTypedInstance(Utility.GetProject(m_vsApp, strPrjName), 
				m_genTypedInstParam.m_strCardInstClassPrefix, 
				m_genTypedInstParam.m_strGroupInstClassPrefix, 
				m_genTypedInstParam.m_strGroupInstPropPrefix, 
				m_genTypedInstParam.m_strFieldPropPrefix, 
				m_genTypedInstParam.m_strNamespace,
				m_genTypedInstParam.m_strRootNamespace,
				m_genTypedInstParam.m_strGroupInstBaseClass, 
				new TypedInstanceGenForVB(),
				m_genTypedInstParam.m_eGenType == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter,
				m_app.Groups[strGroupName], m_eReplaceFileMode, strProjFolder);
		}
	}
}
