// Stand-in for the DalteRia runtime (sddnet): the data side. A connection is the SQLite file
// <CONNECTION>.db in the repository (Mono.Data.Sqlite); group instances hold lines in memory,
// read from and saved to the groups' tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace DalteRia
{
	public class Connection
	{
		internal SqliteConnection m_db;
		internal SqliteTransaction m_tx;
		bool m_rolledBack;

		public Application Application { get; private set; }
		public string Name { get; private set; }
		public string ErrorMessage { get; internal set; }
		public SqlCommands SqlCommands { get; private set; }

		/// <summary>Opens <name>.db, creates the groups' missing tables and, on a new file, runs <name>.sql.</summary>
		internal static Connection Open(Application app, string name)
		{
			CharToDate.Register();
			string file = Application.FindFile(name + ".db") ?? Path.Combine(Application.RepositoryDir, name + ".db");
			bool isNew = !File.Exists(file);
			var conn = new Connection { Application = app, Name = name };
			conn.SqlCommands = new SqlCommands(conn);
			try
			{
				conn.m_db = new SqliteConnection("Data Source=" + file);
				conn.m_db.Open();
				foreach (Group grp in app.Groups)
					conn.CreateTable(grp);
				string seed = Application.FindFile(name + ".sql");
				if (isNew && seed != null)
					conn.Exec(File.ReadAllText(seed));
			}
			catch (Exception ex)
			{
				conn.ErrorMessage = ex.Message;
				return null;
			}
			return conn;
		}

		void CreateTable(Group grp)
		{
			var cols = grp.Fields.m_items.Where(f => f.IsDatabaseLinked).ToList();
			if (cols.Count == 0)
				return;
			var keys = cols.Where(f => f.IsPrimaryKey).Select(f => f.ColName).ToList();
			Exec("CREATE TABLE IF NOT EXISTS " + grp.TableName + " (" + string.Join(", ", cols.Select(f => f.ColName + " TEXT"))
				+ (keys.Count > 0 ? ", PRIMARY KEY (" + string.Join(",", keys) + ")" : "") + ")");
		}

		internal void Exec(string sql)
		{
			using (var cmd = new SqliteCommand(sql, m_db, m_tx))
				cmd.ExecuteNonQuery();
		}

		internal void Begin()
		{
			m_tx = m_db.BeginTransaction();
			m_rolledBack = false;
		}

		/// <summary>Ends the transaction begun by a save; false when it was rolled back.</summary>
		internal bool End(bool commit)
		{
			if (m_tx == null)
				return false;
			bool ok = commit && !m_rolledBack;
			if (ok) m_tx.Commit(); else m_tx.Rollback();
			m_tx.Dispose();
			m_tx = null;
			return ok;
		}

		public void Rollback()
		{
			m_rolledBack = true;
		}

		internal void Close()
		{
			if (m_db != null)
				m_db.Dispose();
			m_db = null;
		}
	}

	/// <summary>
	/// The SQL conversions SD_CHAR_TO_DATE, SD_CHAR_TO_TIMESTAMP and SD_CHAR_TO_TIME: a text to the
	/// form the runtime stores dates, times and timestamps in (text it cannot read is left as it is).
	/// </summary>
	class CharToDate : SqliteFunction
	{
		static bool s_registered;
		readonly string m_format;

		CharToDate(string format) { m_format = format; }

		[SqliteFunction(Name = "SD_CHAR_TO_DATE", Arguments = 1, FuncType = FunctionType.Scalar)]
		class Date : CharToDate { public Date() : base("yyyy/MM/dd") { } }

		[SqliteFunction(Name = "SD_CHAR_TO_TIMESTAMP", Arguments = 1, FuncType = FunctionType.Scalar)]
		class TimeStamp : CharToDate { public TimeStamp() : base("yyyy/MM/dd HH:mm:ss") { } }

		[SqliteFunction(Name = "SD_CHAR_TO_TIME", Arguments = 1, FuncType = FunctionType.Scalar)]
		class Time : CharToDate { public Time() : base("HH:mm:ss") { } }

		internal static void Register()
		{
			if (s_registered)
				return;
			RegisterFunction(typeof(Date));
			RegisterFunction(typeof(TimeStamp));
			RegisterFunction(typeof(Time));
			s_registered = true;
		}

		public override object Invoke(object[] args)
		{
			DateTime dt;
			string text = Convert.ToString(args[0], CultureInfo.InvariantCulture);
			return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? dt.ToString(m_format, CultureInfo.InvariantCulture) : text;
		}
	}

	public class SqlCommands
	{
		readonly Connection m_conn;

		internal SqlCommands(Connection conn) { m_conn = conn; }

		/// <summary>Prepares a command; null (and the connection's ErrorMessage) when the SQL is empty.</summary>
		public SqlCommand Open(string sql, SqlOptimization opt)
		{
			if (string.IsNullOrEmpty(sql))
			{
				m_conn.ErrorMessage = "Empty SQL command";
				return null;
			}
			if ((opt & SqlOptimization.FOR_UPDATE) != 0)
				sql = Regex.Replace(sql, @"\s+FOR\s+UPDATE\s*$", "", RegexOptions.IgnoreCase);
			return new SqlCommand(m_conn, sql);
		}
	}

	/// <summary>An SQL command whose :NAME and :GROUP.FIELD markers are bound as parameters.</summary>
	public class SqlCommand : IDisposable
	{
		readonly Connection m_conn;
		readonly string m_sql;
		readonly List<string> m_markers = new List<string>();
		readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		internal GroupInstance m_context;

		internal SqlCommand(Connection conn, string sql)
		{
			m_conn = conn;
			m_sql = Bind(sql, m_markers);
		}

		/// <summary>Replaces the markers outside quotes by @p0, @p1 …</summary>
		static string Bind(string sql, List<string> markers)
		{
			var sb = new StringBuilder();
			char quote = '\0';
			for (int i = 0; i < sql.Length; i++)
			{
				char c = sql[i];
				if (quote != '\0')
				{
					if (c == quote) quote = '\0';
					sb.Append(c);
				}
				else if (c == '\'' || c == '"')
				{
					quote = c;
					sb.Append(c);
				}
				else if (c == ':' && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_' || sql[i + 1] == '$'))
				{
					Match m = Regex.Match(sql.Substring(i + 1), @"^[\w$]+(\.[\w$]+)?");
					sb.Append("@p" + markers.Count);
					markers.Add(m.Value);
					i += m.Length;
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		public SqlCursor SqlCursor { get; private set; }

		public void SetParameterValue(string name, string value, FieldType type)
		{
			m_values[name.TrimStart(':')] = value;
		}

		string ValueOf(string marker)
		{
			string v;
			if (m_values.TryGetValue(marker, out v))
				return v;
			int dot = marker.IndexOf('.');
			if (dot < 0)
				return null;
			string grp = marker.Substring(0, dot), fld = marker.Substring(dot + 1);
			for (GroupInstance g = m_context; g != null; g = g.FatherGroupInstance)
				if (string.Equals(g.Group.Name, grp, StringComparison.OrdinalIgnoreCase) && g.Group.Fields.Find(fld) != null)
					return g.GetFieldValue(g.Group.Fields[fld], g.CurrentLine, false);
			Field f = m_conn.Application.Field(grp, fld);
			return f == null ? null : f.Value;
		}

		SqliteCommand Make()
		{
			var cmd = new SqliteCommand(m_sql, m_conn.m_db, m_conn.m_tx);
			for (int i = 0; i < m_markers.Count; i++)
			{
				string v = ValueOf(m_markers[i]);
				cmd.Parameters.AddWithValue("@p" + i, string.IsNullOrEmpty(v) ? (object)DBNull.Value : v);
			}
			return cmd;
		}

		/// <summary>Runs the command; 0 on success, else non-zero and the connection's ErrorMessage.</summary>
		public int Execute()
		{
			SqlCursor cur = null;
			return Execute(ref cur);
		}

		/// <summary>Runs the command and hands back a cursor over its rows; 0 on success.</summary>
		public int Execute(ref SqlCursor cursor)
		{
			try
			{
				using (SqliteCommand cmd = Make())
					SqlCursor = cursor = new SqlCursor(Rows(cmd));
				return 0;
			}
			catch (SqliteException ex)
			{
				m_conn.ErrorMessage = ex.Message;
				return 1;
			}
		}

		public void Close() { }

		public void Dispose() { }

		/// <summary>The command's rows, every value as text ("" for NULL).</summary>
		internal static List<string[]> Rows(SqliteCommand cmd)
		{
			var rows = new List<string[]>();
			using (SqliteDataReader r = cmd.ExecuteReader())
				while (r.Read())
				{
					var row = new string[r.FieldCount];
					for (int i = 0; i < row.Length; i++)
						row[i] = r.IsDBNull(i) ? "" : Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture);
					rows.Add(row);
				}
			return rows;
		}
	}

	public static class SqlCommandExtensions
	{
		/// <summary>The same as Execute(ref cursor), for callers that pass the cursor as out.</summary>
		public static int Execute(this SqlCommand cmd, out SqlCursor cursor)
		{
			cursor = null;
			return cmd.Execute(ref cursor);
		}
	}

	public class SqlCursor : IDisposable
	{
		readonly List<string[]> m_rows;
		int m_pos = -1;

		internal SqlCursor(List<string[]> rows) { m_rows = rows; }

		/// <summary>Moves to the next row: 0 when there is one, 1 past the last.</summary>
		public int Next()
		{
			if (m_pos + 1 >= m_rows.Count)
				return 1;
			m_pos++;
			return 0;
		}

		public string GetColumnValue(int i) { return m_rows[m_pos][i]; }

		public void Close() { }

		public void Dispose() { }
	}

	class Line
	{
		static int s_bookmark;
		public readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public readonly Dictionary<string, string> Original = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>External values set that are not of their field's type (a date being typed): kept apart from the values.</summary>
		public readonly Dictionary<string, string> Typed = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public LineState State;
		public readonly int Bookmark = ++s_bookmark;
		public List<GroupInstance> Children;
	}

	public class GroupInstances : IEnumerable
	{
		internal readonly List<GroupInstance> m_items = new List<GroupInstance>();
		readonly Group m_grp;

		internal GroupInstances(Group grp) { m_grp = grp; }

		internal GroupInstances(Group grp, IEnumerable<GroupInstance> items) { m_grp = grp; m_items.AddRange(items); }

		public int Count { get { return m_items.Count; } }

		public GroupInstance this[int i] { get { return m_items[i]; } set { m_items[i] = value; } }

		public IEnumerator GetEnumerator() { return m_items.ToList().GetEnumerator(); }

		public GroupInstance Find(string groupName)
		{
			return m_items.FirstOrDefault(g => string.Equals(g.Group.Name, groupName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>A new detached instance of the group, made its active one.</summary>
		public GroupInstance Create(GroupType type)
		{
			GroupInstance ginst = GroupInstance.New(m_grp, null, null, null);
			ginst.Type = type;
			m_grp.ActiveGroupInstance = ginst;
			return ginst;
		}
	}

	/// <summary>The lines of one group: a card group's lines under one parent line, or detached ones.</summary>
	public class GroupInstance : IDisposable
	{
		readonly List<Line> m_lines = new List<Line>();
		readonly Stack<int> m_savedPos = new Stack<int>();
		int m_current = -1;

		/// <summary>A new instance, of the typed class registered for the group where there is one.</summary>
		internal static GroupInstance New(Group grp, CardInstance cinst, CardGroup cgrp, GroupInstance father)
		{
			return TypedInstanceFactory.Of(grp.Application).NewGroupInstance(grp, cinst, cgrp, father);
		}

		internal GroupInstance(Group grp, CardInstance cinst, CardGroup cgrp, GroupInstance father)
		{
			Group = grp;
			CardInstance = cinst;
			CardGroup = cgrp;
			FatherGroupInstance = father;
			grp.GroupInstances.m_items.Add(this);
		}

		public Group Group { get; private set; }
		public CardInstance CardInstance { get; private set; }
		public CardGroup CardGroup { get; private set; }
		public GroupInstance FatherGroupInstance { get; private set; }
		public Application Application { get { return Group.Application; } }
		public GroupType Type { get; internal set; }
		public bool IsDetached { get { return CardInstance == null; } }
		public bool IsActive { get { return Group.ActiveGroupInstance == this; } }
		public GroupInstance ActiveGroupInstance { get { return Group.ActiveGroupInstance; } }

		public int LineCount { get { return m_lines.Count; } }
		public int UndelLineCount { get { return m_lines.Count(l => l.State != LineState.Deleted); } }
		public int DeletedLineCount { get { return m_lines.Count(l => l.State == LineState.Deleted); } }
		public int CurrentLine { get { return m_current; } }

		/// <summary>The current line counted among the lines not deleted.</summary>
		public int CurrentUndelLine
		{
			get { return m_current < 0 ? -1 : m_lines.Take(m_current).Count(l => l.State != LineState.Deleted); }
		}

		public LineState LineState
		{
			get { return m_current < 0 ? LineState.NotUsed : m_lines[m_current].State; }
			set { if (m_current >= 0) m_lines[m_current].State = value; }
		}

		public LineState ThisLineState(int line) { return line < 0 || line >= m_lines.Count ? LineState.NotUsed : m_lines[line].State; }

		public int LineBookmark(int line) { return m_lines[line].Bookmark; }

		public int LineFromBookmark(int bookmark) { return m_lines.FindIndex(l => l.Bookmark == bookmark); }

		/// <summary>Makes this instance its group's active one.</summary>
		public void Select(bool validate, bool notify)
		{
			Group.ActiveGroupInstance = this;
			if (notify)
				NotifyLineChanged();
		}

		public void Select(bool notify) { Select(false, notify); }

		public void SelectLine(int line, bool validate, bool notify)
		{
			m_current = line < m_lines.Count ? line : -1;
			if (notify && IsActive)
				NotifyLineChanged();
		}

		/// <summary>Tells the bound controls that every field of the group has a new value.</summary>
		internal void NotifyLineChanged()
		{
			foreach (Field f in Group.Fields)
				Application.RaiseFldChange(f, FldEvent.Value, 1);
		}

		public void SaveLinePos() { m_savedPos.Push(m_current); }

		public void RestoreLinePos(bool notify)
		{
			if (m_savedPos.Count > 0)
				SelectLine(m_savedPos.Pop(), false, notify);
		}

		/// <summary>Checks the fields of the current line; 0 when they are valid.</summary>
		public int ValidActiveLine(bool notify)
		{
			if (m_current < 0)
				return 0;
			foreach (Field f in Group.Fields)
			{
				string err = f.CheckValue(GetFieldValue(f, m_current, true));
				if (err != null)
				{
					if (notify)
						Application.RaiseFldOnError(f, err);
					return 1;
				}
			}
			return 0;
		}

		public string GetFieldValue(Field fld, int line, bool ext)
		{
			if (line < 0 || line >= m_lines.Count)
				return "";
			string v;
			if (ext && m_lines[line].Typed.TryGetValue(fld.Name, out v))
				return v;
			return m_lines[line].Values.TryGetValue(fld.Name, out v) ? v ?? "" : "";
		}

		/// <summary>Sets the value; an external value is stored in the field's own form, or kept apart when it is not of the field's type.</summary>
		public void SetFieldValue(Field fld, int line, bool ext, SetFieldOpt opt, string value)
		{
			if (line < 0 || line >= m_lines.Count)
				return;
			value = value ?? "";
			Line l = m_lines[line];
			l.Typed.Remove(fld.Name);
			string typed = ext ? fld.ToInternal(value) : value;
			if (typed == null)
			{
				l.Typed[fld.Name] = value;
				return;
			}
			value = typed;
			if (GetFieldValue(fld, line, false) == value)
				return;
			l.Values[fld.Name] = value;
			if (l.State == LineState.Normal)
				l.State = LineState.Updated;
			fld.IsChanged = true;
			if (IsActive && line == m_current)
				Application.RaiseFldChange(fld, FldEvent.Value, 1);
		}

		public FieldInstances FieldInstances { get { return new FieldInstances(this); } }

		Line NewLine()
		{
			var l = new Line { State = LineState.Inserted };
			// A child line carries its parent line's key values.
			if (FatherGroupInstance != null && CardGroup != null)
				foreach (Field k in CardGroup.LinkFields())
					l.Values[k.Name] = FatherGroupInstance.GetFieldValue(k, FatherGroupInstance.CurrentLine, false);
			return l;
		}

		public void AddBlankLine() { AddBlankLine(true); }

		public void AddBlankLine(bool notify)
		{
			m_lines.Add(NewLine());
			SelectLine(m_lines.Count - 1, false, notify);
		}

		public void DuplicateLine()
		{
			if (m_current < 0)
				return;
			Line l = NewLine();
			foreach (var kv in m_lines[m_current].Values)
				l.Values[kv.Key] = kv.Value;
			m_lines.Insert(m_current + 1, l);
			SelectLine(m_current + 1, false, true);
		}

		/// <summary>Marks the current line deleted; a line never saved goes at once.</summary>
		public void DeleteLine()
		{
			if (m_current < 0)
				return;
			if (m_lines[m_current].State == LineState.Inserted)
				RemoveLine();
			else
				m_lines[m_current].State = LineState.Deleted;
		}

		/// <summary>Takes the current line out of this instance, with nothing written.</summary>
		public void RemoveLine()
		{
			if (m_current < 0)
				return;
			m_lines.RemoveAt(m_current);
			SelectLine(Math.Min(m_current, m_lines.Count - 1), false, true);
		}

		/// <summary>Moves the current line after the given line (-1: to the top); it stays current.</summary>
		public void MoveLineTo(int afterLine)
		{
			if (m_current < 0 || afterLine < -1 || afterLine >= m_lines.Count || afterLine == m_current)
				return;
			Line l = m_lines[m_current];
			m_lines.RemoveAt(m_current);
			if (afterLine > m_current)
				afterLine--;
			m_lines.Insert(afterLine + 1, l);
			m_current = afterLine + 1;
		}

		public void Empty()
		{
			m_lines.Clear();
			m_current = -1;
		}

		/// <summary>
		/// Copies into the current line the source's current line values, field by field name, and, with
		/// children, its child lines in their order, at every level.
		/// </summary>
		public void CopyLineFrom(GroupInstance src, CopyFieldOpt opt, bool children, bool notify)
		{
			if (m_current < 0)
				AddBlankLine(false);
			CopyValues(src, opt);
			if (children && CardGroup != null && src.CardGroup != null)
			{
				List<GroupInstance> from = src.Children(src.CurrentLine), to = Children(m_current);
				for (int c = 0; c < from.Count && c < to.Count; c++)
				{
					from[c].SaveLinePos();
					for (int i = 0; i < from[c].LineCount; i++)
					{
						from[c].SelectLine(i, false, false);
						to[c].AddBlankLine(false);
						to[c].CopyLineFrom(from[c], opt, true, false);
					}
					from[c].RestoreLinePos(false);
				}
			}
			if (notify && IsActive)
				NotifyLineChanged();
		}

		internal void CopyValues(GroupInstance src, CopyFieldOpt opt)
		{
			foreach (Field f in src.Group.Fields)
			{
				Field to = Group.Fields.Find(f.Name);
				if (to != null && !(opt == CopyFieldOpt.CopyFieldNoPrimaryKey && to.IsPrimaryKey))
					SetFieldValue(to, m_current, false, SetFieldOpt.None, src.GetFieldValue(f, src.CurrentLine, false));
			}
		}

		public void CopyFrom(GroupInstance src, bool notify)
		{
			Empty();
			for (int i = 0; i < src.LineCount; i++)
			{
				src.SaveLinePos();
				src.SelectLine(i, false, false);
				AddBlankLine(false);
				CopyValues(src, CopyFieldOpt.Data);
				src.RestoreLinePos(false);
			}
			if (notify && IsActive)
				NotifyLineChanged();
		}

		/// <summary>The child instances of the current line (with none current, the first line's), one per child card group.</summary>
		public GroupInstances ChildGroupInstances
		{
			get
			{
				if (CardGroup == null || m_lines.Count == 0)
					return new GroupInstances(Group, Enumerable.Empty<GroupInstance>());
				return new GroupInstances(Group, Children(Math.Max(m_current, 0)));
			}
		}

		internal List<GroupInstance> Children(int line)
		{
			Line l = m_lines[line];
			if (l.Children == null)
			{
				l.Children = new List<GroupInstance>();
				int saved = m_current;
				m_current = line;
				foreach (CardGroup c in CardGroup.ChildCardGroups)
				{
					GroupInstance child = New(c.Group, CardInstance, c, this);
					if (l.State != LineState.Inserted)
						child.Read(false);
					l.Children.Add(child);
				}
				m_current = saved;
			}
			return l.Children;
		}

		public GroupInstance GetChild(int childId, int line, bool validate, bool notify)
		{
			if (CardGroup == null || line < 0 || line >= m_lines.Count)
				return null;
			List<GroupInstance> children = Children(line);
			return childId >= 0 && childId < children.Count ? children[childId] : null;
		}

		public GroupInstance GetChild(int childId, bool validate, bool notify)
		{
			return GetChild(childId, m_current, validate, notify);
		}

		/// <summary>Reads the card group's lines from its table; 0 on success.</summary>
		internal int Read(bool append)
		{
			Connection conn = Application.DataConnection;
			SqlCommand cmd = conn.SqlCommands.Open(CardGroup.SelectSqlCommand, SqlOptimization.None);
			cmd.m_context = FatherGroupInstance;
			SqlCursor cur = null;
			// The markers take the values held before the read: the lines are emptied after.
			if (cmd.Execute(ref cur) != 0)
				return 1;
			if (!append)
				Empty();
			string select = CardGroup.SelectSqlCommand;
			var cols = Group.Fields.m_items.Where(f => f.IsDatabaseLinked).ToList();
			while (cur.Next() == 0)
			{
				var l = new Line { State = LineState.Normal };
				for (int i = 0; i < cols.Count; i++)
					l.Values[cols[i].Name] = l.Original[cols[i].Name] = cur.GetColumnValue(i);
				m_lines.Add(l);
			}
			m_current = m_lines.Count > 0 ? 0 : -1;
			return 0;
		}

		/// <summary>Writes this instance's changes and its children's; 0 on success.</summary>
		internal int Save()
		{
			Connection conn = Application.DataConnection;
			var cols = Group.Fields.m_items.Where(f => f.IsDatabaseLinked).ToList();
			var keys = cols.Where(f => f.IsPrimaryKey).ToList();
			int saved = m_current;
			GroupInstance savedActive = Group.ActiveGroupInstance;
			Group.ActiveGroupInstance = this;
			try
			{
				for (int i = 0; i < m_lines.Count; i++)
				{
					Line l = m_lines[i];
					m_current = i;
					if (l.State == LineState.Deleted)
						DeleteChildren(i);
					string sql = null;
					int kind = -1;
					switch (l.State)
					{
					case LineState.Inserted:
						sql = "INSERT INTO " + Group.TableName + " (" + string.Join(",", cols.Select(f => f.ColName)) + ") VALUES ("
							+ string.Join(",", cols.Select((f, j) => "@v" + j)) + ")";
						kind = 0;
						break;
					case LineState.Updated:
						sql = "UPDATE " + Group.TableName + " SET " + string.Join(",", cols.Select((f, j) => f.ColName + "=@v" + j)) + KeyWhere(keys);
						kind = 1;
						break;
					case LineState.Deleted:
						sql = "DELETE FROM " + Group.TableName + KeyWhere(keys);
						kind = 2;
						break;
					}
					if (sql != null)
					{
						using (var cmd = new SqliteCommand(sql, conn.m_db, conn.m_tx))
						{
							for (int j = 0; j < cols.Count; j++)
							{
								string v;
								l.Values.TryGetValue(cols[j].Name, out v);
								cmd.Parameters.AddWithValue("@v" + j, string.IsNullOrEmpty(v) ? (object)DBNull.Value : v);
							}
							for (int j = 0; j < keys.Count; j++)
							{
								string v;
								l.Original.TryGetValue(keys[j].Name, out v);
								cmd.Parameters.AddWithValue("@k" + j, v ?? "");
							}
							cmd.ExecuteNonQuery();
						}
						EventState st = Application.RaiseDbLine(kind, this);
						if (st != EventState.Continue)
							return 1;
					}
					if (l.Children != null)
						foreach (GroupInstance child in l.Children)
							if (child.Save() != 0)
								return 1;
				}
			}
			catch (SqliteException ex)
			{
				conn.ErrorMessage = ex.Message;
				return 1;
			}
			finally
			{
				m_current = saved;
				Group.ActiveGroupInstance = savedActive;
			}
			return 0;
		}

		/// <summary>After a save: deleted lines go, the others are as read; the current line stays on its line
		/// (a deleted one on the line after it).</summary>
		internal void Accept()
		{
			m_current -= m_lines.Take(m_current).Count(l => l.State == LineState.Deleted);
			m_lines.RemoveAll(l => l.State == LineState.Deleted);
			foreach (Line l in m_lines)
			{
				l.State = LineState.Normal;
				l.Original.Clear();
				foreach (var kv in l.Values)
					l.Original[kv.Key] = kv.Value;
				if (l.Children != null)
					foreach (GroupInstance c in l.Children)
						c.Accept();
			}
			if (m_current >= m_lines.Count)
				m_current = m_lines.Count - 1;
		}

		void DeleteChildren(int line)
		{
			if (CardGroup == null)
				return;
			foreach (GroupInstance child in Children(line))
			{
				foreach (Line cl in child.m_lines)
					if (cl.State != LineState.Inserted)
						cl.State = LineState.Deleted;
					child.m_lines.RemoveAll(cl => cl.State == LineState.Inserted);
			}
		}

		static string KeyWhere(List<Field> keys)
		{
			return keys.Count == 0 ? "" : " WHERE " + string.Join(" AND ", keys.Select((f, j) => f.ColName + "=@k" + j));
		}

		/// <summary>Marks every line deleted, down the card group tree.</summary>
		internal void MarkAllDeleted()
		{
			for (int i = 0; i < m_lines.Count; i++)
			{
				if (CardGroup != null)
					foreach (GroupInstance c in Children(i))
						c.MarkAllDeleted();
				if (m_lines[i].State != LineState.Inserted)
					m_lines[i].State = LineState.Deleted;
			}
			m_lines.RemoveAll(l => l.State == LineState.Inserted);
		}

		public void Delete()
		{
			Group.GroupInstances.m_items.Remove(this);
		}

		public void Dispose() { Delete(); }
	}

	public class FieldInstances : IEnumerable
	{
		readonly GroupInstance m_ginst;

		internal FieldInstances(GroupInstance ginst) { m_ginst = ginst; }

		public FieldInstance this[string name]
		{
			get { return new FieldInstance(m_ginst, m_ginst.Group.Fields[name]); }
			set { }
		}

		public IEnumerator GetEnumerator()
		{
			return m_ginst.Group.Fields.m_items.Select(f => new FieldInstance(m_ginst, f)).ToList().GetEnumerator();
		}
	}

	/// <summary>A field of one group instance.</summary>
	public class FieldInstance
	{
		readonly GroupInstance m_ginst;

		internal FieldInstance(GroupInstance ginst, Field fld) { m_ginst = ginst; Field = fld; }

		public Field Field { get; private set; }

		public string Value { get { return m_ginst.GetFieldValue(Field, m_ginst.CurrentLine, false); } }

		public bool IsNull() { return Value.Length == 0; }

		public DateTime GetValueAsDateTime(int line)
		{
			return Field.ConvertValueToDateTime(m_ginst.GetFieldValue(Field, line, false), Field.Type, Field.MaxSize);
		}
	}

	public class CardInstances
	{
		readonly Card m_card;

		internal CardInstances(Card card) { m_card = card; }

		/// <summary>A new instance, of the typed class registered for the card where there is one.</summary>
		public CardInstance Add() { return TypedInstanceFactory.Of(m_card.Application).NewCardInstance(m_card); }
	}

	/// <summary>An instance of a card: the lines of its root card group and, under each, its children's.</summary>
	public class CardInstance : IDisposable
	{
		internal CardInstance(Card card)
		{
			Card = card;
			if (card.ChildCardGroups.Count > 0)
			{
				CardGroup root = card.ChildCardGroups[0];
				RootGroupInstance = GroupInstance.New(root.Group, this, root, null);
				root.Group.ActiveGroupInstance = RootGroupInstance;
			}
		}

		public Card Card { get; private set; }
		public Application Application { get { return Card.Application; } }
		public GroupInstance RootGroupInstance { get; private set; }

		/// <summary>The instance of the card group under the current lines of the groups above it; null where one has none.</summary>
		public GroupInstance GetCurrentGroupInstance(CardGroup cgrp)
		{
			if (cgrp.Parent == null)
				return RootGroupInstance;
			GroupInstance father = GetCurrentGroupInstance(cgrp.Parent);
			return father == null ? null : father.GetChild(cgrp.ChildId, false, false);
		}

		/// <summary>Reads the root lines from the database; a failed read throws, with the connection's message.</summary>
		public void ReadFromDb()
		{
			if (ReadFromDb(false) != 0)
				throw new ApplicationException(Application.DataConnection.ErrorMessage);
		}

		/// <summary>Reads the root lines from the database (added to those held when append); 0 on success.</summary>
		public int ReadFromDb(bool append)
		{
			return RootGroupInstance.Read(append);
		}

		/// <summary>Saves every change of the card in one transaction; 0 on success.</summary>
		public int UpdateToDb()
		{
			Connection conn = Application.DataConnection;
			if (Application.RaiseDbBeforeUpdCard(this) != EventState.Continue)
				return 1;
			conn.Begin();
			int ret = RootGroupInstance.Save();
			if (!conn.End(ret == 0))
				return ret == 0 ? 1 : ret;
			RootGroupInstance.Accept();
			return 0;
		}

		/// <summary>Deletes the card's lines and their children from the database; 0 on success.</summary>
		public int DeleteFromDb()
		{
			RootGroupInstance.MarkAllDeleted();
			return UpdateToDb();
		}

		public void Delete()
		{
			if (RootGroupInstance != null)
				RootGroupInstance.Delete();
		}

		public void Dispose() { Delete(); }
	}

	/// <summary>Referential checks over the connection's tables.</summary>
	public class CheckIntegrity
	{
		readonly Connection m_conn;

		public CheckIntegrity(Connection conn) { m_conn = conn; }

		public Field FindFldUsingCol(Fields flds, string col)
		{
			foreach (Field f in flds)
				if (string.Equals(f.ColName, col, StringComparison.OrdinalIgnoreCase))
					return f;
			return null;
		}

		List<string[]> Query(string sql, IList<string> values)
		{
			using (var cmd = new SqliteCommand(sql, m_conn.m_db, m_conn.m_tx))
			{
				for (int i = 0; i < values.Count; i++)
					cmd.Parameters.AddWithValue("@v" + i, values[i]);
				return SqlCommand.Rows(cmd);
			}
		}

		string[] Values(GroupInstance ginst, string[] cols, Field[] flds)
		{
			var v = new string[cols.Length];
			for (int i = 0; i < cols.Length; i++)
			{
				Field f = flds != null && i < flds.Length && flds[i] != null ? flds[i] : FindFldUsingCol(ginst.Group.Fields, cols[i]);
				v[i] = f == null ? "" : ginst.GetFieldValue(f, ginst.CurrentLine, false);
			}
			return v;
		}

		static string Where(string[] cols)
		{
			return " WHERE " + string.Join(" AND ", cols.Select((c, i) => c + "=@v" + i));
		}

		/// <summary>True when rows of the table refer to the current line's key; their retColumns come back.</summary>
		public bool IsReferencedBy(GroupInstance ginst, string table, string[] cols, Field[] flds, string[] retCols, out string[][] referencedBy)
		{
			List<string[]> rows = Query("SELECT " + string.Join(",", retCols) + " FROM " + table + Where(cols), Values(ginst, cols, flds));
			referencedBy = rows.ToArray();
			return rows.Count > 0;
		}

		/// <summary>True (an error) when the item the current line refers to is missing from the table.</summary>
		public bool IsItemExist(GroupInstance ginst, string table, string[] cols, Field[] flds)
		{
			return Query("SELECT 1 FROM " + table + Where(cols), Values(ginst, cols, flds)).Count == 0;
		}

		/// <summary>True (an error) when the current line's primary key already stands in the group's table.</summary>
		public bool IsPKExist(GroupInstance ginst)
		{
			var keys = ginst.Group.Fields.m_items.Where(f => f.IsPrimaryKey).ToList();
			string[] cols = keys.Select(f => f.ColName).ToArray();
			return Query("SELECT 1 FROM " + ginst.Group.TableName + Where(cols), Values(ginst, cols, keys.ToArray())).Count > 0;
		}
	}
}
