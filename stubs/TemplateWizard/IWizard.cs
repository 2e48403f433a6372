// Stand-in for Visual Studio's template-wizard interface (Microsoft.VisualStudio.TemplateWizard),
// which no registry serves: what a template wizard implements and how it cancels.
using System;
using System.Collections.Generic;
using EnvDTE;

namespace Microsoft.VisualStudio.TemplateWizard
{
	/// <summary>How the template that runs the wizard is used.</summary>
	public enum WizardRunKind { AsNewItem = 1, AsNewProject = 2, AsMultiProject = 3 }

	/// <summary>Called by Visual Studio while it makes a project or an item from a template.</summary>
	public interface IWizard
	{
		void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams);
		void ProjectFinishedGenerating(Project project);
		void ProjectItemFinishedGenerating(ProjectItem projectItem);
		bool ShouldAddProjectItem(string filePath);
		void BeforeOpeningFile(ProjectItem projectItem);
		void RunFinished();
	}

	/// <summary>Thrown by a wizard to cancel the template.</summary>
	public class WizardCancelledException : Exception
	{
		public WizardCancelledException() { }
		public WizardCancelledException(string message) : base(message) { }
		public WizardCancelledException(string message, Exception inner) : base(message, inner) { }
	}
}
