// Stand-in for Visual Studio (generated once from the interop's interfaces): the members of the
// EnvDTE / VSLangProj interfaces that nothing in the wizard calls. Each throws NotSupportedException.
using System;

namespace VsHost
{
	partial class HostDte
	{
		/// <summary>
		/// Quitting, opening files, running commands, and reads of windows, documents, events, the
		/// debugger and the version all end in an exception here, where Visual Studio carries them
		/// out.
		/// </summary>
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
		/// <summary>
		/// The EnvDTE.DTE view has the same gaps as the DTE2 view above, so casting the host to
		/// either interface changes nothing.
		/// </summary>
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
		/// <summary>
		/// Solutions cannot be opened, created, closed, saved or searched. Projects join the
		/// solution through HostDte.OpenProject and CreateProject, not through AddFromFile or
		/// AddFromTemplate as in Visual Studio.
		/// </summary>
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
		/// <summary>
		/// Through the Solution2 view, even Item, Count, DTE and Projects throw, though the
		/// _Solution view of the same object answers them. In Visual Studio both views give the
		/// same results.
		/// </summary>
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
		/// <summary>
		/// Visual Studio's Project.Delete removes the project, but here it throws. FileName,
		/// UniqueName and Collection throw as well, though FullName gives the project file's path.
		/// </summary>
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
		/// <summary>
		/// AddFromDirectory, which in Visual Studio adds a folder tree, throws. AddFromFileCopy in
		/// Host.cs copies a whole folder in instead.
		/// </summary>
		EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromDirectory(string Directory) { throw new NotSupportedException(); }
		string EnvDTE.ProjectItems.Kind { get { throw new NotSupportedException(); } }
	}

	partial class HostProjectItem
	{
		/// <summary>
		/// SaveAs, IsOpen, ExpandView and Object throw, where Visual Studio saves the item, reports
		/// whether it is open, expands it in Solution Explorer and gives its automation object.
		/// </summary>
		bool EnvDTE.ProjectItem.SaveAs(string NewFileName) { throw new NotSupportedException(); }
		bool EnvDTE.ProjectItem.get_IsOpen(string ViewKind) { throw new NotSupportedException(); }
		void EnvDTE.ProjectItem.ExpandView() { throw new NotSupportedException(); }
		object EnvDTE.ProjectItem.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		bool EnvDTE.ProjectItem.IsDirty { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		object EnvDTE.ProjectItem.Object { get { throw new NotSupportedException(); } }
		object EnvDTE.ProjectItem.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.ProjectItem.ExtenderCATID { get { throw new NotSupportedException(); } }
		bool EnvDTE.ProjectItem.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.ConfigurationManager EnvDTE.ProjectItem.ConfigurationManager { get { throw new NotSupportedException(); } }
	}

	partial class HostProperties
	{
		object EnvDTE.Properties.Application { get { throw new NotSupportedException(); } }
		object EnvDTE.Properties.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.Properties.DTE { get { throw new NotSupportedException(); } }
	}

	partial class HostProperty
	{
		/// <summary>
		/// Indexed values are not supported, so each property here holds one value, read and
		/// written through Value.
		/// </summary>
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
		/// <summary>
		/// A selected item gives its ProjectItem and Name and nothing more. Project throws, even
		/// where Visual Studio would give the selected project.
		/// </summary>
		object EnvDTE.SelectedItem.get_Info(short index) { throw new NotSupportedException(); }
		EnvDTE.SelectedItems EnvDTE.SelectedItem.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.DTE EnvDTE.SelectedItem.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.Project EnvDTE.SelectedItem.Project { get { throw new NotSupportedException(); } }
		short EnvDTE.SelectedItem.InfoCount { get { throw new NotSupportedException(); } }
	}

