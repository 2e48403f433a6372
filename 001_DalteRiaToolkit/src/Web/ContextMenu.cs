/*
 * The pop-up menu the ContextMenuItem entries describe: a hidden table, a row per visible item,
 * shown by a ContextMenuLink and hidden when the mouse leaves it. An item runs its script, or posts
 * back and raises ItemClick with its command name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DalteRia.Toolkit.Web
{
	/// <summary>The items of a ContextMenu.</summary>
	public class ContextMenuItemCollection : IEnumerable
	{
		readonly List<ContextMenuItem> m_items = new List<ContextMenuItem>();

		public int Count { get { return m_items.Count; } }
		public ContextMenuItem this[int i] { get { return m_items[i]; } }
		public void Add(ContextMenuItem item) { m_items.Add(item); }
		public void AddAt(int i, ContextMenuItem item) { m_items.Insert(i, item); }
		public void RemoveAt(int i) { m_items.RemoveAt(i); }
		public void Clear() { m_items.Clear(); }
		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
	}

	[ParseChildren(true), PersistChildren(false), Designer(typeof(Design.ContextMenuDesign))]
	public class ContextMenu : WebControl, INamingContainer, IPostBackEventHandler
	{
		readonly ContextMenuItemCollection m_items = new ContextMenuItemCollection();
		Color m_colorRollover;

		public ContextMenu() : base(HtmlTextWriterTag.Div)
		{
			RolloverColor = Color.LightSteelBlue;
		}

		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ContextMenuItemCollection Items { get { return m_items; } }

		public Color RolloverColor
		{
			get { return m_colorRollover; }
			set { m_colorRollover = value; }
		}

		/// <summary>Raised on the postback of an item without a script; the sender is the item.</summary>
		public event CommandEventHandler ItemClick;

		protected override void CreateChildControls()
		{
			Controls.Clear();
			Panel pnlMenu = new Panel();
			pnlMenu.Style["position"] = "absolute";
			pnlMenu.Style["display"] = "none";
			// The menu stands over the page: it hides what lies below it.
			pnlMenu.BackColor = BackColor.IsEmpty ? Color.White : BackColor;
			pnlMenu.BorderStyle = BorderStyle.Solid;
			pnlMenu.BorderWidth = Unit.Pixel(1);
			pnlMenu.BorderColor = Color.Gray;
			pnlMenu.Attributes["onmouseleave"] = "this.style.display='none';";
			Table tblMenu = new Table();
			tblMenu.CellPadding = 2;
			tblMenu.CellSpacing = 0;
			foreach (ContextMenuItem item in m_items)
			{
				if (!item.Visible)
					continue;
				TableRow trItem = new TableRow();
				TableCell tdItem = new TableCell();
				tdItem.Text = item.Text;
				tdItem.ToolTip = item.Tooltip;
				string strScript = (item.JavaScriptCommand != null && item.JavaScriptCommand != string.Empty) ? item.JavaScriptCommand
					: Page == null ? "" : Page.ClientScript.GetPostBackEventReference(this, item.Id ?? item.Text);
				trItem.Attributes["onclick"] = strScript;
				trItem.Attributes["onmouseover"] = "this.style.backgroundColor='" + ColorTranslator.ToHtml(RolloverColor) + "';";
				trItem.Attributes["onmouseout"] = "this.style.backgroundColor='';";
				trItem.Cells.Add(tdItem);
				tblMenu.Rows.Add(trItem);
			}
			pnlMenu.Controls.Add(tblMenu);
			Controls.Add(pnlMenu);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// Built anew at each rendering, so items added since (as the designer's preview items) show.
			CreateChildControls();
			base.Render(writer);
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			foreach (ContextMenuItem item in m_items)
				if ((item.Id ?? item.Text) == eventArgument && ItemClick != null)
					ItemClick(item, new CommandEventArgs(item.CommandName, eventArgument));
		}
	}

	/// <summary>An image that opens the named ContextMenu where it is clicked.</summary>
	public class ContextMenuLink : WebControl
	{
		string m_strImageUrl;
		string m_strContextMenuToOpen;

		public ContextMenuLink() : base(HtmlTextWriterTag.Img) { }

		public string ImageUrl
		{
			get { return m_strImageUrl; }
			set { m_strImageUrl = value; }
		}

		/// <summary>The ID of the ContextMenu to open.</summary>
		public string ContextMenuToOpen
		{
			get { return m_strContextMenuToOpen; }
			set { m_strContextMenuToOpen = value; }
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(ImageUrl ?? ""));
			Control ctlMenu = NamingContainer == null ? null : WebUtil.FindControlUsingID(Page != null ? Page.Controls : NamingContainer.Controls, ContextMenuToOpen);
			string strId = ctlMenu == null ? ContextMenuToOpen : ctlMenu.ClientID;
			writer.AddAttribute(HtmlTextWriterAttribute.Onclick,
				"var m=document.getElementById('" + strId + "').firstElementChild;m.style.left=event.clientX+'px';m.style.top=event.clientY+'px';m.style.display='block';return false;");
		}
	}
}
