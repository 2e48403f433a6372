/*
 * Runs a Visual Studio template wizard that shows a modal form and lets it generate code into a
 * new project or an existing one. RunStarted works out the language, names and mode, builds the
 * form through CreateMainForm and shows it. The form is kept in a field and used by a later
 * callback: ProjectFinishedGenerating for new projects, or ShouldAddProjectItem for new items.
 * Each of these disposes the form, and a cancelled dialog aborts the wizard.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TemplateWizard;
using System.Windows.Forms;
using EnvDTE;

namespace DalteRia.VSNetWizard
{
    internal abstract class ConnectBase : IWizard
    {
        #region Members
        /// <summary>
        /// Created in RunStarted and shared with the later callbacks, which call Generate on it and
        /// dispose it.
        /// </summary>
        internal frmMainBase m_frmMain;
        protected WizardRunKind m_eWizKind;
        protected string m_strTemplateFileName;
        #endregion

        #region IWizard Creaters

        internal abstract frmMainBase CreateMainForm(DTE dte, string strProjectName,
            string strProjectDirName, ProgramLanguageE eLang, GenerationModeE eGenMode);

        #endregion

        #region IWizard Implementation

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary,
            WizardRunKind runKind, object[] customParams)
        {
            m_eWizKind = runKind;
            DTE dte = automationObject as DTE;
            // The template file path is the first custom parameter; its folder parts pick the
            // language here and the subfolder in CreateMainForm.
            m_strTemplateFileName = customParams[0].ToString();
            string strProjectName;
            string strProjectDirName;

            ProgramLanguageE eLang;
            GenerationModeE eGenMode;

            // Any path without a "\CSharp\" segment is treated as Visual Basic.
            if (m_strTemplateFileName.IndexOf("\\CSharp\\") != -1)
            {
                eLang = ProgramLanguageE.sdCSharp;
            }
            else
            {
                eLang = ProgramLanguageE.sdVisualBasic;
            }
            if (runKind == WizardRunKind.AsNewItem)
            {
                // Item runs target the first active project; its FullName, the project file path,
                // is what gets passed as the directory name.
                Project project = ((object[])dte.ActiveSolutionProjects)[0] as Project;
                strProjectName = project.Name;
                strProjectDirName = project.FullName;
                eGenMode = GenerationModeE.sdItem;
            }
            else
            {
                // Project runs take the name and folder from the template's replacement values.
                strProjectName = replacementsDictionary["$safeprojectname$"];
                strProjectDirName = replacementsDictionary["$destinationdirectory$"];
                eGenMode = GenerationModeE.sdApplication;
            }
            m_frmMain = CreateMainForm(dte, strProjectName, strProjectDirName, eLang, eGenMode);

            //Display the custom form.
            m_frmMain.ShowDialog();

            // The exception makes Visual Studio stop the wizard, and no later callback disposes
            // the form, so it is disposed here first.
            if (m_frmMain.DialogResult == DialogResult.Cancel)
            {
                m_frmMain.Dispose();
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
                // The project now exists, so its real name and full name overwrite the values
                // given in RunStarted before generating.
                if (m_frmMain.DialogResult == DialogResult.OK)
                {
                    m_frmMain.ProjectName = project.Name;
                    m_frmMain.ProjectFullName = project.FullName;
                    m_frmMain.Generate();
                }
            }
            finally
            {
                m_frmMain.Dispose();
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
            bool blnRetVal = true;
            // For item runs the form's output replaces the template's own file, so false is
            // returned. Clearing the field makes later calls skip Generate and Dispose.
            if (m_eWizKind == WizardRunKind.AsNewItem)
            {
                try
                {
                    if (m_frmMain != null && m_frmMain.DialogResult == DialogResult.OK)
                    {
                        m_frmMain.Generate();
                    }
                }
                finally
                {
                    if (m_frmMain != null)
                        m_frmMain.Dispose();
                    m_frmMain = null;
                    blnRetVal = false;
                }
            }
            return blnRetVal;
        }
        #endregion
    }

    namespace TypedInst
    {
        internal class Connect : ConnectBase
        {
            internal override frmMainBase CreateMainForm(DTE dte, string strProjectName, 
                string strProjectDirName, ProgramLanguageE eLang, GenerationModeE eGenMode)
            {
                string strSubFolder = string.Empty;
                // A path such as "...\Web\..." puts generated code in "App_Code"; other templates
                // use an empty subfolder.
                if (m_strTemplateFileName.IndexOf("\\Web\\") != -1)
                {
                    strSubFolder = "App_Code";
                }
                return new frmMain(dte, strProjectName, strProjectDirName, eLang, strSubFolder);
            }
        }
    }
}
