/*
 * Adapts a Visual Studio project folder item to IProjectFolder so generator code can read, write,
 * create, list and delete files in it. Disk paths join the folder's first file name with the given
 * name, while existence checks, listing and deletion go through the folder's ProjectItems.
 * CreateFile writes the file and also adds it to the project; OpenForWriting only overwrites it on
 * disk. The returned streams belong to the caller, who must dispose them.
 */
namespace DalteRia.VSNetWizard {
	using System;
	using System.IO;
	using System.Collections;

	using static DalteRia.Toolkit.TypedInstanceGenBase;
	using EnvDTE;
	using EnvDTE80;
	using VSLangProj;
	using System.Windows.Forms;

	public class ProjectFolderInterface : IProjectFolder {
		#region ctor
		public ProjectFolderInterface(ProjectItem projFatherDir) {
			m_projFatherDir = projFatherDir;
			// This first file name of the folder item is the base path for every GetFullFileName
			// call.
			m_strBaseDir = m_projFatherDir.get_FileNames(0);
		}
		#endregion
		
		#region Implementation of IProjectFolder
		
		public StreamReader OpenForReading(string strFileName) {
			string strSourceFile = GetFullFileName(strFileName);
			
			StreamReader sr = new StreamReader(strSourceFile, System.Text.Encoding.UTF8);
			return sr;
		}
		
		public void DeleteFile(string strFileName) {
			// Unlike IsFileExistInFolder, this lookup is not wrapped in a try, so a lookup failure
			// reaches the caller.
			ProjectItem fileItem = m_projFatherDir.ProjectItems.Item(strFileName);
			if (fileItem != null)
				fileItem.Delete();
		}

		public StreamWriter OpenForWriting(string strFileName) {
			string strSourceFile = GetFullFileName(strFileName);
			
			// append false truncates any existing file; both readers and writers here use UTF-8.
			StreamWriter sr = new StreamWriter(strSourceFile, false, System.Text.Encoding.UTF8);		
			return sr;
		}

		public StreamWriter CreateFile(string strFileName) {
			StreamWriter sr = null;
			
			string strSourceFile = GetFullFileName(strFileName);
			
			// The file must exist on disk before AddFromFile can register it, so an empty file is
			// created and closed first.
			using (StreamWriter tempFile = new StreamWriter(strSourceFile, false, System.Text.Encoding.UTF8)) {
				// Just to make an empty file.
			}
			m_projFatherDir.ProjectItems.AddFromFile(strSourceFile);
			sr = new StreamWriter(strSourceFile, false, System.Text.Encoding.UTF8);
			
			return sr;
		}
		
		public bool IsFileExistInFolder(string strFileName) {
			try {
				// Any exception from the lookup is taken to mean the file is not in the folder.
				return (m_projFatherDir.ProjectItems.Item(strFileName) != null);
			} catch {
				return false;
			}
		}

		public bool IsFileExistInProject(string strFileName) {
			// Falls back to the first active solution project when the folder has no subproject.
			// If neither yields a project, the method returns true and treats the file as present.
			Project proj = m_projFatherDir.SubProject;
			if (proj == null){
                Array arr = m_projFatherDir.DTE.ActiveSolutionProjects as Array;
                proj = arr.GetValue(0) as Project;
            }
			
			if (proj != null)
				return !(Utility.FindProjectItem(proj, strFileName) == null);
            else
                return true;
		}
		
		public string[] GetFileList(){
			ArrayList lstFiles = new ArrayList();
			
			// Lists only the folder's direct items, by Name rather than full path.
			foreach (ProjectItem projItem in m_projFatherDir.ProjectItems){
				lstFiles.Add(projItem.Name);
			}
			
			string[] strRet = new string[lstFiles.Count];
			lstFiles.CopyTo(strRet);
			
			return strRet;
		}
		
		#endregion
		
		private string GetFullFileName(string strFileName){
			return Path.Combine(m_strBaseDir, strFileName);
		}
		
		private ProjectItem m_projFatherDir; // This is the Project Item representing the virtul folder which we like to use.
		private string m_strBaseDir;
	}
}
