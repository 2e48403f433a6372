// Stand-in for the DalteRia runtime (sddnet): the application, loaded from a program definition
// <SYSTEM>.<PROGRAM>.xml in the repository folder named by DALTERIA_REPOSITORY, its data in the
// SQLite file <CONNECTION>.db there; atoms, events and tools.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DalteRia.Sys.Basic;

namespace DalteRia
{
	public interface IApplication
	{
		Groups Groups { get; }
		Cards Cards { get; }
		Blobs Blobs { get; }
		Connection DataConnection { get; }
		string SystemName { get; }
		string ProgramName { get; }
		string ConnectionName { get; }
		string UserName { get; }
		LanguageCode LanguageCode { get; }
		bool IsAtomExist(string name, AtomType type);
		string GetAtomText(string name, AtomType type);
		object CreateExtObj(ExtObject type);
	}

	public delegate void FldChangeEventHandler(object sender, FieldGenEventArgs e);
	public delegate void FldOnErrorEventHandler(object sender, FieldGenEventArgs e);
	public delegate void ProgInitEventHandler(object sender, ApplicationEventArgs e);
	public delegate void ProgEndEventHandler(object sender, ApplicationEventArgs e);
	public delegate void DbAfterInsLineEventHandler(object sender, GroupInstanceEventArgs e);
	public delegate void DbAfterUpdLineEventHandler(object sender, GroupInstanceEventArgs e);
	public delegate void DbAfterDelLineEventHandler(object sender, GroupInstanceEventArgs e);
	public delegate void DbBeforeUpdCardEventHandler(object sender, CardEventArgs e);

	public class ApplicationEventArgs : EventArgs
	{
		public ApplicationEventArgs(Application app) { Application = app; }
		public Application Application { get; private set; }
	}

	public class FieldGenEventArgs : EventArgs
	{
		public FieldGenEventArgs(Field fld, FldEvent evt, int reason, string errorText)
		{
			Field = fld; FldEvent = evt; Reason = reason; ErrorText = errorText;
		}
		public Field Field { get; private set; }
		public FldEvent FldEvent { get; private set; }
		/// <summary>Why the field changed: 1 its value, 2 its choice list, 3 its state.</summary>
		public int Reason { get; private set; }
		public string ErrorText { get; private set; }
	}

	public class GroupInstanceEventArgs : EventArgs
	{
		public GroupInstanceEventArgs(GroupInstance ginst) { GroupInstance = ginst; }
		public GroupInstance GroupInstance { get; private set; }
		public EventState EventState { get; set; }
	}

	public class CardEventArgs : EventArgs
	{
		public CardEventArgs(CardInstance cinst) { CardInstance = cinst; }
		public CardInstance CardInstance { get; private set; }
		public EventState EventState { get; set; }
	}

	public partial class Application : IApplication
	{
		static Application s_app;
		readonly Dictionary<string, Atom> m_atoms = new Dictionary<string, Atom>(StringComparer.OrdinalIgnoreCase);
		bool m_started;

		class Atom
		{
			public Dictionary<LanguageCode, string> Texts = new Dictionary<LanguageCode, string>();
		}

		public Application()
		{
			Groups = new Groups(this);
			Cards = new Cards(this);
			Modules = new List<Module>();
			Errors = new Errors();
			Blobs = new Blobs();
			Tool = new Tool();
		}

		public string SystemName { get; private set; }
		public string ProgramName { get; private set; }
		public string ConnectionName { get; private set; }
		public string UserName { get; private set; }
		public LanguageCode LanguageCode { get; private set; }
		public Groups Groups { get; private set; }
		public Cards Cards { get; private set; }
		public List<Module> Modules { get; private set; }
		public Errors Errors { get; private set; }
		public Blobs Blobs { get; private set; }
		public Tool Tool { get; private set; }
		public Connection DataConnection { get; private set; }

