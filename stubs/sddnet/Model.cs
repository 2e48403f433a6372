// Stand-in for the DalteRia runtime (sddnet): the program definition's model (groups, fields,
// choice lists, cards, card groups, modules), read from the definition XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace DalteRia
{
	/// <summary>A list by position and by name (names matched without case).</summary>
	public class NamedList<T> : IEnumerable where T : class
	{
		internal readonly List<T> m_items = new List<T>();
		readonly Func<T, string> m_name;

		internal NamedList(Func<T, string> name) { m_name = name; }

		public int Count { get { return m_items.Count; } }

		public T this[int i] { get { return m_items[i]; } set { m_items[i] = value; } }

		/// <summary>The item of that name, or null.</summary>
		public T this[string name]
		{
			get { return Find(name); }
			set { m_items[m_items.IndexOf(Find(name))] = value; }
		}

		public T Find(string name)
		{
			return m_items.FirstOrDefault(i => string.Equals(m_name(i), name, StringComparison.OrdinalIgnoreCase));
		}

		public IEnumerator GetEnumerator() { return m_items.ToList().GetEnumerator(); }

		internal void Add(T item) { m_items.Add(item); }

		internal void Remove(T item) { m_items.Remove(item); }

		internal void Clear() { m_items.Clear(); }
	}

	public class Groups : NamedList<Group>
	{
		readonly Application m_app;

		internal Groups(Application app) : base(g => g.Name) { m_app = app; }

		/// <summary>Adds a group made at run time; it has no table until its fields name one.</summary>
		public Group Add(string name, string tableName, bool detached)
		{
			var grp = new Group(m_app, name, tableName) { IsDetached = detached };
			Add(grp);
			return grp;
		}
	}

	public class Group : IDisposable
	{
		readonly Stack<GroupInstance> m_savedActive = new Stack<GroupInstance>();
		GroupInstance m_active;

		string m_table;

		internal Group(Application app, string name, string tableName)
		{
			Application = app;
			Name = name;
			m_table = tableName;
			ClassName = name;
			Fields = new Fields(this);
			GroupInstances = new GroupInstances(this);
		}

		public Application Application { get; private set; }
		public string Name { get; private set; }
		/// <summary>The group's table; for a group made at run time, the table its fields name.</summary>
		public string TableName
		{
			get
			{
				if (!string.IsNullOrEmpty(m_table))
					return m_table;
				Field f = Fields.m_items.FirstOrDefault(x => !string.IsNullOrEmpty(x.TableName));
				return f == null ? Name : f.TableName;
			}
		}
		public string ClassName { get; internal set; }
		public Fields Fields { get; private set; }
		public GroupInstances GroupInstances { get; private set; }
		public bool IsDetached { get; internal set; }

		/// <summary>The instance whose current line the fields' values read and write.</summary>
		public GroupInstance ActiveGroupInstance
		{
			get
			{
				if (m_active == null || !GroupInstances.m_items.Contains(m_active))
					m_active = GroupInstances.m_items.LastOrDefault();
				return m_active;
			}
			internal set { m_active = value; }
		}

		public void SaveActiveGroupInstance() { m_savedActive.Push(m_active); }

		public void RestoreActiveGroupInstance(bool notify)
		{
			if (m_savedActive.Count == 0)
				return;
			m_active = m_savedActive.Pop();
			if (notify && m_active != null)
				m_active.NotifyLineChanged();
		}

		/// <summary>Copies into the active line the values of the other group's fields of the same names.</summary>
		public void CopyFieldsFrom(Group src, CopyFieldOpt opt)
		{
			GroupInstance from = src.ActiveGroupInstance, to = ActiveGroupInstance;
			if (from == null || to == null)
				return;
			if (to.CurrentLine < 0)
				to.AddBlankLine(false);
			to.CopyValues(from, opt);
		}

		/// <summary>Validates every field of the active line; 0 when all are valid, else the failing field.</summary>
		public int ValidAns(ref Field fldInError)
		{
			foreach (Field f in Fields)
			{
				string err = null;
				if (f.Validate(ref err) != 0)
				{
					fldInError = f;
					return 1;
				}
			}
			return 0;
		}

		/// <summary>Builds the SQL commands of this group's table: select, insert, update, delete.</summary>
		public void BuildSqlCommand(string options, ref string select, ref string insert, ref string update, ref string delete)
		{
			var cols = Fields.m_items.Where(f => f.IsDatabaseLinked).ToList();
			var keys = cols.Where(f => f.IsPrimaryKey).ToList();
			string where = keys.Count == 0 ? "" : " WHERE " + string.Join(" AND ", keys.Select(f => f.ColName + "=:" + Name + "." + f.Name));
			select = "SELECT " + string.Join(",", cols.Select(f => f.ColName)) + " FROM " + TableName + where;
			insert = "INSERT INTO " + TableName + " (" + string.Join(",", cols.Select(f => f.ColName)) + ") VALUES ("
				+ string.Join(",", cols.Select(f => ":" + Name + "." + f.Name)) + ")";
			update = "UPDATE " + TableName + " SET " + string.Join(",", cols.Where(f => !f.IsPrimaryKey).Select(f => f.ColName + "=:" + Name + "." + f.Name)) + where;
			delete = "DELETE FROM " + TableName + where;
		}

		public void Delete()
		{
			Application.Groups.Remove(this);
		}

		public void Dispose() { }

		public override string ToString() { return Name; }
	}

	public class Fields : NamedList<Field>
	{
		readonly Group m_grp;

		internal Fields(Group grp) : base(f => f.Name) { m_grp = grp; }

		public Field Add(string name, int logicalPos, string tableName, string colName, FieldType type,
			FieldOptions options, int minSize, int maxSize, int precision)
		{
			// A group holds one field of a name: a second Add hands back the first.
			if (Find(name) != null)
				return Find(name);
			var fld = new Field(m_grp, name)
			{
				LogicalPos = logicalPos, TableName = tableName, ColName = colName, Type = type,
				FieldOptions = options, MinSize = minSize, MaxSize = maxSize, Precision = precision,
			};
			Add(fld);
			return fld;
		}

	}

	public class Field
	{
		internal FieldOptions FieldOptions;

		internal Field(Group grp, string name)
		{
			Group = grp;
			Name = name;
			ColName = name;
			Prompt = name;
			IsVisible = true;
			IsSelectable = true;
			IsValid = true;
			ChoiceList = new ChoiceList();
		}

		public Group Group { get; private set; }
		public Application Application { get { return Group.Application; } }
		public string Name { get; private set; }
		public string PropertyName { get { return Name; } }
		public string TableName { get; internal set; }
		public string ColName { get; internal set; }
		public string ColPhysName { get { return ColName; } }
		public FieldType Type { get; internal set; }
		public int MinSize { get; internal set; }
		public int MaxSize { get; internal set; }
		public int Precision { get; internal set; }
		public int LogicalPos { get; internal set; }
		public CtlType ControlType { get; set; }
		public ChoiceList ChoiceList { get; private set; }
		public bool IsChoiceAvailable { get { return ChoiceList.Count > 0; } }
		public string InputMask { get; set; }
		public string OutputMask { get; set; }
		public string Prompt { get; set; }
		public bool IsVisible { get; set; }
		public bool IsUserFlagOn { get; set; }
		public bool IsSelectable { get; set; }
		public bool IsValid { get; set; }
		public bool IsChanged { get; set; }
		public bool IsDetached { get { return Group.IsDetached; } }
		public bool IsDatabaseLinked { get { return !string.IsNullOrEmpty(ColName) && !string.IsNullOrEmpty(TableName); } }
		public bool IsPrimaryKey { get { return (FieldOptions & FieldOptions.PrimaryKey) != 0; } }
		public bool IsPassword { get { return (FieldOptions & FieldOptions.IsPassword) != 0; } }
		public int Options { get { return (int)FieldOptions; } }

		GroupInstance Active { get { return Group.ActiveGroupInstance; } }

		/// <summary>The value on the current line of the group's active instance.</summary>
		public string Value { get { return Get(false); } set { Set(false, value); } }

		/// <summary>The value as typed or shown; set, it is stored in the field's own form (a date as yyyy/MM/dd).</summary>
		public string ExtValue { get { return Get(true); } set { Set(true, value); } }

		string Get(bool ext) { return Active == null ? "" : Active.GetFieldValue(this, Active.CurrentLine, ext); }

		void Set(bool ext, string value)
		{
			GroupInstance ginst = Active;
			if (ginst == null)
				return;
			if (ginst.CurrentLine < 0)
				ginst.AddBlankLine();
			ginst.SetFieldValue(this, ginst.CurrentLine, ext, SetFieldOpt.None, value);
		}

		/// <summary>
		/// An external value in the field's own form; null when it is not a whole value of the field's type,
		/// in the field's form (yyyy/MM/dd) or in the culture's short date form that the date column hands in.
		/// </summary>
		internal string ToInternal(string ext)
		{
			DateTime dt;
			if ((Type != FieldType.Date && Type != FieldType.Time && Type != FieldType.DateTime) || ext.Length == 0)
				return ext;
			DateTimeFormatInfo dtf = CultureInfo.CurrentCulture.DateTimeFormat;
			string time = "HH" + dtf.TimeSeparator + "mm" + dtf.TimeSeparator + "ss";
			string[] own = Type == FieldType.Date ? new[] { "yyyy/MM/dd" } : new[] { "yyyy/MM/dd HH:mm:ss", "HH:mm:ss" };
			string[] shown = Type == FieldType.Date ? new[] { dtf.ShortDatePattern } : new[] { dtf.ShortDatePattern + " " + time, time };
			if (DateTime.TryParseExact(ext, own, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)
				|| DateTime.TryParseExact(ext, shown, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
				return dt.ToString(Type == FieldType.Date ? "yyyy/MM/dd" : "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			return null;
		}

		public bool IsNull { get { return Value.Length == 0; } }

		public void FormatValue() { }

		/// <summary>True when the character may be typed into this field.</summary>
		public bool ValidateChar(char c)
		{
			switch (Type)
			{
			case FieldType.Integer: return char.IsDigit(c) || c == '-';
			case FieldType.Decimal: return char.IsDigit(c) || c == '-' || c == '.' || c == ',';
			default: return !char.IsControl(c);
			}
		}

		public FieldValidationErrorMask Validate()
		{
			string err = null;
			return Validate(ref err) == 0 ? FieldValidationErrorMask.OK : FieldValidationErrorMask.Error;
		}

		/// <summary>Checks the current value against the field's definition; 0 when valid.</summary>
		public int Validate(ref string strErr)
		{
			strErr = CheckValue(ExtValue);
			IsValid = strErr == null;
			if (!IsValid)
				Application.RaiseFldOnError(this, strErr);
			return IsValid ? 0 : 1;
		}

		internal string CheckValue(string v)
		{
			if (v.Length == 0)
				return (FieldOptions & FieldOptions.NotNull) != 0 || IsPrimaryKey ? Prompt + ": a value is required" : null;
			if (MaxSize > 0 && v.Length > MaxSize && Type != FieldType.MultipleChoice)
				return Prompt + ": at most " + MaxSize + " characters";
			double d;
			DateTime dt;
			switch (Type)
			{
			case FieldType.Integer:
				long l;
				return long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? null : Prompt + ": not a whole number";
			case FieldType.Decimal:
				return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? null : Prompt + ": not a number";
			case FieldType.Date:
			case FieldType.Time:
			case FieldType.DateTime:
				return DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? null : Prompt + ": not a date";
			case FieldType.Choice:
			case FieldType.Boolean:
				return !IsChoiceAvailable || ChoiceList.FindValue(v) >= 0 ? null : Prompt + ": not one of the choices";
			}
			return null;
		}

		public static DateTime ConvertValueToDateTime(string value, FieldType type, int size)
		{
			return DateTime.Parse(value, CultureInfo.InvariantCulture);
		}

		public override string ToString() { return Group.Name + "." + Name; }
	}

	/// <summary>A list of choices, each a value, a code and a description.</summary>
	public class ChoiceList
	{
		class Choice { public string Value, Code, Desc; }
		readonly List<Choice> m_items = new List<Choice>();

		public int Count { get { return m_items.Count; } }

		/// <summary>The list as text: entries joined by ',', each value|code|desc (trailing empty parts left out).</summary>
		public string List
		{
			get
			{
				return string.Join(",", m_items.Select(c => string.Join("|", new[] { c.Value, c.Code, c.Desc }.Reverse()
					.SkipWhile(s => s.Length == 0).Reverse())));
			}
			set
			{
				m_items.Clear();
				if (string.IsNullOrEmpty(value))
					return;
				foreach (string entry in value.Split(','))
				{
					string[] p = entry.Split('|');
					AddChoice(p.Length > 1 ? p[1] : "", p[0], p.Length > 2 ? p[2] : "", -1);
				}
			}
		}

		public int AddChoice(string code, string value, string desc, int pos)
		{
			var c = new Choice { Code = code ?? "", Value = value ?? "", Desc = desc ?? "" };
			if (pos < 0 || pos > m_items.Count)
				pos = m_items.Count;
			m_items.Insert(pos, c);
			return pos;
		}

		public void RemoveChoice(int i) { m_items.RemoveAt(i); }

		public string GetValue(int i) { return i >= 0 && i < Count ? (m_items[i].Value.Length > 0 ? m_items[i].Value : m_items[i].Code) : ""; }
		public string GetCode(int i) { return i >= 0 && i < Count ? (m_items[i].Code.Length > 0 ? m_items[i].Code : m_items[i].Value) : ""; }
		public string GetDesc(int i) { return i >= 0 && i < Count ? m_items[i].Desc : ""; }

		public int FindValue(string v) { return m_items.FindIndex(c => GetValue(m_items.IndexOf(c)) == v); }
		public int FindCode(string code) { return m_items.FindIndex(c => GetCode(m_items.IndexOf(c)) == code); }
		public int FindDesc(string desc) { return m_items.FindIndex(c => c.Desc == desc); }

		public string ConvertCodeToValue(string code)
		{
			int i = FindCode(code == null ? null : code.Trim());
			return i < 0 ? code : GetValue(i);
		}

		/// <summary>Reads the choice at pos into value, code and description; the next pos, or -1 past the end.</summary>
		public int ExtractChoice(int pos, ref string value, ref string code, ref string desc)
		{
			if (pos < 0 || pos >= Count)
				return -1;
			value = m_items[pos].Value;
			code = GetCode(pos);
			desc = m_items[pos].Desc;
			return pos + 1;
		}
	}

	public class Cards : NamedList<Card>
	{
		readonly Application m_app;

		internal Cards(Application app) : base(c => c.Name) { m_app = app; }

		/// <summary>A card made at run time, in the program's first module.</summary>
		public Card Add(string name)
		{
			var crd = new Card(m_app, name) { Module = m_app.Modules.FirstOrDefault() };
			Add(crd);
			return crd;
		}
	}

	public class Card : IDisposable
	{
		internal Card(Application app, string name)
		{
			Application = app;
			Name = name;
			ClassName = name;
			ChildCardGroups = new CardGroups(this, null);
			CardInstances = new CardInstances(this);
		}

		public Application Application { get; private set; }
		public string Name { get; private set; }
		public string ClassName { get; internal set; }
		public Module Module { get; internal set; }
		/// <summary>The card's root card groups; the first is the root of its instances.</summary>
		public CardGroups ChildCardGroups { get; private set; }
		public CardInstances CardInstances { get; private set; }

		public CardGroup FindCardGroup(string name)
		{
			return All(ChildCardGroups).FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		internal static IEnumerable<CardGroup> All(CardGroups cgrps)
		{
			foreach (CardGroup c in cgrps)
			{
				yield return c;
				foreach (CardGroup d in All(c.ChildCardGroups))
					yield return d;
			}
		}

		/// <summary>Builds the select commands of the card groups that have none.</summary>
		public void BuildSqlCommand()
		{
			foreach (CardGroup c in All(ChildCardGroups))
				if (c.SelectSqlCommand == null)
					c.SelectSqlCommand = c.DefaultSelect();
		}

		public void Delete() { Application.Cards.Remove(this); }

		public void Dispose() { }

		public override string ToString() { return Name; }
	}

	public class CardGroups : NamedList<CardGroup>
	{
		readonly Card m_card;
		readonly CardGroup m_parent;

		internal CardGroups(Card card, CardGroup parent) : base(c => c.Name) { m_card = card; m_parent = parent; }

		public CardGroup Add(Group grp)
		{
			var cgrp = new CardGroup(m_card, m_parent, grp, grp.Name, Count);
			Add(cgrp);
			return cgrp;
		}

		public CardGroup Add(Group grp, GroupType type, GroupInstFlag flags, bool b, int i1, int i2, Connection conn, SqlOptimization opt)
		{
			CardGroup cgrp = Add(grp);
			cgrp.GroupType = type;
			return cgrp;
		}
	}

	public class CardGroup
	{
		string m_where, m_orderBy;

		internal CardGroup(Card card, CardGroup parent, Group grp, string name, int childId)
		{
			Card = card;
			Parent = parent;
			Group = grp;
			Name = name;
			ClassName = name;
			ChildId = childId;
			ChildCardGroups = new CardGroups(card, this);
		}

		public Card Card { get; private set; }
		public CardGroup Parent { get; private set; }
		public Group Group { get; private set; }
		public string Name { get; private set; }
		public string ClassName { get; internal set; }
		public int ChildId { get; private set; }
		public GroupType GroupType { get; internal set; }
		public CardGroups ChildCardGroups { get; private set; }
		public Application Application { get { return Card.Application; } }
		public bool IsDetached { get { return Group.IsDetached; } }

		string m_select;
		/// <summary>The SELECT that reads this card group's lines; :GROUP.FIELD markers bind to the parent line.</summary>
		public string SelectSqlCommand
		{
			get { return m_select ?? DefaultSelect(); }
			set { m_select = value; }
		}

		/// <summary>The key fields of the parent group that this card group's lines carry too.</summary>
		internal IEnumerable<Field> LinkFields()
		{
			if (Parent == null)
				return Enumerable.Empty<Field>();
			return Parent.Group.Fields.m_items.Where(f => f.IsPrimaryKey && Group.Fields.Find(f.Name) != null);
		}

		internal string DefaultSelect()
		{
			var cols = Group.Fields.m_items.Where(f => f.IsDatabaseLinked).Select(f => f.ColName);
			var conds = LinkFields().Select(f => Group.Fields[f.Name].ColName + "=:" + Parent.Group.Name + "." + f.Name).ToList();
			if (!string.IsNullOrEmpty(m_where))
				conds.Add("(" + m_where.Trim() + ")");
			string sql = "SELECT " + string.Join(",", cols) + " FROM " + Group.TableName;
			if (conds.Count > 0)
				sql += " WHERE " + string.Join(" AND ", conds);
			string order = m_orderBy ?? string.Join(",", Group.Fields.m_items.Where(f => f.IsPrimaryKey).Select(f => f.ColName));
			if (order.Length > 0)
				sql += " ORDER BY " + order;
			return sql;
		}

		public void SetSelectSqlWhere(string where)
		{
			if (where != null && where.TrimStart().StartsWith("WHERE ", StringComparison.OrdinalIgnoreCase))
				where = where.TrimStart().Substring(6);
			m_where = where;
			m_select = null;
		}

		public string GetSelectSqlWhere() { return m_where ?? ""; }

		public void SetSelectSqlOrderBy(string orderBy)
		{
			m_orderBy = orderBy;
			m_select = null;
		}

		/// <summary>The path of card group names from the card's root down to this one.</summary>
		public string GetHierarchy()
		{
			return Parent == null ? Name : Parent.GetHierarchy() + "." + Name;
		}

		public override string ToString() { return Name; }
	}

	public class Module
	{
		public string Name { get; internal set; }
		public string System { get; internal set; }
		public string Section { get; internal set; }
	}

	public class CardDefinition { }
	public class CardGroupDefinition { }
	public class FieldDefinition { }

	/// <summary>Reads a program definition file into the application's model.</summary>
	static class Definition
	{
		public static void Load(Application app, XElement root)
		{
			foreach (XElement xg in root.Elements("group"))
			{
				string table = (string)xg.Attribute("table") ?? "";
				Group grp = app.Groups.Add((string)xg.Attribute("name"), table, false);
				grp.ClassName = (string)xg.Attribute("class") ?? grp.Name;
				int pos = 0;
				foreach (XElement xf in xg.Elements("field"))
				{
					FieldOptions opt = FieldOptions.None;
					foreach (string o in ((string)xf.Attribute("options") ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
						opt |= Application.ParseEnum(o, FieldOptions.None);
					if ((bool?)xf.Attribute("key") == true)
						opt |= FieldOptions.PrimaryKey;
					string name = (string)xf.Attribute("name");
					Field fld = grp.Fields.Add(name, pos++, table, (string)xf.Attribute("col") ?? name,
						Application.ParseEnum((string)xf.Attribute("type"), FieldType.String), opt,
						(int?)xf.Attribute("min") ?? 0, (int?)xf.Attribute("size") ?? 0, (int?)xf.Attribute("precision") ?? 0);
					fld.Prompt = (string)xf.Attribute("prompt") ?? name;
					fld.IsSelectable = (bool?)xf.Attribute("selectable") ?? true;
					fld.IsVisible = (bool?)xf.Attribute("visible") ?? true;
					fld.IsUserFlagOn = (bool?)xf.Attribute("userflag") ?? false;
					fld.InputMask = (string)xf.Attribute("mask");
					fld.ControlType = Application.ParseEnum((string)xf.Attribute("ctl"), CtlType.Text);
					foreach (XElement xc in xf.Elements("choice"))
						fld.ChoiceList.AddChoice((string)xc.Attribute("code"), (string)xc.Attribute("value"), (string)xc.Attribute("desc") ?? xc.Value, -1);
				}
			}
			foreach (XElement xm in root.Elements("module"))
				app.Modules.Add(new Module { Name = (string)xm.Attribute("name"), System = (string)xm.Attribute("system") ?? app.SystemName, Section = (string)xm.Attribute("section") ?? "" });
			foreach (XElement xc in root.Elements("card"))
			{
				Card crd = app.Cards.Add((string)xc.Attribute("name"));
				crd.ClassName = (string)xc.Attribute("class") ?? crd.Name;
				crd.Module = app.Modules.FirstOrDefault(m => m.Name == (string)xc.Attribute("module"));
				LoadCardGroups(app, crd.ChildCardGroups, xc);
			}
		}

		static void LoadCardGroups(Application app, CardGroups cgrps, XElement parent)
		{
			foreach (XElement x in parent.Elements("cardgroup"))
			{
				CardGroup cgrp = cgrps.Add(app.Groups[(string)x.Attribute("group")]);
				cgrp.GroupType = Application.ParseEnum((string)x.Attribute("type"), GroupType.Normal);
				if (x.Attribute("where") != null)
					cgrp.SetSelectSqlWhere((string)x.Attribute("where"));
				LoadCardGroups(app, cgrp.ChildCardGroups, x);
			}
		}
	}
}
