/*
 * Helpers the web controls share: postback references, script registration, a style as inline
 * CSS text, the encoding of a row key, and the web control type that shows a field.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DalteRia.Toolkit.Web
{
	public static class WebUtil
	{
		/// <summary>The web field controls a grid column can hold.</summary>
		public enum FieldWebControlTypeE { FldTextBox, FldValue, FldDropDownList, FldListBox, FldCheckBox, FldCheckBoxList, FldRadioButtonList, FldCalendar }

		/// <summary>The control that edits the field, from its control type.</summary>
		public static FieldWebControlTypeE GetFieldControlType(Field fld)
		{
			switch (fld.ControlType)
			{
			case CtlType.Dropdown: return FieldWebControlTypeE.FldDropDownList;
			case CtlType.ListBox: return FieldWebControlTypeE.FldListBox;
			case CtlType.Check: return FieldWebControlTypeE.FldCheckBox;
			case CtlType.CheckBoxList: return FieldWebControlTypeE.FldCheckBoxList;
			case CtlType.Radio: return FieldWebControlTypeE.FldRadioButtonList;
			case CtlType.DateTime: return FieldWebControlTypeE.FldCalendar;
			case CtlType.Label: return FieldWebControlTypeE.FldValue;
			default: return FieldWebControlTypeE.FldTextBox;
			}
		}

		/// <summary>Joins the values with '|', each '\' and '|' escaped by '\' (DecodeStringArray in the browser reverses it).</summary>
		public static string EncodeStringArray(string[] arr)
		{
			string[] arrEncoded = new string[arr.Length];
			for (int i = 0; i < arr.Length; i++)
				arrEncoded[i] = (arr[i] == null ? "" : arr[i]).Replace("\\", "\\\\").Replace("|", "\\|");
			return string.Join("|", arrEncoded);
		}

		public static void RegisterEncodeFunctions(Page page)
		{
			if (!IsClientScriptBlockRegistered(page, "DalteRiaEncodeFunctions"))
				RegisterClientScriptBlock(page, "DalteRiaEncodeFunctions", "<script type=\"text/javascript\">\n"
					+ "function EncodeStringArray(arr) { var r = []; for (var i = 0; i < arr.length; i++) r.push(String(arr[i]).replace(/\\\\/g, '\\\\\\\\').replace(/\\|/g, '\\\\|')); return r.join('|'); }\n"
					+ "function DecodeStringArray(str) { var r = [], cur = ''; for (var i = 0; i < str.length; i++) { var c = str.charAt(i); if (c == '\\\\' && i + 1 < str.length) cur += str.charAt(++i); else if (c == '|') { r.push(cur); cur = ''; } else cur += c; } r.push(cur); return r; }\n"
					+ "</script>\n");
		}

		/// <summary>The style as inline CSS ("name:value;…").</summary>
		public static string RenderStyleInString(WebControl ctl, Style style)
		{
			CssStyleCollection css = style.GetStyleAttributes(ctl);
			string strCss = "";
			foreach (string strKey in css.Keys)
				strCss += strKey + ":" + css[strKey] + ";";
			return strCss;
		}

		public static string GetPostBackEventReference(Page page, WebControl ctl, string arg)
		{
			return page.ClientScript.GetPostBackEventReference(ctl, arg);
		}

		public static string GetPostBackClientHyperlink(Page page, LinkButtonNP ctl, string arg)
		{
			return page.ClientScript.GetPostBackClientHyperlink(ctl, arg);
		}

		/// <summary>A postback that runs the page's validators first, in single quotes only, as it goes in a
		/// double-quoted attribute.</summary>
		public static string GetClientValidatedPostback(Page page, ToolBar ctl, string arg)
		{
			return "if (typeof(Page_ClientValidate) != 'function' || Page_ClientValidate()) " + page.ClientScript.GetPostBackEventReference(ctl, arg);
		}

		public static bool IsClientScriptBlockRegistered(Page page, string key)
		{
			return page.ClientScript.IsClientScriptBlockRegistered(typeof(WebUtil), key);
		}

		public static void RegisterClientScriptBlock(Page page, string key, string script)
		{
			page.ClientScript.RegisterClientScriptBlock(typeof(WebUtil), key, script);
		}

		public static void RegisterStartupScript(Page page, string key, string script)
		{
			page.ClientScript.RegisterStartupScript(typeof(WebUtil), key, script);
		}

		public static void RegisterArrayDeclaration(Page page, string name, string value)
		{
			page.ClientScript.RegisterArrayDeclaration(name, value);
		}

		/// <summary>The control of that ID among the controls and their children, or null.</summary>
		public static Control FindControlUsingID(ControlCollection ctls, string id)
		{
			foreach (Control ctl in ctls)
			{
				if (ctl.ID == id)
					return ctl;
				Control found = FindControlUsingID(ctl.Controls, id);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	/// <summary>A grid template that holds one field control bound to a field.</summary>
	public class TemplateFldControl : ITemplate
	{
		readonly Field m_fld;
		readonly WebUtil.FieldWebControlTypeE m_eType;

		public TemplateFldControl(Field fld, WebUtil.FieldWebControlTypeE eType)
		{
			m_fld = fld;
			m_eType = eType;
		}

		public string FieldName { get { return m_fld.Name; } }

		public void InstantiateIn(Control container)
		{
			FldControlUtil.IFldControl ctl;
			switch (m_eType)
			{
			case WebUtil.FieldWebControlTypeE.FldValue: ctl = new FldValue(); break;
			case WebUtil.FieldWebControlTypeE.FldDropDownList: ctl = new FldDropDownList(); break;
			case WebUtil.FieldWebControlTypeE.FldListBox: ctl = new FldListBox(); break;
			case WebUtil.FieldWebControlTypeE.FldCheckBox: ctl = new FldCheckBox(); break;
			case WebUtil.FieldWebControlTypeE.FldCheckBoxList: ctl = new FldCheckBoxList(); break;
			case WebUtil.FieldWebControlTypeE.FldRadioButtonList: ctl = new FldRadioButtonList(); break;
			case WebUtil.FieldWebControlTypeE.FldCalendar: ctl = new FldCalendar(); break;
			default: ctl = new FldTextBox(); break;
			}
			ctl.FieldFullName = new FldFullName(m_fld.Group.Name, m_fld.Name);
			((Control)ctl).ID = "fld" + m_fld.Name;
			// Each row's control shows and edits the line of its row.
			((Control)ctl).DataBinding += new EventHandler(OnDataBinding);
			container.Controls.Add((Control)ctl);
		}

		/// <summary>Attaches the control to the line of the row it is bound with.</summary>
		void OnDataBinding(object sender, EventArgs e)
		{
			Control ctl = (Control)sender;
			DataRowGInst row = DataBinder.GetDataItem(ctl.NamingContainer) as DataRowGInst;
			if (row != null)
				ctl.GetType().GetProperty("AttachedLine").SetValue(ctl, row.GroupInstance.LineFromBookmark(row.Bookmark), null);
		}
	}
}