		public event FldChangeEventHandler FldChange;
		public event FldOnErrorEventHandler FldOnError;
		public event ProgInitEventHandler ProgInit;
		public event ProgEndEventHandler ProgEnd;
		public event DbAfterInsLineEventHandler DbAfterInsLine;
		public event DbAfterUpdLineEventHandler DbAfterUpdLine;
		public event DbAfterDelLineEventHandler DbAfterDelLine;
		public event DbBeforeUpdCardEventHandler DbBeforeUpdCard;

		public static Application Create()
		{
			Reset(null);
			return s_app = new Application();
		}

		/// <summary>
		/// An application started on the program and connection of the project's DalteRiaInfo resources: embedded in
		/// the entry assembly (…DalteRiaInfo.resources), else the file App_GlobalResources/DalteRiaInfo.resx beside it
		/// or in the current folder.
		/// </summary>
		public static Application CreateFromRes()
		{
			var values = new System.Collections.Generic.Dictionary<string, string>();
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly();
			string res = asm == null ? null : asm.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("DalteRiaInfo.resources"));
			System.Collections.IDictionaryEnumerator e;
			if (res != null)
				e = new System.Resources.ResourceReader(asm.GetManifestResourceStream(res)).GetEnumerator();
			else
			{
				string file = new[] { AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory }
					.Select(d => Path.Combine(d, "App_GlobalResources", "DalteRiaInfo.resx")).FirstOrDefault(File.Exists);
				if (file == null)
					throw new FileNotFoundException("DalteRiaInfo resources not found");
				e = new System.Resources.ResXResourceReader(file).GetEnumerator();
			}
			while (e.MoveNext())
				values[(string)e.Key] = Convert.ToString(e.Value);
			Func<string, string> v = k => values.ContainsKey(k) ? values[k] : "";
			Application app = Create();
			int lang;
			int.TryParse(v("Language"), out lang);
			if (app.Init(v("SysName"), v("PrgName"), v("ConnName"), v("UserName"), v("Pwd"), (LanguageCode)lang, 0) != 0)
				throw new ApplicationException("The program " + v("SysName") + "." + v("PrgName") + " could not be started");
			return app;
		}

		/// <summary>The factory of the typed card and group instances.</summary>
		public TypedInstanceFactory TypedInstance { get { return TypedInstanceFactory.Of(this); } }

		/// <summary>The application of this process, or null before Create.</summary>
		public static Application GetApplication() { return s_app; }

		/// <summary>
		/// The application a designer works on: the started one, else the repository's first program
		/// definition started on its first connection; null when the repository has none.
		/// </summary>
		public static Application GetApplicationForDesign(IServiceProvider provider)
		{
			if (s_app != null && s_app.m_started)
				return s_app;
			string def = Directory.Exists(RepositoryDir) ? Directory.GetFiles(RepositoryDir, "*.*.xml").OrderBy(f => f).FirstOrDefault() : null;
			string conn = def == null ? null : Directory.GetFiles(RepositoryDir, "*.sql").Concat(Directory.GetFiles(RepositoryDir, "*.db")).OrderBy(f => f).FirstOrDefault();
			if (conn == null)
				return null;
			string[] name = Path.GetFileName(def).Split('.');
			Application app = s_app ?? Create();
			return app.Init(name[0], name[1], Path.GetFileNameWithoutExtension(conn), Environment.UserName, "", LanguageCode.Neutral, 0) == 0 ? app : null;
		}

		/// <summary>Ends the program: the model and the data connection go, the application stays.</summary>
		public static void Reset(object reserved)
		{
			Application app = s_app;
			if (app == null || !app.m_started)
				return;
			app.m_started = false;
			if (app.ProgEnd != null)
				app.ProgEnd(app, new ApplicationEventArgs(app));
			app.Clear();
		}

		void Clear()
		{
			Groups.Clear();
			Cards.Clear();
			Modules.Clear();
			m_atoms.Clear();
			if (DataConnection != null)
				DataConnection.Close();
			DataConnection = null;
		}

		public static string RepositoryDir
		{
			get { return Environment.GetEnvironmentVariable("DALTERIA_REPOSITORY") ?? Directory.GetCurrentDirectory(); }
		}

		public bool IsProgramStarted() { return m_started; }

