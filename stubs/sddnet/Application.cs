// Stand-in for the DalteRia runtime (sddnet): the application, loaded from a program definition
// <SYSTEM>.<PROGRAM>.xml in the repository folder named by DALTERIA_REPOSITORY.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DalteRia
{
	public partial class Application : IApplication
	{
		static Application s_app;
		readonly Dictionary<string, Atom> m_atoms = new Dictionary<string, Atom>(StringComparer.OrdinalIgnoreCase);

		class Atom
		{
			public AtomType Type;
			public Dictionary<LanguageCode, string> Texts = new Dictionary<LanguageCode, string>();
		}

		public string SystemName { get; private set; }
		public string ProgramName { get; private set; }
		public string ConnectionName { get; private set; }
		public string UserName { get; private set; }
		public LanguageCode LanguageCode { get; private set; }

		public static Application Create() { return s_app = new Application(); }

		public static Application GetApplication() { return s_app ?? Create(); }

		public static string RepositoryDir
		{
			get { return Environment.GetEnvironmentVariable("DALTERIA_REPOSITORY") ?? Directory.GetCurrentDirectory(); }
		}

		/// <summary>Loads the program definition and opens the data connection; 0 on success.</summary>
		public int Init(string system, string program, string connection, string user, string password, LanguageCode language, int options)
		{
			string file = FindFile(system + "." + program + ".xml");
			if (file == null)
				return 1;
			XElement root = XDocument.Load(file).Root;
			SystemName = (string)root.Attribute("system") ?? system;
			ProgramName = (string)root.Attribute("name") ?? program;
			ConnectionName = connection;
			UserName = user;
			LanguageCode = language;
			m_atoms.Clear();
			foreach (XElement x in root.Elements("atom"))
			{
				var atom = new Atom { Type = ParseEnum((string)x.Attribute("type"), AtomType.Effective) };
				foreach (XElement t in x.Elements("text"))
					atom.Texts[ParseEnum((string)t.Attribute("lang"), LanguageCode.Neutral)] = t.Value;
				m_atoms[Key((string)x.Attribute("name"), atom.Type)] = atom;
			}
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
	}
}
