// Stand-in for the web framework (sdfwwebcsnet): the dispatch that answers a page's HTTP
// questions, its parameters and trace, and the HTML template engine. The engine expands
// $$FOREACHFIELD$$ … $$ENDFOREACHFIELD$$ blocks once per field of a group ($$FIELD_NAME$$,
// $$FIELD_PROMPT$$, $$FIELD_VALUE$$), and SCGenTemplate writes one page per card group of a card
// from a meta-template ($$APPNAME$$, $$CARD$$, $$GROUP$$).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using DalteRia;

namespace sdfwwebcsnet
{
	/// <summary>Lines written while generating or serving.</summary>
	public class SCTrace
	{
		readonly List<string> m_lines = new List<string>();

		public IList<string> Lines { get { return m_lines; } }

		public void Write(string str) { m_lines.Add(str); }
	}

	/// <summary>Named parameters, each given as "name=value".</summary>
	public class SCParameters
	{
		readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public SCParameters(SCTrace trc, SCDispatch disp) { }

		public void InitializeFromParam(string strParam)
		{
			int i = strParam.IndexOf('=');
			if (i > 0)
				m_values[strParam.Substring(0, i)] = strParam.Substring(i + 1);
		}

		public string this[string name]
		{
			get { string v; return m_values.TryGetValue(name, out v) ? v : null; }
		}
	}

	/// <summary>Answers the framework's questions about the HTTP request it serves.</summary>
	public class SCDispatch
	{
		protected SCTrace m_trc;
		protected IApplication m_app;
		protected SCParameters m_paramWeb;
		protected IntCodeGen m_codeGen;

		public SCTrace Trace { get { return m_trc; } }

		public IApplication Application { get { return m_app; } }

		public SCParameters CreateParameters() { return new SCParameters(m_trc, this); }

		public virtual void Write(string str) { }
		public virtual void GetHTTPGetVars(out ArrayList arrVarName, out ArrayList arrVarValue) { arrVarName = new ArrayList(); arrVarValue = new ArrayList(); }
		public virtual void GetHTTPPostVars(out ArrayList arrVarName, out ArrayList arrVarValue) { arrVarName = new ArrayList(); arrVarValue = new ArrayList(); }
		public virtual HttpFileCollection GetUploadedFiles() { return null; }
		public virtual string GetHTTPCookieVar(string strCookieName) { return null; }
		public virtual void SetHTTPCookieVar(string strCookieName, string strCookieValue) { }
		public virtual bool DeleteHTTPCookieVar(string strCookieName) { return false; }
		public virtual string GetHTTPLanguage() { return "0"; }
		public virtual string GetHTTPResPath() { return ""; }
		public virtual string GetHTTPQuery() { return ""; }
	}

	/// <summary>A dispatch over the current ASP.NET request.</summary>
	public class SCDispatchASPNet : SCDispatch
	{
		static HttpContext Ctx { get { return HttpContext.Current; } }

		public SCDispatchASPNet()
		{
			m_trc = new SCTrace();
			m_app = DalteRia.Application.GetApplication();
			m_paramWeb = CreateParameters();
		}

		public override void Write(string str) { Ctx.Response.Write(str); }

		public override void GetHTTPGetVars(out ArrayList arrVarName, out ArrayList arrVarValue)
		{
			arrVarName = new ArrayList(Ctx.Request.QueryString.AllKeys);
			arrVarValue = new ArrayList();
			foreach (string k in arrVarName) arrVarValue.Add(Ctx.Request.QueryString[k]);
		}

		public override void GetHTTPPostVars(out ArrayList arrVarName, out ArrayList arrVarValue)
		{
			arrVarName = new ArrayList(Ctx.Request.Form.AllKeys);
			arrVarValue = new ArrayList();
			foreach (string k in arrVarName) arrVarValue.Add(Ctx.Request.Form[k]);
		}

		public override HttpFileCollection GetUploadedFiles() { return Ctx.Request.Files; }

		public override string GetHTTPCookieVar(string strCookieName)
		{
			HttpCookie c = Ctx.Request.Cookies[strCookieName];
			return c == null ? null : c.Value;
		}

		public override void SetHTTPCookieVar(string strCookieName, string strCookieValue) { Ctx.Response.Cookies.Add(new HttpCookie(strCookieName, strCookieValue)); }

		public override bool DeleteHTTPCookieVar(string strCookieName)
		{
			Ctx.Response.Cookies.Add(new HttpCookie(strCookieName) { Expires = DateTime.Now.AddDays(-1) });
			return true;
		}

		public override string GetHTTPLanguage() { return Ctx.Request.UserLanguages == null ? "0" : Ctx.Request.UserLanguages[0]; }
		public override string GetHTTPResPath() { return Ctx.Request.PhysicalApplicationPath; }
		public override string GetHTTPQuery() { return Ctx.Request.Url.Query; }
	}

	/// <summary>Expands a template's field blocks for a group instance.</summary>
	public class SCGenHTML : IDisposable
	{
		public const string FOREACH_FIELD = "$$FOREACHFIELD$$";
		public const string END_FOREACH_FIELD = "$$ENDFOREACHFIELD$$";