		/// <summary>Loads the program definition and opens the data connection; 0 on success.</summary>
		public int Init(string system, string program, string connection, string user, string password, LanguageCode language, int options)
		{
			string file = FindFile(system + "." + program + ".xml");
			if (file == null)
				return 1;
			Clear();
			XElement root = XDocument.Load(file).Root;
			SystemName = (string)root.Attribute("system") ?? system;
			ProgramName = (string)root.Attribute("name") ?? program;
			ConnectionName = connection;
			UserName = user;
			LanguageCode = language;
			foreach (XElement x in root.Elements("atom"))
			{
				var atom = new Atom();
				foreach (XElement t in x.Elements("text"))
					atom.Texts[ParseEnum((string)t.Attribute("lang"), LanguageCode.Neutral)] = t.Value;
				m_atoms[Key((string)x.Attribute("name"), ParseEnum((string)x.Attribute("type"), AtomType.Effective))] = atom;
			}
			Definition.Load(this, root);
			if (!string.IsNullOrEmpty(connection))
			{
				DataConnection = Connection.Open(this, connection);
				if (DataConnection == null)
					return 2;
			}
			m_started = true;
			if (ProgInit != null)
				ProgInit(this, new ApplicationEventArgs(this));
			return 0;
		}

		internal static string FindFile(string name)
		{
			if (!Directory.Exists(RepositoryDir))
				return null;
			return Directory.GetFiles(RepositoryDir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
		}

		internal static T ParseEnum<T>(string s, T def) where T : struct
		{
			T v;
			return s != null && Enum.TryParse(s, true, out v) ? v : def;
		}

		static string Key(string name, AtomType type) { return (int)type + ":" + name; }

		public bool IsAtomExist(string name, AtomType type) { return m_atoms.ContainsKey(Key(name, type)); }

		/// <summary>The atom's text in the program's language, else in the neutral one; the name where none.</summary>
		public string GetAtomText(string name, AtomType type)
		{
			Atom atom;
			if (!m_atoms.TryGetValue(Key(name, type), out atom))
				return name;
			string text;
			if (atom.Texts.TryGetValue(LanguageCode, out text) || atom.Texts.TryGetValue(LanguageCode.Neutral, out text))
				return text;
			return atom.Texts.Values.FirstOrDefault() ?? name;
		}

		/// <summary>The names of the atoms of one type, separated by ','.</summary>
		public string GetAtomList(AtomType type)
		{
			string prefix = (int)type + ":";
			return string.Join(",", m_atoms.Keys.Where(k => k.StartsWith(prefix)).Select(k => k.Substring(prefix.Length)));
		}

		public Field Field(string group, string field)
		{
			Group grp = Groups.Find(group);
			return grp == null ? null : grp.Fields.Find(field);
		}

		public ChoiceList CreateChoiceList(ChoiceType type) { return new ChoiceList(); }

		public object CreateExtObj(ExtObject type) { return new IntCodeGen(); }

		internal void RaiseFldChange(Field fld, FldEvent evt, int reason)
		{
			if (FldChange != null)
				FldChange(this, new FieldGenEventArgs(fld, evt, reason, null));
		}

		internal void RaiseFldOnError(Field fld, string error)
		{
			if (FldOnError != null)
				FldOnError(this, new FieldGenEventArgs(fld, FldEvent.Value, 1, error));
		}

		internal EventState RaiseDbLine(int kind, GroupInstance ginst)
		{
			var e = new GroupInstanceEventArgs(ginst);
			if (kind == 0 && DbAfterInsLine != null) DbAfterInsLine(this, e);
			if (kind == 1 && DbAfterUpdLine != null) DbAfterUpdLine(this, e);
			if (kind == 2 && DbAfterDelLine != null) DbAfterDelLine(this, e);
			return e.EventState;
		}

		internal EventState RaiseDbBeforeUpdCard(CardInstance cinst)
		{
			var e = new CardEventArgs(cinst);
			if (DbBeforeUpdCard != null)
				DbBeforeUpdCard(this, e);
			return e.EventState;
		}
	}

}

namespace DalteRia.Sys.Basic
{
	using System;
	using System.IO;

