/*
 * Renders a server-side toolbar as an HTML table whose cells are ToolBarItem objects held in a
 * nested collection, and turns a click on an item back into a server Click event. At render time
 * the control fills unset styles with defaults. It then flattens the control style and the
 * enabled, disabled, hover and separator item styles into inline style strings and class names,
 * writes them onto the outer table, and passes the item strings to each item's own Render.
 * OnPreRender registers the embedded client script once per page before Render runs. On postback,
 * the item Id written into each item's postback reference returns as the event argument; it is
 * looked up in Items, and the item's OnServerClick text becomes the Click command argument.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Reflection;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Drawing;
namespace DalteRia.Toolkit.Web
{
	/// <summary>
	///	WebToolBar is created to use as a replacement of the BAR toolbar.  This toolbar is wide
	///	enough to contain buttons in two rows and is expandable 
	///	</summary>
	[ToolboxData("<{0}:ToolBar runat=server></{0}:ToolBar>")	]

	[DefaultProperty("Items"), ParseChildren(true, "Items"), DefaultEvent("Click")]
	public class ToolBar : System.Web.UI.WebControls.WebControl, IPostBackEventHandler
	{
		#region class ToolBarItemStyle

		/// <summary>
		///	Style used for item in WebToolBar
		///	</summary>
		public class ToolBarItemStyle : TableItemStyle
		{
			/// <summary>
			/// Bit flag passed to the base Style's SetBit when CellPadding is assigned.
			/// </summary>
			private const int PROP_CELLPADDING = 0x00020000;

			public ToolBarItemStyle() : base()
			{
			}

			public ToolBarItemStyle(StateBag bag) : base(bag)
			{
			}

			#region cellpadding

			/// <summary>
			/// Kept in the style's ViewState; -1 means unset and is also what the getter returns
			/// when the key is absent, so only 0 and above reach the rendered output.
			/// </summary>
			[Bindable(true), DefaultValue(-1)]
			public virtual int CellPadding
			{
				get
				{
					int result = -1;

					if(ViewState["CellPadding"] != null)
						result = (int)ViewState["CellPadding"];

					return result;
				}

				set
				{
					// Anything below -1 throws, so -1 stays the single unset marker; for example
					// -5 is rejected, and -1 is stored and renders no padding.
					if(value < -1)
						throw new ArgumentOutOfRangeException("CellPadding value");

					ViewState["CellPadding"] = value;
					// Records the property in the base Style's set bits, which IsEmpty consults,
					// so a style that only has a padding is not treated as empty by CopyFrom and
					// MergeWith.
					SetBit(PROP_CELLPADDING);
				}
			}



			public override void AddAttributesToRender(HtmlTextWriter writer, WebControl owner)
			{
				// A padding of 2 is written as the value "2", formatted with the invariant culture
				// so the output does not depend on the server's locale; -1 writes nothing.
				int nCellPadding = CellPadding;
				if(nCellPadding >= 0)
				{
					// Do cellpadding
					writer.AddStyleAttribute("padding", nCellPadding.ToString(
						NumberFormatInfo.InvariantInfo));
				}

				base.AddAttributesToRender(writer, owner);
			}

			public override void CopyFrom(Style style)
			{
				// The base copy runs first for the standard properties; padding is copied only
				// from a non-empty ToolBarItemStyle, so copying from a plain Style leaves the
				// current padding unchanged.
				base.CopyFrom(style);
 
				if(style != null && style is ToolBarItemStyle && !((ToolBarItemStyle)style).IsEmpty)
				{
					ToolBarItemStyle toolbar = (ToolBarItemStyle)style;

					// Copy cellpadding
					CellPadding = toolbar.CellPadding;
				}
			}
			
			public override void MergeWith(Style style)
			{
				// An empty target takes the whole source through CopyFrom; otherwise the base
				// merge fills standard properties, and the source's padding, when above -1,
				// replaces this style's padding even if one was already set.
				if(style != null && style is ToolBarItemStyle && !((ToolBarItemStyle)style).IsEmpty)
				{
					if(IsEmpty)
						CopyFrom(style);
					else
					{
						base.MergeWith(style);

						ToolBarItemStyle toolbar = (ToolBarItemStyle)style;

						// Merge cellpadding
						if(toolbar.CellPadding > -1)
							CellPadding = toolbar.CellPadding;
					}
				}
				else
					base.MergeWith(style);
			}

			public override void Reset()
			{
				// Dropping the key returns CellPadding to -1 before the base reset clears the
				// standard properties.
				ViewState.Remove("CellPadding");
				base.Reset();
			}
			#endregion
		}
		
		#endregion

		#region class ToolBarItemCollection

		/// <summary>
		/// Collection of Items for ToolBar
		/// </summary>
		public class ToolBarItemCollection : CollectionBase
		{
			#region Indexers

			/// <summary>
			/// The key is either an int position or a case-insensitive item Id; an Id that is not
			/// found resolves to -1, and the List access then throws ArgumentOutOfRangeException
			/// instead of returning null.
			/// </summary>
			public ToolBarItem this[object key]
			{
				get { return (ToolBarItem)List[IndexOf(key)]; }
				set { List[IndexOf(key)] = value; }
			}

			#endregion

			#region Interfaces
			/// <summary>
			/// Adds an object to the end of the ToolBarItemCollection.
			/// </summary>
			/// <param name="item"></param>
			public void Add(ToolBarItem  item)
			{
				List.Add(item);
			}
			/// <summary>
			/// Inserts an element into the ToolBarItemCollection at the specified index
			/// </summary>
			/// <param name="index"></param>
			/// <param name="item"></param>
			public void Insert(int index, ToolBarItem   item)
			{
				List.Insert(index, item);
			}
			/// <summary>
			/// Removes an item from the ToolBarItemCollection based on its reference
			/// </summary>
			/// <param name="item"></param>
			public void Remove(ToolBarItem   item)
			{
				List.Remove(item);
			}
			/// <summary>
			/// Determines whether a specfic value item is in the ToolBarItemCollection.
			/// </summary>
			/// <param name="item"></param>
			/// <returns>true if item is found in the ToolBarItemCollection; otherwise, false</returns>
			public bool Contains(ToolBarItem   item)
			{
				// If value is not in List, Contains will return false.
				return List.Contains(item);
			}
			/// <summary>
			/// Determines the index of a specific item in the ToolBarItemCollection
			/// </summary>
			/// <param name="obj"></param>
			/// <returns>The index of value if found in the list; otherwise, -1</returns>
			public int IndexOf(object obj)
			{
				int result = -1;

				// Integers are used as positions without a range check, so bad positions fail at
				// the List access in the indexer.
				if(obj is int)
					result = (int)obj;
				else if(obj is string)
				{
					for(int i = 0; i < List.Count; i++)
					{
						// Returns the first item whose Id matches, ignoring case; for example the
						// key "SAVE" finds an item with Id "Save".
						if(String.Compare(((ToolBarItem)List[i]).Id, obj.ToString(), true) == 0)
						{
							result = i;
							break;
						}
					}
				}
				else
					throw new ArgumentException("Only a string or an integer is permitted for the indexer.");

				return result;
			}
			/// <summary>
			/// Copies the entire ToolBarItemCollection to a one-dimensional System.Array,
			///	starting at the specified index of the target array
			/// </summary>
			/// <param name="array"></param>
			/// <param name="index"></param>
			public void CopyTo(ToolBarItem[] array, int index)
			{
				List.CopyTo(array, index);
			}

			public bool Contains(string strKey)
			{
				string strCheckText;
				bool blnFound = false;
				IEnumerator kItems = GetEnumerator();
				// Scans every item without stopping early and reports true if any Id matches,
				// ignoring case.
				while(kItems.MoveNext())
				{
					strCheckText = ((ToolBarItem)kItems.Current).Id;
					if(String.Compare(strKey, strCheckText, true)==0)
					{
						blnFound = true;
					}
				}
				return blnFound;
			}

			public void Remove(string strKey)
			{
				string strCheckText;
				IEnumerator kItems = GetEnumerator();
				while(kItems.MoveNext())
				{
					strCheckText = ((ToolBarItem)kItems.Current).Id;
					if(String.Compare(strKey, strCheckText, true)==0)
					{
						Remove((ToolBarItem)kItems.Current);
						// Leaving the loop right after the removal matters: calling MoveNext on
						// the enumerator after the list has changed would throw
						// InvalidOperationException. As a result, only the first matching item is
						// removed.
						break;
					}
				}
			}
			#endregion
		}

		#endregion

		//events
		[
			Browsable(true),
				Category("Action"),
				Description("Event raised when a user clicks on an item in the toolbar that has a non-empty onserverclick attribute")
		]
		public event CommandEventHandler Click;

		//properties

		private ToolBarItemStyle m_styleEnabledItem;
		private ToolBarItemStyle m_stylelDisabledItem;
		private ToolBarItemStyle m_styleHoverItem;
		private ToolBarItemStyle m_styleSeparator;

		private ToolBarItemCollection m_items;

		public ToolBar()
		{
			// Created once here, so Items never returns null; Dispose clears it after the base
			// dispose.
			m_items = new ToolBarItemCollection();
		}


		public override void Dispose()
		{
			base.Dispose();
			m_items.Clear();
		}

		[Category("Data"), DefaultValue(null), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerDefaultProperty), Description("List of ToolBar Items")]
		public virtual ToolBarItemCollection Items
		{
			get
			{
				return m_items;
			}
		}

		[Category("Styles"), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.Attribute), Description("Style for items when they are enabled")]
		public virtual ToolBarItemStyle EnabledItemStyle
		{
			get
			{
				// Each item style is created on first access, so EnsureDefaultStyles and the
				// render path can read it without a null check.
				if (m_styleEnabledItem == null)
				{
					m_styleEnabledItem = new ToolBarItemStyle();
				}
				return m_styleEnabledItem;
			}
		}

		[Category("Styles"), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.Attribute), Description("Style for items when they are disables")]
		public virtual ToolBarItemStyle DisabledItemStyle
		{
			get
			{
				if (m_stylelDisabledItem == null)
				{
					m_stylelDisabledItem = new ToolBarItemStyle();
				}
				return m_stylelDisabledItem;
			}
		}

		[Category("Styles"), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.Attribute), Description("Style for items when the mouse pointer is on top of it")]
		public virtual ToolBarItemStyle HoverItemStyle
		{
			get
			{
				if (m_styleHoverItem == null)
				{
					m_styleHoverItem = new ToolBarItemStyle();
				}
				return m_styleHoverItem;
			}
		}

		[Category("Styles"), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.Attribute), Description("Separator Style")]
		public virtual ToolBarItemStyle SeparatorStyle
		{
			get
			{
				if (m_styleSeparator == null)
				{
					m_styleSeparator = new ToolBarItemStyle();
				}
				return m_styleSeparator;
			}
		}

		[Category("Appearance")]
		[Description("The background image of the ToolBar")]
		[Editor(typeof(UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string BackImageUrl
		{
			get
			{
				// The cast holds because CreateControlStyle supplies a TableStyle for this
				// control.
				return ((TableStyle)ControlStyle).BackImageUrl;
			}
			set
			{
				((TableStyle)ControlStyle).BackImageUrl = value;
			}
		}

		public ToolBarItem this[string strItemId]
		{
			get
			{
				ToolBarItem kFoundItem = null;
				foreach (ToolBarItem kItem in m_items)
				{
					// Unlike the Items indexer, this returns null for an unknown Id. Both sides
					// are upper-cased, so a null strItemId throws as soon as there is an item to
					// compare.
					if (kItem.Id.ToUpper() == strItemId.ToUpper())
					{
						kFoundItem = kItem;
						break;
					}
				}
				return kFoundItem;
			}
		}

		protected virtual void OnClick(CommandEventArgs e)
		{
			if (Click != null)
			{
				Click(this, e);
			}
		}

		public virtual void RaisePostBackEvent(string strEventArgument)
		{
			ToolBarItem kItem;
			// The argument is the item Id given to the postback reference in Render, so an Id no
			// longer in Items makes this lookup throw.
			kItem = Items[strEventArgument];
			if (kItem.CausesValidation)
			{
				// Validation runs before the event, so handlers can rely on the page's validation
				// result. Items with CausesValidation false skip it.
				Page.Validate();
			}
			// The command name is always empty, so handlers tell items apart by CommandArgument,
			// which carries the item's OnServerClick text.
			OnClick(new CommandEventArgs(string.Empty, kItem.OnServerClick));
		}

		//Called to create internal style
		protected override Style CreateControlStyle()
		{
			Style kControlStyle;
			// Makes the control's style a TableStyle, which BackImageUrl and EnsureDefaultStyles
			// cast to.
			if (ControlStyleCreated)
			{
				kControlStyle = ControlStyle;
			}
			else
			{
				kControlStyle = new TableStyle();
			}
			return kControlStyle;
		}

		private void EnsureDefaultStyles()
		{

			TableStyle kControlStyle = ControlStyle as TableStyle;
			ToolBarItemStyle kEnabledItemStyle = EnabledItemStyle;
			ToolBarItemStyle kDisabledItemStyle = DisabledItemStyle;
			ToolBarItemStyle kHoverItemStyle = HoverItemStyle;
			ToolBarItemStyle kSeparatorStyle = SeparatorStyle;
			// Toolbar defaults apply only when none of border, background colour, background
			// image, width or CSS class is set; setting any one of them suppresses all of these
			// defaults.
			if (kControlStyle.BorderStyle == BorderStyle.NotSet
				&& kControlStyle.BorderWidth.IsEmpty
				&& kControlStyle.BorderColor.IsEmpty
				&& kControlStyle.BackColor.IsEmpty
				&& kControlStyle.BackImageUrl == string.Empty
				&& kControlStyle.Width.IsEmpty
				&& kControlStyle.CssClass == string.Empty
				)
			{

				kControlStyle.BorderStyle = BorderStyle.Outset;
				kControlStyle.BorderWidth = Unit.Pixel(2);
				kControlStyle.BorderColor = Color.FromArgb(Convert.ToInt32("C3DAF9", 16));
				kControlStyle.BackColor = Color.FromArgb(Convert.ToInt32("C3DAF9", 16));
				kControlStyle.Width = Unit.Percentage(100);
			}
			// Defaults for each item style are all-or-nothing, decided by IsEmptyStyle.
			if (IsEmptyStyle(kEnabledItemStyle))
			{
				kEnabledItemStyle.Font.Names = new String[] { "Tahoma", "Verdana" };
				kEnabledItemStyle.Font.Size = FontUnit.Point(8);
				kEnabledItemStyle.BorderWidth = Unit.Pixel(0);
				kEnabledItemStyle.ForeColor = Color.Black;
				kEnabledItemStyle.VerticalAlign = VerticalAlign.Top;
				kEnabledItemStyle.CellPadding = 2;
			}
			if (IsEmptyStyle(kDisabledItemStyle))
			{
				kDisabledItemStyle.Font.Names = new String[] { "Tahoma", "Verdana" };
				kDisabledItemStyle.Font.Size = FontUnit.Point(8);
				kDisabledItemStyle.BorderWidth = Unit.Pixel(0);
				kDisabledItemStyle.ForeColor = Color.Gray;
				kDisabledItemStyle.VerticalAlign = VerticalAlign.Top;
				kDisabledItemStyle.CellPadding = 2;
			}
			if (IsEmptyStyle(kHoverItemStyle))
			{
				kHoverItemStyle.Font.Names = new String[] { "Tahoma", "Verdana" };
				kHoverItemStyle.Font.Size = FontUnit.Point(8);
				kHoverItemStyle.BorderStyle = BorderStyle.Solid;
				kHoverItemStyle.BorderWidth = Unit.Pixel(1);
				kHoverItemStyle.BorderColor = ColorTranslator.FromHtml("#336699");
				kHoverItemStyle.BackColor = ColorTranslator.FromHtml("#C3DAF9");
				kHoverItemStyle.VerticalAlign = VerticalAlign.Top;
				kHoverItemStyle.CellPadding = 1;
			}
			if (IsEmptyStyle(kSeparatorStyle))
			{
				kSeparatorStyle.Height = Unit.Pixel(1);
				kSeparatorStyle.Width = Unit.Pixel(100);
			}
		}

		private bool IsEmptyStyle(ToolBarItemStyle style)
		{
			bool result = false;

			// Only font names and size, border, background colour and CSS class are checked. A
			// style that sets only ForeColor, CellPadding, VerticalAlign, Height or Width is still
			// reported empty, and the defaults then overwrite those values.
			if (style.Font.Names.Length == 0 && style.Font.Size.IsEmpty && style.BorderStyle == BorderStyle.NotSet && style.BorderWidth.IsEmpty && style.BorderColor.IsEmpty && style.BackColor.IsEmpty && style.CssClass == string.Empty)
			{
				result = true;
			}

			return result;
		}

		private bool GetStylesAndClasses(out string strToolBarStyle, out string strEnabledStyle,
			out string strDisabledStyle, out string strHoverStyle, out string strSeperatorStyle,
			out string strToolBarClass, out string strEnabledClass, out string strDisabledClass,
			out string strHoverClass, out string strSeperatorClass)
		{

			bool exitValue = false;
			// Runs after EnsureDefaultStyles in Render, so these inline strings already include
			// any defaults that were filled in.
			strToolBarStyle = WebUtil.RenderStyleInString(this, ControlStyle);
			strEnabledStyle = WebUtil.RenderStyleInString(this, EnabledItemStyle);
			strDisabledStyle = WebUtil.RenderStyleInString(this, DisabledItemStyle);
			strHoverStyle = WebUtil.RenderStyleInString(this, HoverItemStyle);
			strSeperatorStyle = WebUtil.RenderStyleInString(this, SeparatorStyle);
			// Class names pass through only when the toolbar itself has a CSS class. With
			// ControlStyle.CssClass empty, an item class such as "btn" on EnabledItemStyle is
			// replaced by an empty string.
			if (ControlStyle.CssClass != "")
			{
				strToolBarClass = ControlStyle.CssClass;
				strEnabledClass = EnabledItemStyle.CssClass;
				strDisabledClass = DisabledItemStyle.CssClass;
				strHoverClass = HoverItemStyle.CssClass;
				strSeperatorClass = SeparatorStyle.CssClass;
			}
			else
			{
				strToolBarClass = "";
				strEnabledClass = "";
				strDisabledClass = "";
				strHoverClass = "";
				strSeperatorClass = "";
			}
			return exitValue;
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Define Post Back Scripts
			base.OnPreRender(e);
			// Keyed registration means several toolbars on one page share a single copy of the
			// script.
			if (!WebUtil.IsClientScriptBlockRegistered(Page, "ToolBarScripts"))
			{
				// The script must be embedded under the manifest name "WebToolBarScript.js";
				// otherwise the stream is null and the StreamReader constructor throws
				// ArgumentNullException.
				using (StreamReader kRead = new StreamReader(typeof(ToolBar).Assembly.GetManifestResourceStream("WebToolBarScript.js")))
				{
					string strClientScript = "<script langauge='javascript'>\r\n<!--\r\n" + kRead.ReadToEnd() + "\r\n-->\r\n</script>\r\n";
					WebUtil.RegisterClientScriptBlock(Page, "ToolBarScripts", strClientScript);
				}
			}
		}

		//Called to output HTML to browser
		protected override void Render(HtmlTextWriter output)
		{
			//define styles and classes for all ToolBar items
			EnsureDefaultStyles();
			//define styles and classes for all ToolBar Items
			string strToolBarStyle, strEnabledStyle, strDisabledStyle, strHoverStyle, strSeparatorStyle;
			string strToolBarClass, strEnabledClass, strDisabledClass, strHoverClass, strSeparatorClass;
			GetStylesAndClasses(out strToolBarStyle, out strEnabledStyle, out strDisabledStyle, out strHoverStyle, out strSeparatorStyle,
				out strToolBarClass, out strEnabledClass, out strDisabledClass, out strHoverClass, out strSeparatorClass);

			// For a UniqueID of "Form1:Bar" this gives "Form1$Bar", so the outer table gets the id
			// "table_Form1$Bar" and each item cell id starts with "Form1$Bar_Item".
			string strUniqueId = this.UniqueID.Replace(":", "$"); //Intercap for this value is shared exactly by the script in embedded resource "WebToolBarScript.js"
			//Render Container Table
			output.Write("<table cellspacing=\"0\" id=\"table_");
			output.Write(strUniqueId);
			output.Write("\" style=\"");
			output.Write(strToolBarStyle);
			output.Write("\" class=\"");
			output.Write(strToolBarClass);
			// The item styles and classes are carried as custom attributes on the outer table; the
			// hover style and class are written only here and are never passed to the item cells.
			output.Write("\" EnabledStyle=\"");
			output.Write(strEnabledStyle);
			output.Write("\" EnabledClass=\"");
			output.Write(strEnabledClass);
			output.Write("\" DisabledStyle=\"");
			output.Write(strDisabledStyle);
			output.Write("\" DisabledClass=\"");
			output.Write(strDisabledClass);
			output.Write("\" HoverStyle=\"");
			output.Write(strHoverStyle);
			output.Write("\" HoverClass=\"");
			output.Write(strHoverClass);
			output.WriteLine("\">");
			output.WriteLine("<tr>");
			// Fixed padding around the inner table, regardless of any configured style.
			output.WriteLine("\t<td style=\"padding:2;\">");
			output.WriteLine("\t\t<table cellspacing=\"0\">");
			output.WriteLine("\t\t<tr>");

			//Render each item
			foreach (ToolBarItem kItem in m_items)
			{
				// Each item receives both the validating and the plain postback script, each built
				// with its Id as the event argument. When the item has an OnServerClick, it picks
				// one of them according to CausesValidation. All items render as cells of the
				// single inner row.
				kItem.Render(output, strUniqueId, WebUtil.GetClientValidatedPostback(Page, this, kItem.Id), WebUtil.GetPostBackEventReference(Page, this, kItem.Id), strEnabledStyle, strDisabledStyle, strSeparatorStyle, strEnabledClass, strDisabledClass, strSeparatorClass);
			}
			output.WriteLine("\t\t</tr>");
			output.WriteLine("\t\t</table>");
			output.WriteLine("\t</td>");
			output.WriteLine("</tr>");
			output.WriteLine("</table>");

		}

	}
}