	partial class HostCommands
	{
		/// <summary>
		/// Raw commands, command bars and command info are unavailable; only AddNamedCommand and
		/// Item work among the collection's methods.
		/// </summary>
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
		/// <summary>
		/// AddControl throws, so a registered command never gets a menu or toolbar control as it
		/// would in Visual Studio.
		/// </summary>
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
		/// <summary>
		/// Only ProgID and Name answer, and Name gives the ProgID again. Visual Studio's add-in has
		/// its own display name, description, Guid and connection state.
		/// </summary>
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
		/// <summary>
		/// Web references, project copying, key generation and Exec throw. DTE also throws here,
		/// though the project's own DTE answers.
		/// </summary>
		EnvDTE.ProjectItem VSLangProj.VSProject.CreateWebReferencesFolder() { throw new NotSupportedException(); }
		EnvDTE.ProjectItem VSLangProj.VSProject.AddWebReference(string bstrUrl) { throw new NotSupportedException(); }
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
		/// <summary>
		/// References can be enumerated, found, added and removed, but not indexed with Item.
		/// ActiveX and project references, which Visual Studio can add, are unavailable.
		/// </summary>
		VSLangProj.Reference VSLangProj.References.Item(object index) { throw new NotSupportedException(); }
		VSLangProj.Reference VSLangProj.References.AddActiveX(string bstrTypeLibGuid, int lMajorVer, int lMinorVer, int lLocaleId, string bstrWrapperTool) { throw new NotSupportedException(); }
		VSLangProj.Reference VSLangProj.References.AddProject(EnvDTE.Project pProject) { throw new NotSupportedException(); }
		EnvDTE.DTE VSLangProj.References.DTE { get { throw new NotSupportedException(); } }
		object VSLangProj.References.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.Project VSLangProj.References.ContainingProject { get { throw new NotSupportedException(); } }
	}

	partial class HostReference
	{
		/// <summary>
		/// A reference reports only Name, Identity and Path. Version numbers, culture, public key
		/// token, strong name and CopyLocal, which Visual Studio reads from the assembly, throw
		/// here.
		/// </summary>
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
		/// <summary>
		/// Imports can be listed, counted and added, but Item and Remove throw, so an import once
		/// added stays in the project file.
		/// </summary>
		string VSLangProj.Imports.Item(int lIndex) { throw new NotSupportedException(); }
		void VSLangProj.Imports.Remove(object index) { throw new NotSupportedException(); }
		EnvDTE.DTE VSLangProj.Imports.DTE { get { throw new NotSupportedException(); } }
		object VSLangProj.Imports.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.Project VSLangProj.Imports.ContainingProject { get { throw new NotSupportedException(); } }
	}