	/// <summary>SQL text helpers over SELECT commands, and the runtime's folders.</summary>
	public class Tool
	{
		static int Find(string sql, string keyword)
		{
			return sql.IndexOf(keyword, StringComparison.OrdinalIgnoreCase);
		}

		public string GetSqlOrderBy(string sql)
		{
			int i = Find(sql, " ORDER BY ");
			return i < 0 ? "" : sql.Substring(i + 10).Trim();
		}

		public string SetSqlOrderBy(string sql, string orderBy)
		{
			int i = Find(sql, " ORDER BY ");
			string head = i < 0 ? sql : sql.Substring(0, i);
			return string.IsNullOrEmpty(orderBy) ? head : head + " ORDER BY " + orderBy;
		}

		/// <summary>Replaces what follows the table of the FROM clause, up to ORDER BY, with the given text.</summary>
		public string SetSqlWhere(string sql, string where)
		{
			int from = Find(sql, " FROM ");
			if (from < 0)
				return sql;
			int start = from + 6;
			while (start < sql.Length && sql[start] == ' ')
				start++;
			int end = start;
			while (end < sql.Length && sql[end] != ' ')
				end++;
			int order = Find(sql, " ORDER BY ");
			string tail = order < 0 ? "" : sql.Substring(order);
			return sql.Substring(0, end) + " " + where + tail;
		}

		/// <summary>The runtime's folders, under the repository, ending with a separator: the HTML one is html/.</summary>
		public string GetDir(DirType type)
		{
			return Path.Combine(Application.RepositoryDir, "html") + Path.DirectorySeparatorChar;
		}
	}

}

namespace DalteRia
{
	using System.Collections.Generic;
	using System.Text;

	public class Errors
	{
		readonly List<string> m_errors = new List<string>();

		public int Count { get { return m_errors.Count; } }

		public string this[int i] { get { return m_errors[i]; } }

		public void Add(int code, ErrorLevel level, string text, string source, ObjType objType, GroupInstance ginst)
		{
			m_errors.Add(source + ": " + text);
		}
	}

	public class Blob
	{
		public int Handle { get; internal set; }
	}

	public class Blobs : System.Collections.IEnumerable
	{
		readonly List<Blob> m_blobs = new List<Blob>();
		public System.Collections.IEnumerator GetEnumerator() { return m_blobs.GetEnumerator(); }
	}

	/// <summary>Generates the browser validation script of the fields handed to it: a function a field,
	/// DalteRia_Valid_GROUP_FIELD(control, value), true for a valid value, else false once the error is
	/// handed to the page's DalteRia_DisplayErrorOverride(prompt, errors).</summary>
	public class IntCodeGen
	{
		readonly List<Field> m_fields = new List<Field>();
		readonly List<string> m_ids = new List<string>();

		public void AddFieldObjToCodeGeneration(Field fld, string group, string field)
		{
			m_fields.Add(fld);
			m_ids.Add(group + "_" + field);
		}

		public string GenerateCode(HTMLScriptType type, HTMLGenOption option)
		{
			var sb = new StringBuilder("<script language=\"JavaScript\">\n");
			for (int i = 0; i < m_fields.Count; i++)
			{
				Field f = m_fields[i];
				sb.Append("function DalteRia_Valid_" + m_ids[i] + "(ctl, value) {\n  var err = null;\n");
				if (f.IsPrimaryKey || (f.FieldOptions & FieldOptions.NotNull) != 0)
					sb.Append("  if (value.length == 0) err = 'a value is required';\n");
				if (f.MaxSize > 0)
					sb.Append("  if (err == null && value.length > " + f.MaxSize + ") err = 'at most " + f.MaxSize + " characters';\n");
				if (f.Type == FieldType.Integer)
					sb.Append("  if (err == null && value.length > 0 && !/^-?\\d+$/.test(value)) err = 'not a whole number';\n");
				sb.Append("  if (err == null) return true;\n  DalteRia_DisplayErrorOverride('" + f.Prompt.Replace("'", "\\'") + "', [err]);\n  return false;\n}\n");
			}
			return sb.Append("</script>\n").ToString();
		}
	}
}