		protected SCDispatch m_disp;

		public SCGenHTML(SCDispatch disp) { m_disp = disp; }

		public virtual void Dispose() { }

		/// <summary>The template with each field block expanded for the instance's group.</summary>
		public string ShowForm(SCParameters prm, GroupInstance ginst, sdwebtoolkit.SCCommonUtil.SCFldSelState.SelStateE eSelState,
			bool b1, bool b2, string str1, object o1, object o2, string str2, object o3, string strTemplateText, string str3)
		{
			var sb = new StringBuilder();
			int pos = 0;
			while (true)
			{
				int start = strTemplateText.IndexOf(FOREACH_FIELD, pos, StringComparison.Ordinal);
				int end = start < 0 ? -1 : strTemplateText.IndexOf(END_FOREACH_FIELD, start, StringComparison.Ordinal);
				if (end < 0)
					break;
				sb.Append(strTemplateText, pos, start - pos);
				start += FOREACH_FIELD.Length;
				sb.Append(ProcessForEachFieldBlock(strTemplateText.Substring(start, end - start), ginst));
				pos = end + END_FOREACH_FIELD.Length;
			}
			sb.Append(strTemplateText.Substring(pos));
			return ProcessIsDirty(sb.ToString());
		}

		protected virtual string ProcessForEachFieldBlock(string strText, GroupInstance ginst)
		{
			var sb = new StringBuilder();
			foreach (Field fld in ginst.Group.Fields)
				if (fld.IsVisible)
					sb.Append(ProcessFieldTag(strText, ginst, fld));
			return sb.ToString();
		}

		protected virtual string ProcessFieldTag(string strText, GroupInstance ginst, Field fld)
		{
			return strText.Replace("$$FIELD_NAME$$", fld.Name).Replace("$$FIELD_PROMPT$$", HttpUtility.HtmlEncode(fld.Prompt))
				.Replace("$$FIELD_VALUE$$", HttpUtility.HtmlEncode(ginst.GetFieldValue(fld, ginst.CurrentLine, true)));
		}

		protected virtual string ProcessIsDirty(string strText) { return strText.Replace("$$ISDIRTY$$", "false"); }

		/// <summary>The text between '[' at pos and the next ']'; pos moves past the ']'.</summary>
		protected string ExtractString(string strText, ref int pos)
		{
			int end = strText.IndexOf(']', pos);
			string str = strText.Substring(pos + 1, end - pos - 1);
			pos = end + 1;
			return str;
		}
	}

	public class FileCreatedEventArgs : EventArgs
	{
		public FileCreatedEventArgs(string strFileName) { FileName = strFileName; }

		public string FileName { get; private set; }
	}

	/// <summary>Writes a card's pages from a meta-template: one &lt;CARD&gt;&lt;GROUP&gt;.html per card group.</summary>
	public class SCGenTemplate
	{
		public event EventHandler<FileCreatedEventArgs> FileCreated;

		/// <summary>Asked before a page is written; false leaves it out.</summary>
		protected virtual bool CanGenerateFileB(string strFileName) { return true; }

		protected virtual void OnFileCreated(FileCreatedEventArgs e)
		{
			if (FileCreated != null)
				FileCreated(this, e);
		}

		/// <summary>Generates the pages of the card named by _card from the meta-template _template into the dispatch's folder.</summary>
		public void Execute(SCDispatch disp, SCParameters prm, bool bOverwrite)
		{
			string strTemplate = File.ReadAllText(prm["_template"]);
			Card card = disp.Application.Cards[prm["_card"]];
			string strDir = disp.GetHTTPResPath();
			using (var gen = new SCGenHTML(disp))
				foreach (CardGroup cgrp in AllCardGroups(card.ChildCardGroups))
				{
					string strFile = Path.Combine(strDir, card.Name + cgrp.Name + ".html");
					if (!CanGenerateFileB(strFile))
						continue;
					GroupInstance ginst = cgrp.Group.GroupInstances.Create(GroupType.Normal);
					try
					{
						string strText = strTemplate.Replace("$$APPNAME$$", prm["_appname"]).Replace("$$CARD$$", card.Name).Replace("$$GROUP$$", cgrp.Group.Name);
						File.WriteAllText(strFile, gen.ShowForm(prm, ginst, sdwebtoolkit.SCCommonUtil.SCFldSelState.SelStateE.sdStateDefault,
							false, true, "", null, null, "", null, strText, ""));
					}
					finally
					{
						ginst.Delete();
					}
					disp.Trace.Write("Generated " + strFile);
					OnFileCreated(new FileCreatedEventArgs(strFile));
				}
		}

		static IEnumerable<CardGroup> AllCardGroups(CardGroups cgrps)
		{
			foreach (CardGroup c in cgrps)
			{
				yield return c;
				foreach (CardGroup d in AllCardGroups(c.ChildCardGroups))
					yield return d;
			}
		}
	}
}

namespace sdwebtoolkit
{
	public class SCCommonUtil
	{
		public class SCFldSelState
		{
			/// <summary>How the fields of a form may be selected.</summary>
			public enum SelStateE { sdStateDefault = 0 }
		}
	}
}