	partial class HostEditPoint
	{
		/// <summary>
		/// None of these moves, searches, bookmarks or text edits works, and the TextPoint members
		/// below throw as well, while Visual Studio's EditPoint does all of them on the document's
		/// text.
		/// </summary>
		bool EnvDTE.EditPoint.EqualTo(EnvDTE.TextPoint Point) { throw new NotSupportedException(); }
		bool EnvDTE.EditPoint.LessThan(EnvDTE.TextPoint Point) { throw new NotSupportedException(); }
		bool EnvDTE.EditPoint.GreaterThan(EnvDTE.TextPoint Point) { throw new NotSupportedException(); }
		bool EnvDTE.EditPoint.TryToShow(EnvDTE.vsPaneShowHow How, object PointOrCount) { throw new NotSupportedException(); }
		EnvDTE.CodeElement EnvDTE.EditPoint.get_CodeElement(EnvDTE.vsCMElement Scope) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.CharLeft(int Count) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.CharRight(int Count) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.EndOfDocument() { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.StartOfDocument() { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.WordLeft(int Count) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.WordRight(int Count) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.MoveToPoint(EnvDTE.TextPoint Point) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.MoveToAbsoluteOffset(int Offset) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.SetBookmark() { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.ClearBookmark() { throw new NotSupportedException(); }
		bool EnvDTE.EditPoint.NextBookmark() { throw new NotSupportedException(); }
		bool EnvDTE.EditPoint.PreviousBookmark() { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.PadToColumn(int Column) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.InsertFromFile(string File) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.Copy(object PointOrCount, bool Append) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.Cut(object PointOrCount, bool Append) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.Paste() { throw new NotSupportedException(); }
		bool EnvDTE.EditPoint.ReadOnly(object PointOrCount) { throw new NotSupportedException(); }
		bool EnvDTE.EditPoint.FindPattern(string Pattern, int vsFindOptionsValue, ref EnvDTE.EditPoint EndPoint, ref EnvDTE.TextRanges Tags) { throw new NotSupportedException(); }
		bool EnvDTE.EditPoint.ReplacePattern(EnvDTE.TextPoint Point, string Pattern, string Replace, int vsFindOptionsValue, ref EnvDTE.TextRanges Tags) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.Indent(EnvDTE.TextPoint Point, int Count) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.Unindent(EnvDTE.TextPoint Point, int Count) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.SmartFormat(EnvDTE.TextPoint Point) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.OutlineSection(object PointOrCount) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.ReplaceText(object PointOrCount, string Text, int Flags) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.ChangeCase(object PointOrCount, EnvDTE.vsCaseOptions How) { throw new NotSupportedException(); }
		void EnvDTE.EditPoint.DeleteWhitespace(EnvDTE.vsWhitespaceOptions Direction) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.EditPoint.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.TextDocument EnvDTE.EditPoint.Parent { get { throw new NotSupportedException(); } }
		int EnvDTE.EditPoint.AbsoluteCharOffset { get { throw new NotSupportedException(); } }
		int EnvDTE.EditPoint.DisplayColumn { get { throw new NotSupportedException(); } }
		bool EnvDTE.EditPoint.AtEndOfDocument { get { throw new NotSupportedException(); } }
		bool EnvDTE.EditPoint.AtStartOfDocument { get { throw new NotSupportedException(); } }
		bool EnvDTE.EditPoint.AtEndOfLine { get { throw new NotSupportedException(); } }
		bool EnvDTE.EditPoint.AtStartOfLine { get { throw new NotSupportedException(); } }
		int EnvDTE.EditPoint.LineLength { get { throw new NotSupportedException(); } }
		bool EnvDTE.TextPoint.EqualTo(EnvDTE.TextPoint Point) { throw new NotSupportedException(); }
		bool EnvDTE.TextPoint.LessThan(EnvDTE.TextPoint Point) { throw new NotSupportedException(); }
		bool EnvDTE.TextPoint.GreaterThan(EnvDTE.TextPoint Point) { throw new NotSupportedException(); }
		bool EnvDTE.TextPoint.TryToShow(EnvDTE.vsPaneShowHow How, object PointOrCount) { throw new NotSupportedException(); }
		EnvDTE.CodeElement EnvDTE.TextPoint.get_CodeElement(EnvDTE.vsCMElement Scope) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.TextPoint.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.TextDocument EnvDTE.TextPoint.Parent { get { throw new NotSupportedException(); } }
		int EnvDTE.TextPoint.DisplayColumn { get { throw new NotSupportedException(); } }
		bool EnvDTE.TextPoint.AtEndOfDocument { get { throw new NotSupportedException(); } }
		bool EnvDTE.TextPoint.AtStartOfDocument { get { throw new NotSupportedException(); } }
		bool EnvDTE.TextPoint.AtEndOfLine { get { throw new NotSupportedException(); } }
		bool EnvDTE.TextPoint.AtStartOfLine { get { throw new NotSupportedException(); } }
		int EnvDTE.TextPoint.LineLength { get { throw new NotSupportedException(); } }
	}

	partial class HostDocument
	{
		/// <summary>
		/// Activating, undoing, printing, marking or replacing text throws. Path, Kind and
		/// ProjectItem throw too, though Visual Studio fills them for an open document.
		/// </summary>
		void EnvDTE.Document.Activate() { throw new NotSupportedException(); }
		EnvDTE.Window EnvDTE.Document.NewWindow() { throw new NotSupportedException(); }
		bool EnvDTE.Document.Redo() { throw new NotSupportedException(); }
		bool EnvDTE.Document.Undo() { throw new NotSupportedException(); }
		object EnvDTE.Document.Object(string ModelKind) { throw new NotSupportedException(); }
		object EnvDTE.Document.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		void EnvDTE.Document.PrintOut() { throw new NotSupportedException(); }
		void EnvDTE.Document.ClearBookmarks() { throw new NotSupportedException(); }
		bool EnvDTE.Document.MarkText(string Pattern, int Flags) { throw new NotSupportedException(); }
		bool EnvDTE.Document.ReplaceText(string FindText, string ReplaceText, int Flags) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.Document.DTE { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.Kind { get { throw new NotSupportedException(); } }
		EnvDTE.Documents EnvDTE.Document.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.Window EnvDTE.Document.ActiveWindow { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.Path { get { throw new NotSupportedException(); } }
		bool EnvDTE.Document.ReadOnly { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		bool EnvDTE.Document.Saved { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.Windows EnvDTE.Document.Windows { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.Document.ProjectItem { get { throw new NotSupportedException(); } }
		object EnvDTE.Document.Selection { get { throw new NotSupportedException(); } }
		object EnvDTE.Document.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.ExtenderCATID { get { throw new NotSupportedException(); } }
		int EnvDTE.Document.IndentSize { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.Language { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		int EnvDTE.Document.TabSize { get { throw new NotSupportedException(); } }
		string EnvDTE.Document.Type { get { throw new NotSupportedException(); } }
	}

	partial class HostFileCodeModel
	{
		/// <summary>
		/// No code element can be added, removed or found at a point. Each Add call that Visual
		/// Studio turns into new source text throws here.
		/// </summary>
		EnvDTE.CodeElement EnvDTE.FileCodeModel.CodeElementFromPoint(EnvDTE.TextPoint Point, EnvDTE.vsCMElement Scope) { throw new NotSupportedException(); }
		EnvDTE.CodeNamespace EnvDTE.FileCodeModel.AddNamespace(string Name, object Position) { throw new NotSupportedException(); }
		EnvDTE.CodeClass EnvDTE.FileCodeModel.AddClass(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeInterface EnvDTE.FileCodeModel.AddInterface(string Name, object Position, object Bases, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeFunction EnvDTE.FileCodeModel.AddFunction(string Name, EnvDTE.vsCMFunction Kind, object Type, object Position, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeVariable EnvDTE.FileCodeModel.AddVariable(string Name, object Type, object Position, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeAttribute EnvDTE.FileCodeModel.AddAttribute(string Name, string Value, object Position) { throw new NotSupportedException(); }
		EnvDTE.CodeStruct EnvDTE.FileCodeModel.AddStruct(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeEnum EnvDTE.FileCodeModel.AddEnum(string Name, object Position, object Bases, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeDelegate EnvDTE.FileCodeModel.AddDelegate(string Name, object Type, object Position, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		void EnvDTE.FileCodeModel.Remove(object Element) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.FileCodeModel.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.FileCodeModel.Parent { get { throw new NotSupportedException(); } }
		string EnvDTE.FileCodeModel.Language { get { throw new NotSupportedException(); } }
	}

	partial class HostCodeElements
	{
		void EnvDTE.CodeElements.Reserved1(object Element) { throw new NotSupportedException(); }
		bool EnvDTE.CodeElements.CreateUniqueID(string Prefix, ref string NewName) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.CodeElements.DTE { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeElements.Parent { get { throw new NotSupportedException(); } }
	}

	partial class HostCodeNamespace
	{
		/// <summary>
		/// Positions, extenders, parent, collection and comments of a namespace throw under both
		/// the CodeNamespace and the CodeElement views.
		/// </summary>
		object EnvDTE.CodeNamespace.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeNamespace.GetStartPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeNamespace.GetEndPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.CodeNamespace EnvDTE.CodeNamespace.AddNamespace(string Name, object Position) { throw new NotSupportedException(); }
		EnvDTE.CodeClass EnvDTE.CodeNamespace.AddClass(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeInterface EnvDTE.CodeNamespace.AddInterface(string Name, object Position, object Bases, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeStruct EnvDTE.CodeNamespace.AddStruct(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeEnum EnvDTE.CodeNamespace.AddEnum(string Name, object Position, object Bases, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeDelegate EnvDTE.CodeNamespace.AddDelegate(string Name, object Type, object Position, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		void EnvDTE.CodeNamespace.Remove(object Element) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.CodeNamespace.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeNamespace.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.CodeNamespace.ProjectItem { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeNamespace.IsCodeType { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMInfoLocation EnvDTE.CodeNamespace.InfoLocation { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeNamespace.Language { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeNamespace.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeNamespace.ExtenderCATID { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeNamespace.Parent { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeNamespace.DocComment { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE.CodeNamespace.Comment { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		object EnvDTE.CodeElement.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeElement.GetStartPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeElement.GetEndPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.CodeElement.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeElement.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.CodeElement.ProjectItem { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeElement.IsCodeType { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMInfoLocation EnvDTE.CodeElement.InfoLocation { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeElement.Language { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeElement.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeElement.ExtenderCATID { get { throw new NotSupportedException(); } }
	}

	partial class HostCodeClass
	{
		/// <summary>
		/// Adding bases, members, attributes or nested types throws, as do GetStartPoint and
		/// GetEndPoint, so a class cannot be changed or located in its file through these members.
		/// </summary>
		object EnvDTE.CodeClass.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeClass.GetStartPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeClass.GetEndPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.CodeElement EnvDTE.CodeClass.AddBase(object Base, object Position) { throw new NotSupportedException(); }
		EnvDTE.CodeAttribute EnvDTE.CodeClass.AddAttribute(string Name, string Value, object Position) { throw new NotSupportedException(); }
		void EnvDTE.CodeClass.RemoveBase(object Element) { throw new NotSupportedException(); }
		void EnvDTE.CodeClass.RemoveMember(object Element) { throw new NotSupportedException(); }
		bool EnvDTE.CodeClass.get_IsDerivedFrom(string FullName) { throw new NotSupportedException(); }
		EnvDTE.CodeInterface EnvDTE.CodeClass.AddImplementedInterface(object Base, object Position) { throw new NotSupportedException(); }
		EnvDTE.CodeFunction EnvDTE.CodeClass.AddFunction(string Name, EnvDTE.vsCMFunction Kind, object Type, object Position, EnvDTE.vsCMAccess Access, object Location) { throw new NotSupportedException(); }
		EnvDTE.CodeProperty EnvDTE.CodeClass.AddProperty(string GetterName, string PutterName, object Type, object Position, EnvDTE.vsCMAccess Access, object Location) { throw new NotSupportedException(); }
		EnvDTE.CodeClass EnvDTE.CodeClass.AddClass(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeStruct EnvDTE.CodeClass.AddStruct(string Name, object Position, object Bases, object ImplementedInterfaces, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeEnum EnvDTE.CodeClass.AddEnum(string Name, object Position, object Bases, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		EnvDTE.CodeDelegate EnvDTE.CodeClass.AddDelegate(string Name, object Type, object Position, EnvDTE.vsCMAccess Access) { throw new NotSupportedException(); }
		void EnvDTE.CodeClass.RemoveInterface(object Element) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.CodeClass.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeClass.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.CodeClass.ProjectItem { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeClass.IsCodeType { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMInfoLocation EnvDTE.CodeClass.InfoLocation { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeClass.Language { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeClass.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeClass.ExtenderCATID { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeClass.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.CodeNamespace EnvDTE.CodeClass.Namespace { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeClass.Bases { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMAccess EnvDTE.CodeClass.Access { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeClass.Attributes { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeClass.DocComment { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE.CodeClass.Comment { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeClass.DerivedTypes { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeClass.ImplementedInterfaces { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeClass.IsAbstract { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		object EnvDTE.CodeElement.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeElement.GetStartPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeElement.GetEndPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.CodeElement.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeElement.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.CodeElement.ProjectItem { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeElement.IsCodeType { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMInfoLocation EnvDTE.CodeElement.InfoLocation { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeElement.Language { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeElement.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeElement.ExtenderCATID { get { throw new NotSupportedException(); } }
	}

	partial class HostCodeFunction
	{
		/// <summary>
		/// A function's parameters, return type, access, attributes and positions throw, so neither
		/// its signature nor its place in the file can be read or changed.
		/// </summary>
		object EnvDTE.CodeFunction.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeFunction.GetStartPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeFunction.GetEndPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		string EnvDTE.CodeFunction.get_Prototype(int Flags) { throw new NotSupportedException(); }
		EnvDTE.CodeParameter EnvDTE.CodeFunction.AddParameter(string Name, object Type, object Position) { throw new NotSupportedException(); }
		EnvDTE.CodeAttribute EnvDTE.CodeFunction.AddAttribute(string Name, string Value, object Position) { throw new NotSupportedException(); }
		void EnvDTE.CodeFunction.RemoveParameter(object Element) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.CodeFunction.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeFunction.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.CodeFunction.ProjectItem { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeFunction.IsCodeType { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMInfoLocation EnvDTE.CodeFunction.InfoLocation { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeFunction.Language { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeFunction.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeFunction.ExtenderCATID { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeFunction.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMFunction EnvDTE.CodeFunction.FunctionKind { get { throw new NotSupportedException(); } }
		EnvDTE.CodeTypeRef EnvDTE.CodeFunction.Type { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeFunction.Parameters { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMAccess EnvDTE.CodeFunction.Access { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		bool EnvDTE.CodeFunction.IsOverloaded { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeFunction.IsShared { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		bool EnvDTE.CodeFunction.MustImplement { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeFunction.Overloads { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeFunction.Attributes { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeFunction.DocComment { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE.CodeFunction.Comment { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		bool EnvDTE.CodeFunction.CanOverride { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		object EnvDTE.CodeElement.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeElement.GetStartPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeElement.GetEndPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.CodeElement.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeElement.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.CodeElement.ProjectItem { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeElement.IsCodeType { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMInfoLocation EnvDTE.CodeElement.InfoLocation { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeElement.Language { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeElement.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeElement.ExtenderCATID { get { throw new NotSupportedException(); } }
	}

	partial class HostCodeVariable
	{
		/// <summary>
		/// A variable's type, access, attributes and positions throw, both through CodeVariable and
		/// through CodeElement.
		/// </summary>
		object EnvDTE.CodeVariable.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeVariable.GetStartPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeVariable.GetEndPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		string EnvDTE.CodeVariable.get_Prototype(int Flags) { throw new NotSupportedException(); }
		EnvDTE.CodeAttribute EnvDTE.CodeVariable.AddAttribute(string Name, string Value, object Position) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.CodeVariable.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeVariable.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.CodeVariable.ProjectItem { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeVariable.IsCodeType { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMInfoLocation EnvDTE.CodeVariable.InfoLocation { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeVariable.Language { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeVariable.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeVariable.ExtenderCATID { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeVariable.Parent { get { throw new NotSupportedException(); } }
		EnvDTE.CodeTypeRef EnvDTE.CodeVariable.Type { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.vsCMAccess EnvDTE.CodeVariable.Access { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeVariable.Attributes { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeVariable.DocComment { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		string EnvDTE.CodeVariable.Comment { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		bool EnvDTE.CodeVariable.IsShared { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
		object EnvDTE.CodeElement.get_Extender(string ExtenderName) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeElement.GetStartPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.TextPoint EnvDTE.CodeElement.GetEndPoint(EnvDTE.vsCMPart Part) { throw new NotSupportedException(); }
		EnvDTE.DTE EnvDTE.CodeElement.DTE { get { throw new NotSupportedException(); } }
		EnvDTE.CodeElements EnvDTE.CodeElement.Collection { get { throw new NotSupportedException(); } }
		EnvDTE.ProjectItem EnvDTE.CodeElement.ProjectItem { get { throw new NotSupportedException(); } }
		bool EnvDTE.CodeElement.IsCodeType { get { throw new NotSupportedException(); } }
		EnvDTE.vsCMInfoLocation EnvDTE.CodeElement.InfoLocation { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeElement.Language { get { throw new NotSupportedException(); } }
		object EnvDTE.CodeElement.ExtenderNames { get { throw new NotSupportedException(); } }
		string EnvDTE.CodeElement.ExtenderCATID { get { throw new NotSupportedException(); } }
	}

}
