/*
 * Implements the Visual Studio template wizard hooks. RunStarted gathers the project name, base
 * path, language and report type, then shows frmMain modally and aborts the template on Cancel.
 * The dialog is kept in a field and used once, in ProjectFinishedGenerating for new projects or in
 * ShouldAddProjectItem for new items, where Generate runs on OK before the dialog is disposed and
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualStudio.TemplateWizard;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.CommandBars;

namespace DalteRia.VSNetWizard.Windows
{
	public class Connect : Microsoft.VisualStudio.TemplateWizard.IWizard
	{
		private frmMain m_frmMain;
		private WizardRunKind m_eWizKind;

		public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
		{
			m_eWizKind = runKind;
			string strProjName;
			string strBasePath;
			string strReportType;
			string strIsolation;


			// Any first custom parameter without a \CSharp\ segment is treated as VB.
			if (customParams[0].ToString().IndexOf( @"\CSharp\" ) != -1)
			{
				strIsolation = "CS";
			}
			else
			{
				strIsolation = "VB";
			}
			if (runKind == WizardRunKind.AsNewItem)
			{
				DTE oDTE			= automationObject as DTE;
				// Takes the first project of the solution's active projects as the target.
				Project projActive	= ((Array)oDTE.ActiveSolutionProjects).GetValue(0) as Project;
				strProjName			= projActive.Name;
				strBasePath			= Path.GetDirectoryName(projActive.FullName);
				strReportType		= "ITEM";

			}
			else
			{
				strProjName = replacementsDictionary["$safeprojectname$"];
				strBasePath = replacementsDictionary["$destinationdirectory$"];
				strReportType = "APP";

				// Dictionary.Add throws if this token key already exists.
				replacementsDictionary.Add("$repppbindirectory$", Utility.GetDalteRiaBinDir());
			}

			m_frmMain = new frmMain( automationObject, strProjName, strBasePath, strIsolation, strReportType );

			m_frmMain.ShowDialog();
			if (m_frmMain.DialogResult == System.Windows.Forms.DialogResult.Cancel)
			{
				m_frmMain.Dispose();
				// Throwing this exception makes Visual Studio stop creating the project or item.
				throw new WizardCancelledException("the operation is cancelled");
			}

		}

		public void BeforeOpeningFile(ProjectItem projectItem)
		{
		}

		public void ProjectFinishedGenerating(Project project)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (m_frmMain.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					m_frmMain.Generate();
				}
			}
			finally
			{
				if (m_frmMain != null)
				{
					m_frmMain.Dispose();
					m_frmMain = null;
					Cursor.Current = Cursors.Default;
				}
			}
		}

		public void ProjectItemFinishedGenerating(ProjectItem projectItem)
		{

		}

		public void RunFinished()
		{
			
		}

		public bool ShouldAddProjectItem(string filePath)
		{
			
			bool bAdd = true;
			
			if (this.m_eWizKind == WizardRunKind.AsNewItem)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;

					if (m_frmMain != null && m_frmMain.DialogResult == System.Windows.Forms.DialogResult.OK)
					{
						m_frmMain.Generate();
					}
				}
				finally
				{
					if (m_frmMain != null)
					{
						m_frmMain.Dispose();
						m_frmMain = null;
					}

					// Every template file is refused in item mode; only the first call runs
					// Generate, because the dialog is nulled afterwards.
					bAdd = false;
					Cursor.Current = Cursors.Default;
				}
			}
			return bAdd;
			
		}
	}
}
