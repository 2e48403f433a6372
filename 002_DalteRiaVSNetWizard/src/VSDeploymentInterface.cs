namespace DalteRia.VSNetWizard
{
	using EnvDTE;
	using EnvDTE80;
	using VSLangProj;
	using Microsoft.VisualStudio.TemplateWizard;
	using DalteRia.Toolkit;

	/// <summary></summary>
	internal enum GenerationModeE
	{
		/// <summary></summary>
		sdApplication=1,
		/// <summary></summary>
		sdItemGroup=2,
		/// <summary></summary>
		sdItemCard=4,
		/// <summary></summary>
		sdItem=sdItemGroup | sdItemCard
	}

	/// <summary></summary>
	internal enum ProgramLanguageE
	{
		/// <summary></summary>
		sdCSharp=1,
		/// <summary></summary>
		sdVisualBasic=2
	}
}
