// Stand-in for Visual Studio (generated once from the interop's interfaces): the members of the
// EnvDTE / VSLangProj interfaces that nothing in the wizard calls. Each throws NotSupportedException.
using System;

namespace VsHost
{
	partial class HostDte
	{
		void EnvDTE80.DTE2.Quit() { throw new NotSupportedException(); }
		object EnvDTE80.DTE2.GetObject(string Name) { throw new NotSupportedException(); }
		EnvDTE.Properties EnvDTE80.DTE2.get_Properties(string Category, string Page) { throw new NotSupportedException(); }
		EnvDTE.Window EnvDTE80.DTE2.OpenFile(string ViewKind, string FileName) { throw new NotSupportedException(); }
		bool EnvDTE80.DTE2.get_IsOpenFile(string ViewKind, string FileName) { throw new NotSupportedException(); }
		void EnvDTE80.DTE2.ExecuteCommand(string CommandName, string CommandArgs) { throw new NotSupportedException(); }
		string EnvDTE80.DTE2.SatelliteDllPath(string Path, string Name) { throw new NotSupportedException(); }
		uint EnvDTE80.DTE2.GetThemeColor(EnvDTE80.vsThemeColors Element) { throw new NotSupportedException(); }
		string EnvDTE80.DTE2.Name { get { throw new NotSupportedException(); } }
		string EnvDTE80.DTE2.FileName { get { throw new NotSupportedException(); } }
		string EnvDTE80.DTE2.Version { get { throw new NotSupportedException(); } }
		object EnvDTE80.DTE2.CommandBars { get { throw new NotSupportedException(); } }
		EnvDTE.Windows EnvDTE80.DTE2.Windows { get { throw new NotSupportedException(); } }
		EnvDTE.Events EnvDTE80.DTE2.Events { get { throw new NotSupportedException(); } }
		EnvDTE.AddIns EnvDTE80.DTE2.AddIns { get { throw new NotSupportedException(); } }
		EnvDTE.Window EnvDTE80.DTE2.MainWindow { get { throw new NotSupportedException(); } }
		EnvDTE.Window EnvDTE80.DTE2.ActiveWindow { get { throw new NotSupportedException(); } }
		EnvDTE.vsDisplay EnvDTE80.DTE2.DisplayMode { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE80.DTE2.CommandLineArguments { get { throw new NotSupportedException(); } }
		int EnvDTE80.DTE2.LocaleID { get { throw new NotSupportedException(); } }
		EnvDTE.WindowConfigurations EnvDTE80.DTE2.WindowConfigurations { get { throw new NotSupportedException(); } }
		EnvDTE.Documents EnvDTE80.DTE2.Documents { get { throw new NotSupportedException(); } }
		EnvDTE.Document EnvDTE80.DTE2.ActiveDocument { get { throw new NotSupportedException(); } }
		EnvDTE.Globals EnvDTE80.DTE2.Globals { get { throw new NotSupportedException(); } }
		EnvDTE.StatusBar EnvDTE80.DTE2.StatusBar { get { throw new NotSupportedException(); } }
		string EnvDTE80.DTE2.FullName { get { throw new NotSupportedException(); } }
		bool EnvDTE80.DTE2.UserControl { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.ObjectExtenders EnvDTE80.DTE2.ObjectExtenders { get { throw new NotSupportedException(); } }
		EnvDTE.Find EnvDTE80.DTE2.Find { get { throw new NotSupportedException(); } }
		EnvDTE.vsIDEMode EnvDTE80.DTE2.Mode { get { throw new NotSupportedException(); } }
		EnvDTE.ItemOperations EnvDTE80.DTE2.ItemOperations { get { throw new NotSupportedException(); } }
		EnvDTE.UndoContext EnvDTE80.DTE2.UndoContext { get { throw new NotSupportedException(); } }
		EnvDTE.Macros EnvDTE80.DTE2.Macros { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE80.DTE2.MacrosIDE { get { throw new NotSupportedException(); } }
		string EnvDTE80.DTE2.RegistryRoot { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE80.DTE2.Application { get { throw new NotSupportedException(); } }
		EnvDTE.ContextAttributes EnvDTE80.DTE2.ContextAttributes { get { throw new NotSupportedException(); } }
		EnvDTE.SourceControl EnvDTE80.DTE2.SourceControl { get { throw new NotSupportedException(); } }
		bool EnvDTE80.DTE2.SuppressUI { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Debugger EnvDTE80.DTE2.Debugger { get { throw new NotSupportedException(); } }
		string EnvDTE80.DTE2.Edition { get { throw new NotSupportedException(); } }
		EnvDTE80.ToolWindows EnvDTE80.DTE2.ToolWindows { get { throw new NotSupportedException(); } }
		void EnvDTE.DTE.Quit() { throw new NotSupportedException(); }
		object EnvDTE.DTE.GetObject(string Name) { throw new NotSupportedException(); }
		EnvDTE.Properties EnvDTE.DTE.get_Properties(string Category, string Page) { throw new NotSupportedException(); }
		EnvDTE.Window EnvDTE.DTE.OpenFile(string ViewKind, string FileName) { throw new NotSupportedException(); }
		bool EnvDTE.DTE.get_IsOpenFile(string ViewKind, string FileName) { throw new NotSupportedException(); }
		void EnvDTE.DTE.ExecuteCommand(string CommandName, string CommandArgs) { throw new NotSupportedException(); }
		string EnvDTE.DTE.SatelliteDllPath(string Path, string Name) { throw new NotSupportedException(); }
		string EnvDTE.DTE.Name { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.FileName { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.Version { get { throw new NotSupportedException(); } }
		object EnvDTE.DTE.CommandBars { get { throw new NotSupportedException(); } }
		EnvDTE.Windows EnvDTE.DTE.Windows { get { throw new NotSupportedException(); } }
		EnvDTE.Events EnvDTE.DTE.Events { get { throw new NotSupportedException(); } }
		EnvDTE.AddIns EnvDTE.DTE.AddIns { get { throw new NotSupportedException(); } }
		EnvDTE.Window EnvDTE.DTE.MainWindow { get { throw new NotSupportedException(); } }
		EnvDTE.Window EnvDTE.DTE.ActiveWindow { get { throw new NotSupportedException(); } }
		EnvDTE.vsDisplay EnvDTE.DTE.DisplayMode { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE.DTE.CommandLineArguments { get { throw new NotSupportedException(); } }
		int EnvDTE.DTE.LocaleID { get { throw new NotSupportedException(); } }
		EnvDTE.WindowConfigurations EnvDTE.DTE.WindowConfigurations { get { throw new NotSupportedException(); } }
		EnvDTE.Documents EnvDTE.DTE.Documents { get { throw new NotSupportedException(); } }
		EnvDTE.Document EnvDTE.DTE.ActiveDocument { get { throw new NotSupportedException(); } }
		EnvDTE.Globals EnvDTE.DTE.Globals { get { throw new NotSupportedException(); } }
		EnvDTE.StatusBar EnvDTE.DTE.StatusBar { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.FullName { get { throw new NotSupportedException(); } }
		bool EnvDTE.DTE.UserControl { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.ObjectExtenders EnvDTE.DTE.ObjectExtenders { get { throw new NotSupportedException(); } }
		EnvDTE.Find EnvDTE.DTE.Find { get { throw new NotSupportedException(); } }
		EnvDTE.vsIDEMode EnvDTE.DTE.Mode { get { throw new NotSupportedException(); } }
		EnvDTE.ItemOperations EnvDTE.DTE.ItemOperations { get { throw new NotSupportedException(); } }
		EnvDTE.UndoContext EnvDTE.DTE.UndoContext { get { throw new NotSupportedException(); } }
		EnvDTE.Macros EnvDTE.DTE.Macros { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.DTE.MacrosIDE { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.RegistryRoot { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.DTE.Application { get { throw new NotSupportedException(); } }
		EnvDTE.ContextAttributes EnvDTE.DTE.ContextAttributes { get { throw new NotSupportedException(); } }
		EnvDTE.SourceControl EnvDTE.DTE.SourceControl { get { throw new NotSupportedException(); } }
		bool EnvDTE.DTE.SuppressUI { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Debugger EnvDTE.DTE.Debugger { get { throw new NotSupportedException(); } }
		string EnvDTE.DTE.Edition { get { throw new NotSupportedException(); } }
	}

	partial class HostSolution
	{
		void EnvDTE._Solution.SaveAs(string FileName) { throw new NotSupportedException(); }
		EnvDTE.Project EnvDTE._Solution.AddFromTemplate(string FileName, string Destination, string ProjectName, bool Exclusive) { throw new NotSupportedException(); }
		EnvDTE.Project EnvDTE._Solution.AddFromFile(string FileName, bool Exclusive) { throw new NotSupportedException(); }
		void EnvDTE._Solution.Open(string FileName) { throw new NotSupportedException(); }
		void EnvDTE._Solution.Close(bool SaveFirst) { throw new NotSupportedException(); }
		void EnvDTE._Solution.Remove(EnvDTE.Project proj) { throw new NotSupportedException(); }
		string EnvDTE._Solution.get_TemplatePath(string ProjectType) { throw new NotSupportedException(); }
		object EnvDTE._Solution.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		void EnvDTE._Solution.Create(string Destination, string Name) { throw new NotSupportedException(); }
		EnvDTE.ProjectItem EnvDTE._Solution.FindProjectItem(string FileName) { throw new NotSupportedException(); }
		string EnvDTE._Solution.ProjectItemsTemplatePath(string ProjectKind) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE._Solution.Parent { get { throw new NotSupportedException(); } }
		string EnvDTE._Solution.FileName { get { throw new NotSupportedException(); } }
		EnvDTE.Properties EnvDTE._Solution.Properties { get { throw new NotSupportedException(); } }
		bool EnvDTE._Solution.IsDirty { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE._Solution.FullName { get { throw new NotSupportedException(); } }
		bool EnvDTE._Solution.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Globals EnvDTE._Solution.Globals { get { throw new NotSupportedException(); } }
		EnvDTE.AddIns EnvDTE._Solution.AddIns { get { throw new NotSupportedException(); } }
		object EnvDTE._Solution.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE._Solution.ExtenderCATID { get { throw new NotSupportedException(); } }
		bool EnvDTE._Solution.IsOpen { get { throw new NotSupportedException(); } }
		EnvDTE.SolutionBuild EnvDTE._Solution.SolutionBuild { get { throw new NotSupportedException(); } }
		EnvDTE.Project EnvDTE80.Solution2.Item(object index) { throw new NotSupportedException(); }
		void EnvDTE80.Solution2.SaveAs(string FileName) { throw new NotSupportedException(); }
		EnvDTE.Project EnvDTE80.Solution2.AddFromTemplate(string FileName, string Destination, string ProjectName, bool Exclusive) { throw new NotSupportedException(); }
		EnvDTE.Project EnvDTE80.Solution2.AddFromFile(string FileName, bool Exclusive) { throw new NotSupportedException(); }
		void EnvDTE80.Solution2.Open(string FileName) { throw new NotSupportedException(); }
		void EnvDTE80.Solution2.Close(bool SaveFirst) { throw new NotSupportedException(); }
		void EnvDTE80.Solution2.Remove(EnvDTE.Project proj) { throw new NotSupportedException(); }
		string EnvDTE80.Solution2.get_TemplatePath(string projectType) { throw new NotSupportedException(); }
		object EnvDTE80.Solution2.get_Extender(string extenderName) { throw new NotSupportedException(); }
		void EnvDTE80.Solution2.Create(string Destination, string Name) { throw new NotSupportedException(); }
		EnvDTE.ProjectItem EnvDTE80.Solution2.FindProjectItem(string FileName) { throw new NotSupportedException(); }
		string EnvDTE80.Solution2.ProjectItemsTemplatePath(string ProjectKind) { throw new NotSupportedException(); }
		EnvDTE.Project EnvDTE80.Solution2.AddSolutionFolder(string Name) { throw new NotSupportedException(); }
		string EnvDTE80.Solution2.GetProjectItemTemplate(string TemplateName, string Language) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE80.Solution2.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE80.Solution2.Parent { get { throw new NotSupportedException(); } }
		int EnvDTE80.Solution2.Count { get { throw new NotSupportedException(); } }
		string EnvDTE80.Solution2.FileName { get { throw new NotSupportedException(); } }
		EnvDTE.Properties EnvDTE80.Solution2.Properties { get { throw new NotSupportedException(); } }
		bool EnvDTE80.Solution2.IsDirty { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE80.Solution2.FullName { get { throw new NotSupportedException(); } }
		bool EnvDTE80.Solution2.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Globals EnvDTE80.Solution2.Globals { get { throw new NotSupportedException(); } }
		EnvDTE.AddIns EnvDTE80.Solution2.AddIns { get { throw new NotSupportedException(); } }
		object EnvDTE80.Solution2.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE80.Solution2.ExtenderCATID { get { throw new NotSupportedException(); } }
		bool EnvDTE80.Solution2.IsOpen { get { throw new NotSupportedException(); } }
		EnvDTE.SolutionBuild EnvDTE80.Solution2.SolutionBuild { get { throw new NotSupportedException(); } }
		EnvDTE.Projects EnvDTE80.Solution2.Projects { get { throw new NotSupportedException(); } }
	}

	partial class HostProjects
	{
		EnvDTE.DTE EnvDTE.Projects.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.Properties EnvDTE.Projects.Properties { get { throw new NotSupportedException(); } }
		string EnvDTE.Projects.Kind { get { throw new NotSupportedException(); } }
	}

	partial class HostProject
	{
		object EnvDTE.Project.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		void EnvDTE.Project.Delete() { throw new NotSupportedException(); }
		string EnvDTE.Project.FileName { get { throw new NotSupportedException(); } }
		bool EnvDTE.Project.IsDirty { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Projects EnvDTE.Project.Collection { get { throw new NotSupportedException(); } }
		string EnvDTE.Project.UniqueName { get { throw new NotSupportedException(); } }
		object EnvDTE.Project.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.Project.ExtenderCATID { get { throw new NotSupportedException(); } }
		bool EnvDTE.Project.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.ConfigurationManager EnvDTE.Project.ConfigurationManager { get { throw new NotSupportedException(); } }
		EnvDTE.Globals EnvDTE.Project.Globals { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.Project.ParentProjectItem { get { throw new NotSupportedException(); } }
		EnvDTE.CodeModel EnvDTE.Project.CodeModel { get { throw new NotSupportedException(); } }
	}

	partial class HostProjectItems
	{
		EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromDirectory(string Directory) { throw new NotSupportedException(); }
		string EnvDTE.ProjectItems.Kind { get { throw new NotSupportedException(); } }
	}

	partial class HostProjectItem
	{
		bool EnvDTE.ProjectItem.SaveAs(string NewFileName) { throw new NotSupportedException(); }
		bool EnvDTE.ProjectItem.get_IsOpen(string ViewKind) { throw new NotSupportedException(); }
		EnvDTE.Window EnvDTE.ProjectItem.Open(string ViewKind) { throw new NotSupportedException(); }
		void EnvDTE.ProjectItem.ExpandView() { throw new NotSupportedException(); }
		object EnvDTE.ProjectItem.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		void EnvDTE.ProjectItem.Save(string FileName) { throw new NotSupportedException(); }
		bool EnvDTE.ProjectItem.IsDirty { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		object EnvDTE.ProjectItem.Object { get { throw new NotSupportedException(); } }
		object EnvDTE.ProjectItem.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.ProjectItem.ExtenderCATID { get { throw new NotSupportedException(); } }
		bool EnvDTE.ProjectItem.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.ConfigurationManager EnvDTE.ProjectItem.ConfigurationManager { get { throw new NotSupportedException(); } }
		EnvDTE.FileCodeModel EnvDTE.ProjectItem.FileCodeModel { get { throw new NotSupportedException(); } }
		EnvDTE.Document EnvDTE.ProjectItem.Document { get { throw new NotSupportedException(); } }
	}

	partial class HostProperties
	{
		object EnvDTE.Properties.Application { get { throw new NotSupportedException(); } }
		object EnvDTE.Properties.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.Properties.DTE { get { throw new NotSupportedException(); } }
	}

	partial class HostProperty
	{
		object EnvDTE.Property.get_IndexedValue(object Index1, object Index2, object Index3, object Index4) { throw new NotSupportedException(); }
		void EnvDTE.Property.set_IndexedValue(object Index1, object Index2, object Index3, object Index4, object Val) { throw new NotSupportedException(); }
		short EnvDTE.Property.NumIndices { get { throw new NotSupportedException(); } }
		object EnvDTE.Property.Application { get { throw new NotSupportedException(); } }
		EnvDTE.Properties EnvDTE.Property.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.Properties EnvDTE.Property.Collection { get { throw new NotSupportedException(); } }
		object EnvDTE.Property.Object { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.Property.DTE { get { throw new NotSupportedException(); } }
	}

	partial class HostSelectedItems
	{
		EnvDTE.DTE EnvDTE.SelectedItems.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.SelectedItems.DTE { get { throw new NotSupportedException(); } }
		bool EnvDTE.SelectedItems.MultiSelect { get { throw new NotSupportedException(); } }
		EnvDTE.SelectionContainer EnvDTE.SelectedItems.SelectionContainer { get { throw new NotSupportedException(); } }
	}

	partial class HostSelectedItem
	{
		object EnvDTE.SelectedItem.get_Info(short index) { throw new NotSupportedException(); }
		EnvDTE.SelectedItems EnvDTE.SelectedItem.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.SelectedItem.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.Project EnvDTE.SelectedItem.Project { get { throw new NotSupportedException(); } }
		short EnvDTE.SelectedItem.InfoCount { get { throw new NotSupportedException(); } }
	}

	partial class HostCommands
	{
		void EnvDTE.Commands.Add(string Guid, int ID, ref object Control) { throw new NotSupportedException(); }
		void EnvDTE.Commands.Raise(string Guid, int ID, ref object CustomIn, ref object CustomOut) { throw new NotSupportedException(); }
		void EnvDTE.Commands.CommandInfo(object CommandBarControl, out string Guid, out int ID) { Guid = default; ID = default; throw new NotSupportedException(); }
		object EnvDTE.Commands.AddCommandBar(string Name, EnvDTE.vsCommandBarType Type, object CommandBarParent, int Position) { throw new NotSupportedException(); }
		void EnvDTE.Commands.RemoveCommandBar(object CommandBar) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.Commands.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.Commands.Parent { get { throw new NotSupportedException(); } }
	}

	partial class HostCommand
	{
		object EnvDTE.Command.AddControl(object Owner, int Position) { throw new NotSupportedException(); }
		void EnvDTE.Command.Delete() { throw new NotSupportedException(); }
		EnvDTE.Commands EnvDTE.Command.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.Command.DTE { get { throw new NotSupportedException(); } }
		string EnvDTE.Command.Guid { get { throw new NotSupportedException(); } }
		int EnvDTE.Command.ID { get { throw new NotSupportedException(); } }
		bool EnvDTE.Command.IsAvailable { get { throw new NotSupportedException(); } }
		object EnvDTE.Command.Bindings { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE.Command.LocalizedName { get { throw new NotSupportedException(); } }
	}

	partial class HostAddIn
	{
		void EnvDTE.AddIn.Remove() { throw new NotSupportedException(); }
		string EnvDTE.AddIn.Description { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.AddIns EnvDTE.AddIn.Collection { get { throw new NotSupportedException(); } }
		string EnvDTE.AddIn.Guid { get { throw new NotSupportedException(); } }
		bool EnvDTE.AddIn.Connected { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		object EnvDTE.AddIn.Object { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.AddIn.DTE { get { throw new NotSupportedException(); } }
		string EnvDTE.AddIn.SatelliteDllPath { get { throw new NotSupportedException(); } }
	}

	partial class HostVSProject
	{
		EnvDTE.ProjectItem VSLangProj.VSProject.CreateWebReferencesFolder() { throw new NotSupportedException(); }
		EnvDTE.ProjectItem VSLangProj.VSProject.AddWebReference(string bstrUrl) { throw new NotSupportedException(); }
		void VSLangProj.VSProject.Refresh() { throw new NotSupportedException(); }
		void VSLangProj.VSProject.CopyProject(string bstrDestFolder, string bstrDestUNCPath, VSLangProj.prjCopyProjectOption copyProjectOption, string bstrUsername, string bstrPassword) { throw new NotSupportedException(); }
		void VSLangProj.VSProject.Exec(VSLangProj.prjExecCommand command, int bSuppressUI, object varIn, out object pVarOut) { pVarOut = default; throw new NotSupportedException(); }
		void VSLangProj.VSProject.GenerateKeyPairFiles(string strPublicPrivateFile, string strPublicOnlyFile) { throw new NotSupportedException(); }
		string VSLangProj.VSProject.GetUniqueFilename(object pDispatch, string bstrRoot, string bstrDesiredExt) { throw new NotSupportedException(); }
		VSLangProj.BuildManager VSLangProj.VSProject.BuildManager { get { throw new NotSupportedException(); } }
		EnvDTE.DTE VSLangProj.VSProject.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem VSLangProj.VSProject.WebReferencesFolder { get { throw new NotSupportedException(); } }
		string VSLangProj.VSProject.TemplatePath { get { throw new NotSupportedException(); } }
		bool VSLangProj.VSProject.WorkOffline { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		VSLangProj.VSProjectEvents VSLangProj.VSProject.Events { get { throw new NotSupportedException(); } }
	}

	partial class HostReferences
	{
		VSLangProj.Reference VSLangProj.References.Item(object index) { throw new NotSupportedException(); }
		VSLangProj.Reference VSLangProj.References.AddActiveX(string bstrTypeLibGuid, int lMajorVer, int lMinorVer, int lLocaleId, string bstrWrapperTool) { throw new NotSupportedException(); }
		VSLangProj.Reference VSLangProj.References.AddProject(EnvDTE.Project pProject) { throw new NotSupportedException(); }
		EnvDTE.DTE VSLangProj.References.DTE { get { throw new NotSupportedException(); } }
		object VSLangProj.References.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.Project VSLangProj.References.ContainingProject { get { throw new NotSupportedException(); } }
	}

	partial class HostReference
	{
		object VSLangProj.Reference.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		EnvDTE.DTE VSLangProj.Reference.DTE { get { throw new NotSupportedException(); } }
		VSLangProj.References VSLangProj.Reference.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.Project VSLangProj.Reference.ContainingProject { get { throw new NotSupportedException(); } }
		VSLangProj.prjReferenceType VSLangProj.Reference.Type { get { throw new NotSupportedException(); } }
		string VSLangProj.Reference.Description { get { throw new NotSupportedException(); } }
		string VSLangProj.Reference.Culture { get { throw new NotSupportedException(); } }
		int VSLangProj.Reference.MajorVersion { get { throw new NotSupportedException(); } }
		int VSLangProj.Reference.MinorVersion { get { throw new NotSupportedException(); } }
		int VSLangProj.Reference.RevisionNumber { get { throw new NotSupportedException(); } }
		int VSLangProj.Reference.BuildNumber { get { throw new NotSupportedException(); } }
		bool VSLangProj.Reference.StrongName { get { throw new NotSupportedException(); } }
		EnvDTE.Project VSLangProj.Reference.SourceProject { get { throw new NotSupportedException(); } }
		bool VSLangProj.Reference.CopyLocal { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		object VSLangProj.Reference.ExtenderNames { get { throw new NotSupportedException(); } }
		string VSLangProj.Reference.ExtenderCATID { get { throw new NotSupportedException(); } }
		string VSLangProj.Reference.PublicKeyToken { get { throw new NotSupportedException(); } }
		string VSLangProj.Reference.Version { get { throw new NotSupportedException(); } }
	}

	partial class HostImports
	{
		string VSLangProj.Imports.Item(int lIndex) { throw new NotSupportedException(); }
		void VSLangProj.Imports.Remove(object index) { throw new NotSupportedException(); }
		EnvDTE.DTE VSLangProj.Imports.DTE { get { throw new NotSupportedException(); } }
		object VSLangProj.Imports.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.Project VSLangProj.Imports.ContainingProject { get { throw new NotSupportedException(); } }
	}

}
