// Stand-in for Visual Studio: the text editor and the code model, line-based over a file's text,
// for C# and VB. Edit points are anchored in the text (an edit before them moves them), and every
// edit is written to the file at once. The code model is read anew from the text each time a
// FileCodeModel is asked for: namespaces, classes, their functions and variables, with their
// start and end points. No compiler: declarations are found by their shape and by matching
// braces (C#) or End lines (VB).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace VsHost
{
	/// <summary>A file's text and the points anchored in it.</summary>
	public class HostTextBuffer
	{
		static readonly Dictionary<string, HostTextBuffer> s_buffers = new Dictionary<string, HostTextBuffer>();
		readonly List<WeakReference> m_points = new List<WeakReference>();

		HostTextBuffer(string path) { Path = path; }

		public string Path { get; private set; }
		public string Text { get; private set; }
		public bool IsVB { get { return Path.EndsWith(".vb", StringComparison.OrdinalIgnoreCase); } }

		/// <summary>The buffer of a file, its text read again when the file changed on disk.</summary>
		public static HostTextBuffer Of(string path)
		{
			HostTextBuffer buf;
			if (!s_buffers.TryGetValue(path, out buf))
				s_buffers[path] = buf = new HostTextBuffer(path);
			string disk = File.Exists(path) ? File.ReadAllText(path) : "";
			if (buf.Text != disk)
			{
				buf.Text = disk;
				buf.m_points.Clear();
			}
			return buf;
		}

		internal HostEditPoint Point(int offset)
		{
			var p = new HostEditPoint(this, offset);
			m_points.Add(new WeakReference(p));
			return p;
		}

		IEnumerable<HostEditPoint> Points { get { return m_points.Select(w => w.Target as HostEditPoint).Where(p => p != null); } }

		internal void Insert(HostEditPoint at, string text)
		{
			int pos = at.Offset;
			Text = Text.Insert(pos, text);
			foreach (HostEditPoint p in Points)
				if (p.Offset > pos || p == at)
					p.Offset += text.Length;
			Save();
		}

		internal void Delete(int start, int count)
		{
			if (count < 0) { start += count; count = -count; }
			start = Math.Max(0, start);
			count = Math.Min(count, Text.Length - start);
			Text = Text.Remove(start, count);
			foreach (HostEditPoint p in Points)
				p.Offset = p.Offset >= start + count ? p.Offset - count : Math.Min(p.Offset, start);
			Save();
		}

		void Save() { File.WriteAllText(Path, Text); }

		internal int LineOf(int offset) { return 1 + Text.Take(offset).Count(c => c == '\n'); }

		internal int LineStart(int line)
		{
			int pos = 0;
			for (int l = 1; l < line; l++)
			{
				int nl = Text.IndexOf('\n', pos);
				if (nl < 0)
					return Text.Length;
				pos = nl + 1;
			}
			return pos;
		}

		internal int LineEnd(int line)
		{
			int start = LineStart(line);
			int nl = Text.IndexOf('\n', start);
			if (nl < 0)
				return Text.Length;
			return nl > start && Text[nl - 1] == '\r' ? nl - 1 : nl;
		}

		internal int LineCount { get { return LineOf(Text.Length); } }
	}

	/// <summary>A point in a file's text, anchored: edits before it move it.</summary>
	public partial class HostEditPoint : EnvDTE.EditPoint
	{
		readonly HostTextBuffer m_buf;

		internal HostEditPoint(HostTextBuffer buf, int offset) { m_buf = buf; Offset = offset; }

		internal int Offset { get; set; }

		public int Line { get { return m_buf.LineOf(Offset); } }
		public int LineCharOffset { get { return Offset - m_buf.LineStart(Line) + 1; } }

		void MoveToLine(int line, int col)
		{
			line = Math.Max(1, Math.Min(line, m_buf.LineCount));
			int start = m_buf.LineStart(line);
			Offset = Math.Min(start + col - 1, m_buf.LineEnd(line));
		}

		public EnvDTE.EditPoint CreateEditPoint() { return m_buf.Point(Offset); }
		public void StartOfLine() { Offset = m_buf.LineStart(Line); }
		public void EndOfLine() { Offset = m_buf.LineEnd(Line); }
		public void LineUp(int Count = 1) { MoveToLine(Line - Count, LineCharOffset); }
		public void LineDown(int Count = 1) { MoveToLine(Line + Count, LineCharOffset); }
		public void MoveToLineAndOffset(int Line, int Offset) { MoveToLine(Line, Offset); }
		public void Insert(string Text) { m_buf.Insert(this, Text); }

		/// <summary>The text of lines [start, end), without the last line break.</summary>
		public string GetLines(int Start, int ExclusiveEnd)
		{
			int from = m_buf.LineStart(Start), to = m_buf.LineStart(ExclusiveEnd);
			string s = m_buf.Text.Substring(from, Math.Max(0, to - from));
			return s.EndsWith("\r\n") ? s.Substring(0, s.Length - 2) : s.EndsWith("\n") ? s.Substring(0, s.Length - 1) : s;
		}

		/// <summary>Deletes a count of characters from here (backwards when negative), or up to another point.</summary>
		public void Delete(object PointOrCount)
		{
			HostEditPoint p = PointOrCount as HostEditPoint;
			if (p != null)
				m_buf.Delete(Math.Min(Offset, p.Offset), Math.Abs(p.Offset - Offset));
			else
				m_buf.Delete(Offset, Convert.ToInt32(PointOrCount));
		}

		public string GetText(object PointOrCount)
		{
			HostEditPoint p = PointOrCount as HostEditPoint;
			int a = Offset, b = p != null ? p.Offset : Offset + Convert.ToInt32(PointOrCount);
			return m_buf.Text.Substring(Math.Min(a, b), Math.Abs(b - a));
		}

		int EnvDTE.TextPoint.Line { get { return Line; } }
		int EnvDTE.TextPoint.LineCharOffset { get { return LineCharOffset; } }
		int EnvDTE.TextPoint.AbsoluteCharOffset { get { return Offset + 1; } }
		EnvDTE.EditPoint EnvDTE.TextPoint.CreateEditPoint() { return CreateEditPoint(); }
	}

	/// <summary>An open document: its text is already on disk, so saving and closing have nothing to do.</summary>
	public partial class HostDocument : EnvDTE.Document
	{
		readonly string m_path;

		internal HostDocument(string path) { m_path = path; }

		void EnvDTE.Document.Close(EnvDTE.vsSaveChanges Save) { }
		/// <summary>
		/// The FileName argument is ignored here, unlike Visual Studio, which saves the document
		/// under the given name when one is passed.
		/// </summary>
		EnvDTE.vsSaveStatus EnvDTE.Document.Save(string FileName) { return EnvDTE.vsSaveStatus.vsSaveSucceeded; }
		string EnvDTE.Document.FullName { get { return m_path; } }
		string EnvDTE.Document.Name { get { return Path.GetFileName(m_path); } }
	}

	/// <summary>A file's code elements.</summary>
	public partial class HostFileCodeModel : EnvDTE.FileCodeModel
	{
		readonly HostCodeElements m_elements;

		internal HostFileCodeModel(string path)
		{
			HostTextBuffer buf = HostTextBuffer.Of(path);
			m_elements = new HostCodeElements(buf.IsVB ? CodeParser.ParseVB(buf) : CodeParser.ParseCS(buf));
		}

		EnvDTE.CodeElements EnvDTE.FileCodeModel.CodeElements { get { return m_elements; } }
	}

	public partial class HostCodeElements : EnvDTE.CodeElements
	{
		readonly List<HostCodeElement> m_items;

		internal HostCodeElements(List<HostCodeElement> items) { m_items = items; }

		public int Count { get { return m_items.Count; } }
		public IEnumerator GetEnumerator() { return m_items.ToList().GetEnumerator(); }

		/// <summary>By position from 1, or by name; a missing element throws.</summary>
		public EnvDTE.CodeElement Item(object index)
		{
			HostCodeElement e = index is string ? m_items.FirstOrDefault(i => i.Name == (string)index)
				: Convert.ToInt32(index) >= 1 && Convert.ToInt32(index) <= m_items.Count ? m_items[Convert.ToInt32(index) - 1] : null;
			if (e == null)
				throw new ArgumentException("No code element " + index);
			return (EnvDTE.CodeElement)e;
		}
	}

	/// <summary>What the namespaces, classes, functions and variables share: a name, a kind, a span, members.</summary>
	public abstract class HostCodeElement
	{
		internal HostTextBuffer m_buf;
		internal HostEditPoint m_start, m_end, m_bodyStart;
		internal List<HostCodeElement> m_members = new List<HostCodeElement>();

		public string Name { get; set; }
		public abstract EnvDTE.vsCMElement Kind { get; }
		public EnvDTE.TextPoint StartPoint { get { return m_start; } }
		public EnvDTE.TextPoint EndPoint { get { return m_end; } }
		public EnvDTE.CodeElements Members { get { return new HostCodeElements(m_members); } }
		public EnvDTE.CodeElements Children { get { return Members; } }
		/// <summary>
		/// FullName is only the bare name in this stub, whereas Visual Studio's FullName qualifies
		/// an element with its namespace and containing types.
		/// </summary>
		public string FullName { get { return Name; } }
	}

	public partial class HostCodeNamespace : HostCodeElement, EnvDTE.CodeNamespace, EnvDTE.CodeElement
	{
		public override EnvDTE.vsCMElement Kind { get { return EnvDTE.vsCMElement.vsCMElementNamespace; } }
	}

	public partial class HostCodeClass : HostCodeElement, EnvDTE.CodeClass, EnvDTE.CodeElement
	{
		public override EnvDTE.vsCMElement Kind { get { return EnvDTE.vsCMElement.vsCMElementClass; } }

		static string AccessText(EnvDTE.vsCMAccess access, bool vb)
		{
			string s = access == EnvDTE.vsCMAccess.vsCMAccessPublic ? "public" : access == EnvDTE.vsCMAccess.vsCMAccessProtected ? "protected" : "private";
			return vb ? char.ToUpper(s[0]) + s.Substring(1) : s;
		}

		/// <summary>Declares a field at the top of the class body (after Inherits in VB).</summary>
		public EnvDTE.CodeVariable AddVariable(string Name, object Type, object Position, EnvDTE.vsCMAccess Access, object Location)
		{
			// Position and Location are ignored, so the variable always goes first in the body,
			// unlike Visual Studio, which places it by Position (0 first, -1 last, or after a
			// given element).
			HostEditPoint ep = (HostEditPoint)m_bodyStart.CreateEditPoint();
			ep.StartOfLine();
			if (m_buf.IsVB && ep.GetLines(ep.Line, ep.Line + 1).Trim().StartsWith("Inherits "))
				ep.LineDown(1);
			ep.StartOfLine();
			// Type is written out as its text, so only a type name string gives a usable
			// declaration; Visual Studio also accepts a vsCMTypeRef or a CodeTypeRef there.
			string decl = m_buf.IsVB ? "\t" + AccessText(Access, true) + " " + Name + " As " + Type : "\t\t" + AccessText(Access, false) + " " + Type + " " + Name + ";";
			var v = new HostCodeVariable { Name = Name, m_buf = m_buf, m_start = (HostEditPoint)ep.CreateEditPoint() };
			ep.Insert(decl);
			v.m_end = (HostEditPoint)ep.CreateEditPoint();
			ep.Insert("\r\n");
			m_members.Insert(0, v);
			return v;
		}
	}

	public partial class HostCodeFunction : HostCodeElement, EnvDTE.CodeFunction, EnvDTE.CodeElement
	{
		public override EnvDTE.vsCMElement Kind { get { return EnvDTE.vsCMElement.vsCMElementFunction; } }
	}

	public partial class HostCodeVariable : HostCodeElement, EnvDTE.CodeVariable, EnvDTE.CodeElement
	{
		public override EnvDTE.vsCMElement Kind { get { return EnvDTE.vsCMElement.vsCMElementVariable; } }

		string Declaration { get { return m_start.GetText(m_end); } }

		void Rewrite(string text)
		{
			HostEditPoint ep = (HostEditPoint)m_start.CreateEditPoint();
			ep.Delete(m_end);
			ep.Insert(text);
			m_end.Offset = ep.Offset;
		}

		/// <summary>A constant: C# const before the type, VB Const for the modifier's Dim.</summary>
		public bool IsConstant
		{
			get { return Regex.IsMatch(Declaration, @"\bconst\b", RegexOptions.IgnoreCase); }
			set
			{
				// Setting false does nothing in this stub, while Visual Studio removes the
				// constant modifier.
				if (value && !IsConstant)
					Rewrite(m_buf.IsVB ? Regex.Replace(Declaration, @"^(\s*\w+)", "$1 Const") : Regex.Replace(Declaration, @"^(\s*\w+)", "$1 const"));
			}
		}

		/// <summary>The initial value written after the name.</summary>
		public object InitExpression
		{
			get { int i = Declaration.IndexOf('='); return i < 0 ? null : Declaration.Substring(i + 1).TrimEnd(';').Trim(); }
			set
			{
				if (value != null)
					Rewrite(m_buf.IsVB ? Declaration + " = " + value : Declaration.TrimEnd(';') + " = " + value + ";");
			}
		}
	}

	/// <summary>Finds the declarations of a C# or VB file by their shape.</summary>
	static class CodeParser
	{
		/// <summary>The text with strings and comments blanked, so that braces and keywords in them are not seen.</summary>
		static string Code(string text)
		{
			char[] c = text.ToCharArray();
			for (int i = 0; i < c.Length; i++)
			{
				if (c[i] == '/' && i + 1 < c.Length && c[i + 1] == '/')
					while (i < c.Length && c[i] != '\n') c[i++] = ' ';
				else if (c[i] == '/' && i + 1 < c.Length && c[i + 1] == '*')
					while (i < c.Length && !(c[i] == '*' && i + 1 < c.Length && c[i + 1] == '/')) { if (c[i] != '\n') c[i] = ' '; i++; }
				else if (c[i] == '"')
				{
					i++;
					while (i < c.Length && c[i] != '"' && c[i] != '\n') { if (c[i] == '\\') c[i++] = ' '; if (i < c.Length) c[i++] = ' '; }
				}
			}
			return new string(c);
		}

		static int MatchBrace(string code, int open)
		{
			int depth = 0;
			for (int i = open; i < code.Length; i++)
			{
				if (code[i] == '{') depth++;
				else if (code[i] == '}' && --depth == 0) return i;
			}
			return code.Length - 1;
		}

		/// <summary>Where the declaration ending at pos begins: after the previous ; { or }, past blanks and comment lines.</summary>
		static int DeclStart(string text, string code, int from, int pos)
		{
			int i = pos;
			while (i > from && code[i - 1] != ';' && code[i - 1] != '{' && code[i - 1] != '}') i--;
			while (i < pos && (char.IsWhiteSpace(code[i]) || code[i] == ' ')) i++;
			return i;
		}

		public static List<HostCodeElement> ParseCS(HostTextBuffer buf)
		{
			string code = Code(buf.Text);
			return ParseCSBlock(buf, code, 0, code.Length, null);
		}

		static List<HostCodeElement> ParseCSBlock(HostTextBuffer buf, string code, int from, int to, HostCodeClass cls)
		{
			var items = new List<HostCodeElement>();
			int i = from;
			while (i < to)
			{
				int brace = code.IndexOf('{', i);
				int semi = code.IndexOf(';', i);
				if (cls != null && semi >= 0 && semi < to && (brace < 0 || semi < brace))
				{
					int start = DeclStart(buf.Text, code, from, semi);
					Match m = Regex.Match(code.Substring(start, semi - start), @"^[\w\s.<>\[\],]*?\b(\w+)\s*(=.*)?$", RegexOptions.Singleline);
					if (m.Success && !code.Substring(start, semi - start).Contains("("))
						items.Add(new HostCodeVariable { Name = m.Groups[1].Value, m_buf = buf, m_start = buf.Point(start), m_end = buf.Point(semi + 1) });
					i = semi + 1;
					continue;
				}
				if (brace < 0 || brace >= to)
					break;
				int close = MatchBrace(code, brace);
				int declStart = DeclStart(buf.Text, code, from, brace);
				string head = code.Substring(declStart, brace - declStart);
				Match ns = Regex.Match(head, @"\bnamespace\s+([\w.]+)");
				Match cl = Regex.Match(head, @"\b(class|struct|interface)\s+(\w+)");
				Match fn = Regex.Match(head, @"\b(\w+)\s*\([^)]*\)\s*(:\s*(base|this)\s*\(.*\))?\s*$", RegexOptions.Singleline);
				HostCodeElement e = null;
				if (ns.Success && cls == null)
				{
					e = new HostCodeNamespace { Name = ns.Groups[1].Value };
					e.m_members = ParseCSBlock(buf, code, brace + 1, close, null);
				}
				else if (cl.Success)
				{
					// Structs and interfaces are also made class elements here, whereas Visual
					// Studio reports them with their own kinds, vsCMElementStruct and
					// vsCMElementInterface.
					var c = new HostCodeClass { Name = cl.Groups[2].Value };
					c.m_members = ParseCSBlock(buf, code, brace + 1, close, c);
					e = c;
				}
				else if (fn.Success && cls != null && !Regex.IsMatch(fn.Groups[1].Value, "^(if|for|foreach|while|switch|using|lock|catch)$"))
					e = new HostCodeFunction { Name = fn.Groups[1].Value };
				// A braced member without a parameter list, such as a C# property or an enum,
				// matches none of the shapes and is left out, while Visual Studio lists such
				// members as elements.
				if (e != null)
				{
					e.m_buf = buf;
					e.m_start = buf.Point(declStart);
					e.m_end = buf.Point(close + 1);
					e.m_bodyStart = buf.Point(buf.LineStart(buf.LineOf(brace) + 1));
					items.Add(e);
				}
				i = close + 1;
			}
			return items;
		}

		static readonly Regex VbEnd = new Regex(@"^\s*End\s+(Namespace|Class|Module|Sub|Function|Property)\b", RegexOptions.IgnoreCase);
		static readonly Regex VbDecl = new Regex(@"^\s*(?:(?:Public|Private|Protected|Friend|Shared|Partial|Overrides|Overridable|Overloads|NotInheritable|MustInherit|Default|ReadOnly)\s+)*(Namespace|Class|Module|Sub|Function|Property)\s+([\w.]+)", RegexOptions.IgnoreCase);
		static readonly Regex VbVar = new Regex(@"^\s*(?:(?:Public|Private|Protected|Friend|Dim|Shared|WithEvents|ReadOnly|Const)\s+)+(\w+)\s+As\b", RegexOptions.IgnoreCase);

		/// <summary>VB: declarations by their lines, each closed by its End line.</summary>
		public static List<HostCodeElement> ParseVB(HostTextBuffer buf)
		{
			string code = Code(Regex.Replace(buf.Text, "'[^\r\n]*", m => new string(' ', m.Length)));
			string[] lines = code.Split('\n');
			int line = 0;
			return ParseVBBlock(buf, lines, ref line, null);
		}

		static List<HostCodeElement> ParseVBBlock(HostTextBuffer buf, string[] lines, ref int line, string endKind)
		{
			var items = new List<HostCodeElement>();
			for (; line < lines.Length; line++)
			{
				string l = lines[line];
				Match end = VbEnd.Match(l);
				if (end.Success && endKind != null && end.Groups[1].Value.Equals(endKind, StringComparison.OrdinalIgnoreCase))
					return items;
				Match d = VbDecl.Match(l);
				Match v = VbVar.Match(l);
				int start = buf.LineStart(line + 1) + (l.Length - l.TrimStart().Length);
				if (d.Success && !l.TrimStart().StartsWith("Exit", StringComparison.OrdinalIgnoreCase))
				{
					string kind = d.Groups[1].Value;
					// A VB Property becomes a function element here, with the kind
					// vsCMElementFunction, while Visual Studio gives it vsCMElementProperty.
					HostCodeElement e = kind.Equals("Namespace", StringComparison.OrdinalIgnoreCase) ? new HostCodeNamespace()
						: kind.Equals("Sub", StringComparison.OrdinalIgnoreCase) || kind.Equals("Function", StringComparison.OrdinalIgnoreCase) ? new HostCodeFunction()
						: kind.Equals("Property", StringComparison.OrdinalIgnoreCase) ? (HostCodeElement)new HostCodeFunction() : new HostCodeClass();
					e.Name = d.Groups[2].Value;
					e.m_buf = buf;
					e.m_start = buf.Point(start);
					e.m_bodyStart = buf.Point(buf.LineStart(line + 2));
					line++;
					e.m_members = ParseVBBlock(buf, lines, ref line, kind);
					e.m_end = buf.Point(buf.LineEnd(Math.Min(line + 1, buf.LineCount)));
					items.Add(e);
				}
				else if (v.Success && endKind != null && !endKind.Equals("Sub", StringComparison.OrdinalIgnoreCase) && !endKind.Equals("Function", StringComparison.OrdinalIgnoreCase))
					items.Add(new HostCodeVariable { Name = v.Groups[1].Value, m_buf = buf, m_start = buf.Point(start), m_end = buf.Point(buf.LineEnd(line + 1)) });
			}
			return items;
		}
	}
}
