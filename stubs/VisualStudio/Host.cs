// Stand-in for Visual Studio: plain managed classes implementing the EnvDTE / EnvDTE80 /
// VSLangProj interfaces that the wizards and the add-in call, over project folders on disk.
// A project is a folder and its project file (<Name>.csproj or <Name>.vbproj, which keeps the
// properties, references and imports); its items are the files and folders under it. Members
// that nothing calls are in Unsupported.cs and throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace VsHost
{
	/// <summary>The host application: a solution, the selection, the commands.</summary>
	public partial class HostDte : EnvDTE80.DTE2, EnvDTE._DTE
	{
		public HostDte()
		{
			Solution = new HostSolution(this);
			SelectedItems = new HostSelectedItems(this);
			Commands = new HostCommands(this);
		}

		public HostSolution Solution { get; private set; }
		public HostSelectedItems SelectedItems { get; private set; }
		public HostCommands Commands { get; private set; }

		/// <summary>The folder that holds the project templates LaunchWizard copies.</summary>
		public string TemplateDir { get; set; }

		/// <summary>Opens the project of the given project file and adds it to the solution.</summary>
		public HostProject OpenProject(string projectFile)
		{
			var prj = new HostProject(this, projectFile);
			Solution.m_projects.Add(prj);
			return prj;
		}

		/// <summary>Selects one item, as a click in the solution explorer does.</summary>
		public void Select(HostProjectItem item) { SelectedItems.m_items = new List<HostProjectItem> { item }; }

		/// <summary>
		/// Gives the first project of the solution as a one-element array, or an empty array when
		/// there are none, and ignores the selection. Visual Studio gives the projects selected in
		/// Solution Explorer.
		/// </summary>
		object Active { get { return Solution.m_projects.Cast<object>().Take(1).ToArray(); } }

		EnvDTE.Solution EnvDTE80.DTE2.Solution { get { return Solution; } }
		EnvDTE.Solution EnvDTE.DTE.Solution { get { return Solution; } }
		object EnvDTE80.DTE2.ActiveSolutionProjects { get { return Active; } }
		object EnvDTE.DTE.ActiveSolutionProjects { get { return Active; } }
		EnvDTE.SelectedItems EnvDTE80.DTE2.SelectedItems { get { return SelectedItems; } }
		EnvDTE.SelectedItems EnvDTE.DTE.SelectedItems { get { return SelectedItems; } }
		EnvDTE.Commands EnvDTE80.DTE2.Commands { get { return Commands; } }
		EnvDTE.Commands EnvDTE.DTE.Commands { get { return Commands; } }
		EnvDTE.DTE EnvDTE80.DTE2.DTE { get { return this; } }
		EnvDTE.DTE EnvDTE.DTE.DTE { get { return this; } }

		EnvDTE.wizardResult EnvDTE80.DTE2.LaunchWizard(string vszFile, ref object[] contextParams) { return LaunchWizard(vszFile, contextParams); }
		EnvDTE.wizardResult EnvDTE.DTE.LaunchWizard(string vszFile, ref object[] contextParams) { return LaunchWizard(vszFile, contextParams); }

		/// <summary>
		/// Makes a new project from a template folder: contextParams[1] is its name, [2] its folder.
		/// The template's files are copied, the project file named after the project.
		/// </summary>
		EnvDTE.wizardResult LaunchWizard(string template, object[] contextParams)
		{
			// Only contextParams[1] and [2] are read, the template is a folder of files to copy,
			// and success is always reported. Visual Studio's LaunchWizard instead runs the wizard
			// that a .vsz file names.
			CreateProject(template, (string)contextParams[1], (string)contextParams[2]);
			return EnvDTE.wizardResult.wizardResultSuccess;
		}

		/// <summary>A new project in dir from the template folder, added to the solution.</summary>
		public HostProject CreateProject(string template, string name, string dir)
		{
			dir = LocalPath(dir);
			Directory.CreateDirectory(dir);
			string ext = ".csproj";
			foreach (string f in Directory.GetFiles(template, "*", SearchOption.AllDirectories))
			{
				string rel = f.Substring(template.Length).TrimStart(Path.DirectorySeparatorChar);
				if (rel.EndsWith("proj"))
				{
					ext = Path.GetExtension(rel);
					rel = name + ext;
				}
				string to = Path.Combine(dir, rel);
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.WriteAllText(to, File.ReadAllText(f).Replace("$safeprojectname$", name));
			}
			return OpenProject(Path.Combine(dir, name + ext));
		}
	}

	partial class HostDte
	{
		const string LocalHost = "http://localhost/";

		/// <summary>A local web address as the folder under the web server's root (IIS's PathWWWRoot) that serves it.</summary>
		public static string LocalPath(string dir)
		{
			if (!dir.StartsWith(LocalHost, StringComparison.OrdinalIgnoreCase))
				return dir;
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp"))
				return Path.Combine((string)key.GetValue("PathWWWRoot"), dir.Substring(LocalHost.Length).Replace('/', Path.DirectorySeparatorChar));
		}
	}

	public partial class HostSolution : EnvDTE.Solution, EnvDTE80.Solution2
	{
		internal readonly List<HostProject> m_projects = new List<HostProject>();
		readonly HostDte m_dte;

		internal HostSolution(HostDte dte) { m_dte = dte; }

		public IEnumerator GetEnumerator() { return m_projects.ToList().GetEnumerator(); }

		EnvDTE.Projects EnvDTE._Solution.Projects { get { return new HostProjects(m_dte, m_projects); } }
		EnvDTE.Project EnvDTE._Solution.Item(object index) { return HostProjects.Find(m_projects, index); }
		int EnvDTE._Solution.Count { get { return m_projects.Count; } }
		EnvDTE.DTE EnvDTE._Solution.DTE { get { return m_dte; } }

		/// <summary>The folder of a project template: &lt;TemplateDir&gt;/&lt;language&gt;/&lt;template without .zip&gt;.</summary>
		string EnvDTE80.Solution2.GetProjectTemplate(string templateName, string language)
		{
			// No template file is located and the folder need not exist. Visual Studio's
			// GetProjectTemplate returns the path of the template's .vstemplate file.
			return Path.Combine(m_dte.TemplateDir, language.Replace('\\', Path.DirectorySeparatorChar), Path.GetFileNameWithoutExtension(templateName));
		}
	}

	public partial class HostProjects : EnvDTE.Projects
	{
		readonly HostDte m_dte;
		readonly List<HostProject> m_projects;

		internal HostProjects(HostDte dte, List<HostProject> projects) { m_dte = dte; m_projects = projects; }

		/// <summary>By position from 1, or by name.</summary>
		internal static HostProject Find(List<HostProject> projects, object index)
		{
			HostProject prj = index is string ? projects.FirstOrDefault(p => p.Name == (string)index)
				: Convert.ToInt32(index) >= 1 && Convert.ToInt32(index) <= projects.Count ? projects[Convert.ToInt32(index) - 1] : null;
			if (prj == null)
				throw new ArgumentException("No project " + index);
			return prj;
		}

		public IEnumerator GetEnumerator() { return m_projects.ToList().GetEnumerator(); }
		EnvDTE.Project EnvDTE.Projects.Item(object index) { return Find(m_projects, index); }
		int EnvDTE.Projects.Count { get { return m_projects.Count; } }
		EnvDTE.DTE EnvDTE.Projects.DTE { get { return m_dte; } }
	}

	/// <summary>A project: a folder with its project file.</summary>
	public partial class HostProject : EnvDTE.Project
	{
		public const string CSharpKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
		public const string VBKind = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";

		readonly HostDte m_dte;
		internal readonly XDocument m_file;

		internal HostProject(HostDte dte, string projectFile)
		{
			m_dte = dte;
			FullName = Path.GetFullPath(projectFile);
			m_file = File.Exists(FullName) ? XDocument.Load(FullName) : new XDocument(new XElement("Project"));
			if (m_file.Root.Element("PropertyGroup") == null)
				m_file.Root.AddFirst(new XElement("PropertyGroup"));
			if (Property("RootNamespace") == null)
				SetProperty("RootNamespace", Name);
			ProjectItems = new HostProjectItems(this, null, Dir);
			ProjectItems.Load();
			VSProject = new HostVSProject(this);
			Properties = new HostProperties(this, null);
			Save();
		}

		public string FullName { get; private set; }
		public string Name { get { return Path.GetFileNameWithoutExtension(FullName); } }
		public string Dir { get { return Path.GetDirectoryName(FullName); } }
		public string Kind { get { return FullName.EndsWith(".vbproj", StringComparison.OrdinalIgnoreCase) ? VBKind : CSharpKind; } }
		public HostProjectItems ProjectItems { get; private set; }
		public HostVSProject VSProject { get; private set; }
		public HostProperties Properties { get; private set; }
		public HostDte DTE { get { return m_dte; } }

		internal string Property(string name)
		{
			XElement x = m_file.Root.Element("PropertyGroup").Element(name);
			return x == null ? null : x.Value;
		}

		internal void SetProperty(string name, object value)
		{
			m_file.Root.Element("PropertyGroup").SetElementValue(name, value);
			Save();
		}

		internal void Save() { m_file.Save(FullName); }

		/// <summary>
		/// Setting the name throws here, while Visual Studio's Project.Name setter renames the
		/// project.
		/// </summary>
		string EnvDTE.Project.Name { get { return Name; } set { throw new NotSupportedException(); } }
		string EnvDTE.Project.FullName { get { return FullName; } }
		string EnvDTE.Project.Kind { get { return Kind; } }
		EnvDTE.ProjectItems EnvDTE.Project.ProjectItems { get { return ProjectItems; } }
		EnvDTE.Properties EnvDTE.Project.Properties { get { return Properties; } }
		object EnvDTE.Project.Object { get { return VSProject; } }
		EnvDTE.DTE EnvDTE.Project.DTE { get { return m_dte; } }
		/// <summary>
		/// Both ignore the name they are given and rewrite the project file in place, where Visual
		/// Studio's SaveAs saves under the new name.
		/// </summary>
		void EnvDTE.Project.SaveAs(string NewFileName) { Save(); }
		void EnvDTE.Project.Save(string FileName) { Save(); }
	}

	/// <summary>
	/// A project's or a folder's items, kept in step with the disk: a file added under a nested
	/// folder brings that folder in as an item.
	/// </summary>
	public partial class HostProjectItems : EnvDTE.ProjectItems
	{
		internal readonly List<HostProjectItem> m_items = new List<HostProjectItem>();
		readonly HostProject m_project;
		readonly HostProjectItem m_parent;
		readonly string m_dir;

		internal HostProjectItems(HostProject project, HostProjectItem parent, string dir)
		{
			m_project = project;
			m_parent = parent;
			m_dir = dir;
		}

		internal void Load()
		{
			if (!Directory.Exists(m_dir))
				return;
			// Items are read from the folders and files on disk, with top-level bin and obj
			// skipped. Visual Studio takes a project's items from the entries in its project file.
			foreach (string d in Directory.GetDirectories(m_dir).OrderBy(d => d))
				if (m_parent != null || !new[] { "bin", "obj" }.Contains(Path.GetFileName(d).ToLowerInvariant()))
					Add(d, true).ProjectItems.Load();
			foreach (string f in Directory.GetFiles(m_dir).OrderBy(f => f))
				if (f != m_project.FullName)
					Add(f, false);
		}

		static readonly string[] Dependents = { "Designer.cs", "Designer.vb", "resx", "aspx.cs", "aspx.vb" };

		/// <summary>True when the file depends on the other, as A.Designer.cs, A.resx or A.aspx.cs do on A.cs or A.aspx.</summary>
		static bool DependsOn(string dep, string owner)
		{
			string baseName = System.IO.Path.GetFileNameWithoutExtension(owner);
			return dep != owner && dep.StartsWith(baseName + ".") && Dependents.Contains(dep.Substring(baseName.Length + 1))
				&& !Dependents.Any(d => owner.EndsWith("." + d));
		}

		/// <summary>The item of a path; a dependent file goes under the item it depends on.</summary>
		HostProjectItem Add(string path, bool folder)
		{
			HostProjectItem item = m_items.FirstOrDefault(i => i.Path == path);
			if (item != null)
				return item;
			string name = System.IO.Path.GetFileName(path);
			// Nesting is guessed from file names through DependsOn, where Visual Studio nests an
			// item by the DependentUpon entry in the project file.
			HostProjectItem owner = folder ? null : m_items.FirstOrDefault(i => !i.IsFolder && DependsOn(name, i.Name));
			if (owner != null)
				return owner.ProjectItems.Add(path, false);
			m_items.Add(item = new HostProjectItem(m_project, this, path, folder));
			foreach (HostProjectItem dep in m_items.Where(i => !i.IsFolder && DependsOn(i.Name, name)).ToList())
			{
				m_items.Remove(dep);
				item.ProjectItems.m_items.Add(dep);
			}
			return item;
		}

		/// <summary>The item of a file or folder under this one's folder, the folders between made items too.</summary>
		internal HostProjectItem AddPath(string path, bool folder)
		{
			path = System.IO.Path.GetFullPath(path);
			string rel = path.StartsWith(m_dir + System.IO.Path.DirectorySeparatorChar) ? path.Substring(m_dir.Length + 1) : null;
			if (rel == null)
				return Add(path, folder);
			int sep = rel.IndexOf(System.IO.Path.DirectorySeparatorChar);
			if (sep < 0)
				return Add(path, folder);
			HostProjectItem dir = Add(System.IO.Path.Combine(m_dir, rel.Substring(0, sep)), true);
			return dir.ProjectItems.AddPath(path, folder);
		}

		internal void Remove(HostProjectItem item) { m_items.Remove(item); }

		public int Count { get { return m_items.Count; } }
		public IEnumerator GetEnumerator() { return m_items.ToList().GetEnumerator(); }

		/// <summary>By position from 1, or by name (without case); a missing item throws.</summary>
		public HostProjectItem Item(object index)
		{
			HostProjectItem item = index is string ? m_items.FirstOrDefault(i => string.Equals(i.Name, (string)index, StringComparison.OrdinalIgnoreCase))
				: Convert.ToInt32(index) >= 1 && Convert.ToInt32(index) <= m_items.Count ? m_items[Convert.ToInt32(index) - 1] : null;
			if (item == null)
				throw new ArgumentException("No item " + index);
			return item;
		}

		EnvDTE.ProjectItem EnvDTE.ProjectItems.Item(object index) { return Item(index); }
		int EnvDTE.ProjectItems.Count { get { return Count; } }
		EnvDTE.Project EnvDTE.ProjectItems.ContainingProject { get { return m_project; } }
		EnvDTE.DTE EnvDTE.ProjectItems.DTE { get { return m_project.DTE; } }
		object EnvDTE.ProjectItems.Parent { get { return (object)m_parent ?? m_project; } }

		/// <summary>
		/// Adding an item changes only the in-memory lists, and the project file gains no entry for
		/// it as it would in Visual Studio.
		/// </summary>
		EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromFile(string FileName) { return AddPath(FileName, false); }

		EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFolder(string Name, string Kind)
		{
			string dir = System.IO.Path.Combine(m_dir, Name);
			Directory.CreateDirectory(dir);
			return AddPath(dir, true);
		}

		/// <summary>Copies the template file in under the given name.</summary>
		EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromTemplate(string FileName, string Name)
		{
			string to = System.IO.Path.Combine(m_dir, Name);
			File.Copy(FileName, to, true);
			return AddPath(to, false);
		}

		EnvDTE.ProjectItem EnvDTE.ProjectItems.AddFromFileCopy(string FilePath)
		{
			string to = System.IO.Path.Combine(m_dir, System.IO.Path.GetFileName(FilePath));
			if (Directory.Exists(FilePath))
			{
				foreach (string f in Directory.GetFiles(FilePath, "*", SearchOption.AllDirectories))
				{
					string t = System.IO.Path.Combine(to, f.Substring(FilePath.Length).TrimStart(System.IO.Path.DirectorySeparatorChar));
					Directory.CreateDirectory(System.IO.Path.GetDirectoryName(t));
					File.Copy(f, t, true);
				}
				HostProjectItem dir = AddPath(to, true);
				dir.ProjectItems.Load();
				return dir;
			}
			File.Copy(FilePath, to, true);
			return AddPath(to, false);
		}
	}

	/// <summary>A file or folder of a project.</summary>
	public partial class HostProjectItem : EnvDTE.ProjectItem
	{
		public const string FileKind = "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";
		public const string FolderKind = "{6BB5F8EF-4483-11D3-8BCF-00C04F8EC28C}";

		readonly HostProject m_project;
		readonly HostProjectItems m_collection;

		internal HostProjectItem(HostProject project, HostProjectItems collection, string path, bool folder)
		{
			m_project = project;
			m_collection = collection;
			Path = path;
			IsFolder = folder;
			ProjectItems = new HostProjectItems(project, this, folder ? path : System.IO.Path.GetDirectoryName(path));
		}

		public string Path { get; private set; }
		public bool IsFolder { get; private set; }
		public string Name { get { return System.IO.Path.GetFileName(Path); } }
		public HostProjectItems ProjectItems { get; private set; }

		/// <summary>The item's file; a folder's path ends with the separator, as Visual Studio gives it.</summary>
		public string FileName { get { return IsFolder ? Path + System.IO.Path.DirectorySeparatorChar : Path; } }

		/// <summary>Takes the item out of the project and deletes it from the disk.</summary>
		public void Delete()
		{
			if (IsFolder && Directory.Exists(Path))
				Directory.Delete(Path, true);
			else if (File.Exists(Path))
				File.Delete(Path);
			m_collection.Remove(this);
		}

		string EnvDTE.ProjectItem.Name { get { return Name; } set { throw new NotSupportedException(); } }
		string EnvDTE.ProjectItem.get_FileNames(short index) { return FileName; }
		short EnvDTE.ProjectItem.FileCount { get { return 1; } }
		string EnvDTE.ProjectItem.Kind { get { return IsFolder ? FolderKind : FileKind; } }
		EnvDTE.ProjectItems EnvDTE.ProjectItem.ProjectItems { get { return ProjectItems; } }
		EnvDTE.ProjectItems EnvDTE.ProjectItem.Collection { get { return m_collection; } }
		EnvDTE.Project EnvDTE.ProjectItem.ContainingProject { get { return m_project; } }
		EnvDTE.Project EnvDTE.ProjectItem.SubProject { get { return null; } }
		EnvDTE.DTE EnvDTE.ProjectItem.DTE { get { return m_project.DTE; } }
		EnvDTE.Properties EnvDTE.ProjectItem.Properties { get { return new HostProperties(m_project, this); } }
		void EnvDTE.ProjectItem.Delete() { Delete(); }
		EnvDTE.FileCodeModel EnvDTE.ProjectItem.FileCodeModel { get { return IsFolder ? null : new HostFileCodeModel(Path); } }
		EnvDTE.Document EnvDTE.ProjectItem.Document { get { return new HostDocument(Path); } }
		/// <summary>
		/// Opens no window and gives null, where Visual Studio opens the item and returns its
		/// window.
		/// </summary>
		EnvDTE.Window EnvDTE.ProjectItem.Open(string ViewKind) { return null; }
		/// <summary>
		/// Does nothing, while Visual Studio saves the item.
		/// </summary>
		void EnvDTE.ProjectItem.Save(string FileName) { }
		/// <summary>
		/// Drops the item from the in-memory list only and leaves the file. Since items are read
		/// from disk, it comes back when the folder is loaded again.
		/// </summary>
		void EnvDTE.ProjectItem.Remove() { m_collection.Remove(this); }
	}

	/// <summary>A project's properties (kept in its project file), or an item's FullPath.</summary>
	public partial class HostProperties : EnvDTE.Properties
	{
		readonly HostProject m_project;
		readonly HostProjectItem m_item;

		internal HostProperties(HostProject project, HostProjectItem item) { m_project = project; m_item = item; }

		public IEnumerator GetEnumerator() { return new[] { "FullPath", "RootNamespace", "StartAction", "StartPage" }.Select(n => new HostProperty(this, n)).ToList().GetEnumerator(); }

		internal object Get(string name)
		{
			if (name == "FullPath")
				return m_item != null ? m_item.FileName : m_project.Dir + Path.DirectorySeparatorChar;
			return m_item == null ? m_project.Property(name) : null;
		}

		internal void Set(string name, object value)
		{
			if (m_item != null || name == "FullPath")
				throw new NotSupportedException("Read-only property " + name);
			m_project.SetProperty(name, value);
		}

		EnvDTE.Property EnvDTE.Properties.Item(object index)
		{
			string name = (string)index;
			if (name != "FullPath" && (m_item != null || !new[] { "RootNamespace", "StartAction", "StartPage" }.Contains(name)))
				throw new ArgumentException("No property " + name);
			return new HostProperty(this, name);
		}

		/// <summary>
		/// Fixed at 4, matching the four names the enumerator lists. Visual Studio exposes many
		/// more project and item properties.
		/// </summary>
		int EnvDTE.Properties.Count { get { return 4; } }
	}

	public partial class HostProperty : EnvDTE.Property
	{
		readonly HostProperties m_props;
		readonly string m_name;

		internal HostProperty(HostProperties props, string name) { m_props = props; m_name = name; }

		object EnvDTE.Property.Value { get { return m_props.Get(m_name); } set { m_props.Set(m_name, value); } }
		void EnvDTE.Property.let_Value(object lppvReturn) { m_props.Set(m_name, lppvReturn); }
		string EnvDTE.Property.Name { get { return m_name; } }
	}

	public partial class HostSelectedItems : EnvDTE.SelectedItems
	{
		readonly HostDte m_dte;
		internal List<HostProjectItem> m_items = new List<HostProjectItem>();

		internal HostSelectedItems(HostDte dte) { m_dte = dte; }

		public IEnumerator GetEnumerator() { return m_items.Select(i => new HostSelectedItem(i)).ToList().GetEnumerator(); }
		int EnvDTE.SelectedItems.Count { get { return m_items.Count; } }
		EnvDTE.SelectedItem EnvDTE.SelectedItems.Item(object index) { return new HostSelectedItem(m_items[Convert.ToInt32(index) - 1]); }
	}

	public partial class HostSelectedItem : EnvDTE.SelectedItem
	{
		readonly HostProjectItem m_item;

		internal HostSelectedItem(HostProjectItem item) { m_item = item; }

		EnvDTE.ProjectItem EnvDTE.SelectedItem.ProjectItem { get { return m_item; } }
		string EnvDTE.SelectedItem.Name { get { return m_item.Name; } }
	}

	/// <summary>The named commands add-ins register.</summary>
	public partial class HostCommands : EnvDTE.Commands
	{
		readonly HostDte m_dte;
		readonly List<HostCommand> m_commands = new List<HostCommand>();

		internal HostCommands(HostDte dte) { m_dte = dte; }

		public IEnumerator GetEnumerator() { return m_commands.ToList().GetEnumerator(); }
		int EnvDTE.Commands.Count { get { return m_commands.Count; } }

		EnvDTE.Command EnvDTE.Commands.Item(object index, int ID)
		{
			// Looks up by full command name only and ignores ID, where Visual Studio also accepts
			// a command GUID together with an ID.
			HostCommand cmd = m_commands.FirstOrDefault(c => c.Name == (string)index);
			if (cmd == null)
				throw new ArgumentException("No command " + index);
			return cmd;
		}

		/// <summary>Registers AddIn.ProgID + "." + name.</summary>
		EnvDTE.Command EnvDTE.Commands.AddNamedCommand(EnvDTE.AddIn AddInInstance, string Name, string ButtonText, string Tooltip,
			bool MSOButton, int Bitmap, ref object[] ContextUIGUIDs, int vsCommandDisabledFlagsValue)
		{
			var cmd = new HostCommand(AddInInstance.ProgID + "." + Name, ButtonText);
			m_commands.Add(cmd);
			return cmd;
		}
	}

	public partial class HostCommand : EnvDTE.Command
	{
		internal HostCommand(string name, string text) { Name = name; Text = text; }

		public string Name { get; private set; }
		public string Text { get; private set; }

		string EnvDTE.Command.Name { get { return Name; } }
	}

	/// <summary>The add-in instance handed to OnConnection.</summary>
	public partial class HostAddIn : EnvDTE.AddIn
	{
		readonly string m_progId;

		public HostAddIn(string progId) { m_progId = progId; }

		string EnvDTE.AddIn.ProgID { get { return m_progId; } }
		string EnvDTE.AddIn.Name { get { return m_progId; } }
	}

	/// <summary>The language side of a project: references and (VB) imports, kept in its project file.</summary>
	public partial class HostVSProject : VSLangProj.VSProject
	{
		readonly HostProject m_project;

		internal HostVSProject(HostProject project)
		{
			m_project = project;
			References = new HostReferences(project);
			Imports = new HostImports(project);
		}

		public HostReferences References { get; private set; }
		public HostImports Imports { get; private set; }

		VSLangProj.References VSLangProj.VSProject.References { get { return References; } }
		VSLangProj.Imports VSLangProj.VSProject.Imports { get { return Imports; } }
		EnvDTE.Project VSLangProj.VSProject.Project { get { return m_project; } }
		void VSLangProj.VSProject.Refresh() { }
	}

	public partial class HostReferences : VSLangProj.References
	{
		readonly HostProject m_project;

		internal HostReferences(HostProject project) { m_project = project; }

		IEnumerable<XElement> Elements { get { return m_project.m_file.Root.Elements("ItemGroup").Elements("Reference"); } }

		public IEnumerator GetEnumerator() { return Elements.Select(x => new HostReference(this, x)).ToList().GetEnumerator(); }
		int VSLangProj.References.Count { get { return Elements.Count(); } }

		/// <summary>The reference of that assembly name, or null.</summary>
		VSLangProj.Reference VSLangProj.References.Find(string bstrIdentity)
		{
			XElement x = Elements.FirstOrDefault(e => string.Equals((string)e.Attribute("Include"), bstrIdentity, StringComparison.OrdinalIgnoreCase));
			return x == null ? null : new HostReference(this, x);
		}

		/// <summary>Adds an assembly by name or by path (kept as its HintPath).</summary>
		VSLangProj.Reference VSLangProj.References.Add(string bstrPath)
		{
			// No assembly is loaded: Name and Identity are the Include text and Path is the
			// HintPath, or "" for a reference added by name. Visual Studio resolves the assembly
			// and fills these from it.
			string name = bstrPath.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) ? Path.GetFileNameWithoutExtension(bstrPath) : bstrPath;
			var x = new XElement("Reference", new XAttribute("Include", name));
			if (name != bstrPath)
				x.Add(new XElement("HintPath", bstrPath));
			Group("Reference").Add(x);
			m_project.Save();
			return new HostReference(this, x);
		}

		internal XElement Group(string kind)
		{
			XElement g = m_project.m_file.Root.Elements("ItemGroup").FirstOrDefault(e => e.Element(kind) != null);
			if (g == null)
				m_project.m_file.Root.Add(g = new XElement("ItemGroup"));
			return g;
		}

		internal void Remove(XElement x)
		{
			x.Remove();
			m_project.Save();
		}
	}

	public partial class HostReference : VSLangProj.Reference
	{
		readonly HostReferences m_refs;
		readonly XElement m_x;

		internal HostReference(HostReferences refs, XElement x) { m_refs = refs; m_x = x; }

		string VSLangProj.Reference.Name { get { return (string)m_x.Attribute("Include"); } }
		string VSLangProj.Reference.Identity { get { return (string)m_x.Attribute("Include"); } }
		string VSLangProj.Reference.Path { get { return (string)m_x.Element("HintPath") ?? ""; } }
		void VSLangProj.Reference.Remove() { m_refs.Remove(m_x); }
	}

	public partial class HostImports : VSLangProj.Imports
	{
		readonly HostProject m_project;

		internal HostImports(HostProject project) { m_project = project; }

		IEnumerable<XElement> Elements { get { return m_project.m_file.Root.Elements("ItemGroup").Elements("Import"); } }

		public IEnumerator GetEnumerator() { return Elements.Select(x => (string)x.Attribute("Include")).ToList().GetEnumerator(); }
		int VSLangProj.Imports.Count { get { return Elements.Count(); } }

		/// <summary>Adds a namespace import unless the project has it.</summary>
		void VSLangProj.Imports.Add(string bstrImport)
		{
			if (Elements.Any(x => (string)x.Attribute("Include") == bstrImport))
				return;
			XElement g = m_project.m_file.Root.Elements("ItemGroup").FirstOrDefault(e => e.Element("Import") != null);
			if (g == null)
				m_project.m_file.Root.Add(g = new XElement("ItemGroup"));
			g.Add(new XElement("Import", new XAttribute("Include", bstrImport)));
			m_project.Save();
		}
	}
}
