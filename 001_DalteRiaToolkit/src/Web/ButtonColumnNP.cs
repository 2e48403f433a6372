/*
 * Grid column and link button that run a custom client script when one is set and post back to the
 * server otherwise. InitializeCell adds a ButtonNP or the private DataGridLinkButtonNP to header,
 * footer and data cells as the ButtonPosition flags select, giving each the text and script for
 * its position. When DataTextField is set, OnDataBindColumn replaces the button text with a
 * formatted value from the row's data item. LinkButtonNP renders an anchor whose onclick carries
 * the script, or else whose href posts back, guarded by client validation when the page has
 * validators. On postback it validates, raises Click and then Command, and bubbles the command up
 * to its containers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using DalteRia.Toolkit.Web;

namespace DalteRia.Toolkit.Web
{
	/// <summary>
	/// ButtonType, CommandName, DataTextField, DataTextFormatString and Text live in ViewState and
	/// call OnColumnChanged. The three script commands and ButtonPosition are plain fields and are
	/// not kept in ViewState across postbacks.
	/// </summary>
	public class ButtonColumnNP : DataGridColumn
	{
		ButtonPositionE m_eButtonPos;
		string	m_strCmdHeader;
		string	m_strCmdItem;
		string	m_strCmdFooter;
		/// <summary>
		/// Found on the first bound row and reused for every later row, so all data items must
		/// expose the same property; Initialize clears it.
		/// </summary>
		PropertyDescriptor m_propDescField;

		public ButtonColumnNP() : base()
		{
			m_eButtonPos = ButtonPositionE.Item;
		}

		/// <summary>
		/// Null and DBNull give an empty string. Otherwise the value is formatted: "{0:N2}" with
		/// 3.14159 gives "3.14" under a culture that uses a dot.
		/// </summary>
		protected virtual string FormatDataTextValue(object dataTextValue)
		{
			string strVal = String.Empty;
			if(dataTextValue != null && dataTextValue != DBNull.Value)
			{
				string strFormat = DataTextFormatString;
				if(strFormat.Length == 0) 
				{
					strVal = dataTextValue.ToString();
				} 
				else 
				{
					strVal = String.Format(strFormat, dataTextValue);
				}
			}
			return strVal;
		}


		public override void Initialize()
		{
			base.Initialize();
			// Clearing the cache makes the next bind look the property up again, even if the data
			// source type has changed.
			m_propDescField = null;
		}

		/// <summary>
		/// Takes only a single position; an unknown value throws. LinkButton columns get
		/// DataGridLinkButtonNP, and any other button type gets ButtonNP.
		/// </summary>
		protected virtual WebControl CreateButton(ButtonPositionE ePos)
		{
			WebControl ctlButton;
			string strText;
			string strJSCmd;
			switch(ePos)
			{
				case ButtonPositionE.Header:
					strText = HeaderText;
					strJSCmd = HeaderJavaScriptCommand;
					break;
				case ButtonPositionE.Item:
					strText = Text;
					strJSCmd = JavaScriptCommand;
					break;
				case ButtonPositionE.Footer:
					strText = FooterText;
					strJSCmd = FooterJavaScriptCommand;
					break;
				default:
					throw new ApplicationException("Unknown position");
			}

			if(ButtonType == ButtonColumnType.LinkButton)
			{
				DataGridLinkButtonNP dglbButton = new DataGridLinkButtonNP();
				dglbButton.Text = strText;
				dglbButton.JavaScriptCommand = strJSCmd;
				dglbButton.CommandName = CommandName;

				ctlButton = dglbButton;

			}
			else
			{
				ButtonNP ppButton = new ButtonNP();
				ppButton.Text = strText;
				ppButton.JavaScriptCommand = strJSCmd;
				ppButton.CommandName = CommandName;
				ctlButton = ppButton;
			}
			return ctlButton;
		}

		// override
		public override void InitializeCell(TableCell cell, int iColIndex, ListItemType eItemType) 
		{
			WebControl ctlButton = null;
			base.InitializeCell(cell, iColIndex, eItemType);
			switch(eItemType)
			{
				case ListItemType.Header:
					// ButtonPosition is a flag set; Item|Footer puts a button in every data row
					// and in the footer but none in the header.
					if((ButtonPosition & ButtonPositionE.Header) == ButtonPositionE.Header)
					{
						ctlButton = CreateButton(ButtonPositionE.Header);
						cell.Controls.Add(ctlButton);
					}
					break;
				case ListItemType.Footer:
					if((ButtonPosition & ButtonPositionE.Footer) == ButtonPositionE.Footer)
					{
						ctlButton = CreateButton(ButtonPositionE.Footer);
						cell.Controls.Add(ctlButton);
					}
					break;
				// Edit, pager and separator items get no button.
				case ListItemType.Item:
				case ListItemType.AlternatingItem:
				case ListItemType.SelectedItem:
					if((ButtonPosition & ButtonPositionE.Item) == ButtonPositionE.Item)
					{
						ctlButton = CreateButton(ButtonPositionE.Item);
						cell.Controls.Add(ctlButton);
					}
					break;
			}

			if(ctlButton != null) 
			{
				// The handler is attached only to a data row's button when a data field is named;
				// otherwise the button keeps the static Text (header and footer have no data item).
				if(DataTextField.Length != 0 && eItemType != ListItemType.Header && eItemType != ListItemType.Footer) 
				{
					ctlButton.DataBinding += new EventHandler(OnDataBindColumn);
				}
			}
		}

		/// <summary>
		/// The sender is the button. Its NamingContainer is the DataGridItem whose DataItem is the
		/// row being bound. The property lookup ignores case, and a missing field throws
		/// HttpException except in design mode, where sample text is shown instead.
		/// </summary>
		private void OnDataBindColumn(object sender, EventArgs e)
		{
			string strDFName;
			Control ctlButton = (Control)sender;
			DataGridItem dgi = (DataGridItem)ctlButton.NamingContainer;
			object objItem = dgi.DataItem;

			if(m_propDescField == null)
			{
				strDFName = DataTextField;
				m_propDescField = TypeDescriptor.GetProperties(objItem).Find(strDFName, true);
				if(m_propDescField == null && !DesignMode)
				{
					throw new HttpException(String.Format("Field not found {0}", strDFName));
				}
			}

			object objFieldVal;
			string strTxt;
            
			if(m_propDescField != null)
			{
				objFieldVal = m_propDescField.GetValue(objItem);
				strTxt = FormatDataTextValue(objFieldVal);
			}
			else  // design time
			{
				strTxt = "Sample Databound Text";
			}

			// DataGridLinkButtonNP derives from LinkButtonNP, so link columns take this branch,
			// and every other column holds a ButtonNP.
			if(ctlButton is LinkButtonNP)
			{
				((LinkButtonNP)ctlButton).Text = strTxt;
			}
			else
			{
				((ButtonNP)ctlButton).Text = strTxt;
			}
		}

		// public properties
		[Category("Appearance"), 
		Description("The type of button contained within the column."), 
		DefaultValue(ButtonColumnType.LinkButton)]
		public virtual ButtonColumnType ButtonType 
		{
			get 
			{
				object o = ViewState["ButtonType"];
				// An unset type reads as LinkButton, matching the DefaultValue attribute.
				return(o == null ? ButtonColumnType.LinkButton : (ButtonColumnType)o);
			}
			set 
			{
				// Only LinkButton and PushButton are accepted.
				if (value < ButtonColumnType.LinkButton || value > ButtonColumnType.PushButton) 
				{
					throw new ArgumentOutOfRangeException("value");
				}
				ViewState["ButtonType"] = value;
				OnColumnChanged();
			}
		}

		[Category("Behavior"), 
		DefaultValue(""), 
		Description("The command associated with the button.")]
		public virtual string CommandName 
		{
			get 
			{
				string s = ViewState["CommandName"] as string;
				return(s == null) ? String.Empty : s;
			}
			set 
			{
				ViewState["CommandName"] = value;
				OnColumnChanged();
			}
		}

		[Category("Data"),
		DefaultValue(""),
		Description("The field bound to the text property of the button.")]
		public virtual string DataTextField 
		{
			get 
			{
				string s = ViewState["DataTextField"] as string;
				return(s == null) ? String.Empty : s;
			}
			set 
			{
				ViewState["DataTextField"] = value;
				OnColumnChanged();
			}
		}

		[Category("Data"),
		DefaultValue(""),
		Description("The formatting applied to the value bound to the Text property.")]
		public virtual string DataTextFormatString 
		{
			get 
			{
				string s = ViewState["DataTextFormatString"] as string;
				return(s == null) ? String.Empty : s;
			}
			set 
			{
				ViewState["DataTextFormatString"] = value;
				OnColumnChanged();
			}
		}


		[PersistenceMode(PersistenceMode.InnerDefaultProperty),
		Bindable(true),
		Category("Appearance"),
		DefaultValue(""),
		Description("The text to be show for the button.")]
		public virtual string Text 
		{
			get 
			{
				object o = ViewState["Text"];
				return(o != null ? (string)o : String.Empty);
			}
			set 
			{
				ViewState["Text"] = value;
				OnColumnChanged();
			}
		}
		
		[Category("Behavior"),
		DefaultValue(""),
		Description("The javascript command to attach to the header."),
		PersistenceMode(PersistenceMode.InnerProperty),
		Bindable(true)]
		public virtual string HeaderJavaScriptCommand
		{
			get { return (m_strCmdHeader); }
			// The getter returns null until the property is first set; the created button's own
			// setter turns null into an empty string.
			set { m_strCmdHeader = ((value == null) ? string.Empty : value); }
		}

		[Category("Behavior"),
		DefaultValue(""),
		PersistenceMode(PersistenceMode.InnerProperty),
		Description("The javascript command to attach to the footer."),
		Bindable(true)]
		public virtual string FooterJavaScriptCommand
		{
			get { return (m_strCmdFooter); }
			set { m_strCmdFooter = ((value == null) ? string.Empty : value); }
		}

		[Category("Behavior"),
		DefaultValue(""),
		PersistenceMode(PersistenceMode.InnerProperty),
		Description("The javascript command to attach to the line items"),
		Bindable(true)]
		public virtual string JavaScriptCommand
		{
			get { return (m_strCmdItem); }
			set { m_strCmdItem = ((value == null) ? string.Empty : value); }
		}

		[Category("Appearance"),
		DefaultValue(ButtonPositionE.Item),
		Description("Position of the button in the grid.")]
		public virtual ButtonPositionE ButtonPosition
		{
			get { return (m_eButtonPos); }
			set {
				// The range check runs from Item to the OR of all three flags, so the flag tests
				// in InitializeCell only meet combinations of the three positions.
				if ((value < ButtonPositionE.Item) || (value > (ButtonPositionE.Item | ButtonPositionE.Footer | ButtonPositionE.Header)))
				{
					throw new ArgumentOutOfRangeException("value");
				}
				m_eButtonPos = value;
				OnColumnChanged();
			}
		}

		
		/// <summary>
		/// Link used inside grid cells; it takes a text colour from its containers when it has none
		/// of its own.
		/// </summary>
		private class DataGridLinkButtonNP : LinkButtonNP
		{
			public DataGridLinkButtonNP() : base() { }

			/// <summary>
			/// With no ForeColor of its own, it checks up to three ancestors in turn and copies the
			/// first non-empty ForeColor it finds. Each ancestor is cast to WebControl; in a
			/// DataGrid these are the cell, the row and the table. The aim is to follow the grid's
			/// style colour rather than the default link colour.
			/// </summary>
			private void SetForeColor()
			{
				if(this.ForeColor == Color.Empty)
				{
					Control ctlParent = this;
					for(int iIdx = 0; iIdx < 3; ++iIdx)
					{
						ctlParent = ctlParent.Parent;
						Color clrParent = ((WebControl)ctlParent).ForeColor;
						if(clrParent != Color.Empty)
						{
							this.ForeColor = clrParent;
							break;
						}
					}
				}
			}
			protected override void Render(HtmlTextWriter writer)
			{
				// The colour is resolved at render time, when the parent styles have their final
				// values.
				SetForeColor();
				base.Render(writer);
			}
		}
	}

	[
		ParseChildren(false),
		Designer(typeof(System.Web.UI.Design.WebControls.LinkButtonDesigner)),
		ControlBuilderAttribute(typeof(LinkButtonControlBuilder)),
		DataBindingHandler(typeof(TextDataBindingHandler)),
		DefaultEvent("Click"),
		DefaultProperty("Text"),
		ToolboxData("<{0}:LinkButtonNP runat=server>LinkButtonNP</{0}:LinkButtonNP>")
	]
	public class LinkButtonNP : WebControl, IPostBackEventHandler
	{
		/// <summary>
		/// Static keys for the Events handler list, shared by every instance.
		/// </summary>
		private static object EventClick;
		private static object EventCommand;

		string m_strCmd;

		static LinkButtonNP()
		{
			EventClick = new object();
			EventCommand = new object();
		}

		public LinkButtonNP() : base(HtmlTextWriterTag.A)
		{
			// Makes the script command an empty string, never null, so the rendering test compares
			// against an empty string.
			JavaScriptCommand = "";
		}


		protected override void AddAttributesToRender(HtmlTextWriter writer) 
		{
			if (Page != null)
			{
				// VerifyRenderingInServerForm throws unless the link sits inside a runat=server
				// form.
				Page.VerifyRenderingInServerForm(this);
			}
			base.AddAttributesToRender(writer);
			// A disabled link, or one with no Page, gets neither onclick nor href, so it does
			// nothing when clicked.
			if ((Enabled && (Page != null)))
			{
				// A script command takes the place of the postback; the link only posts back if
				// the script does so itself.
				if(JavaScriptCommand != string.Empty)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Onclick, JavaScriptCommand);
					writer.AddAttribute("language", "javascript");
				}
				else
				{
					// modified to support cross browsers
					if(CausesValidation && (Page.Validators.Count > 0))
					{
						string textEventRef = WebUtil.GetPostBackEventReference(Page, this, string.Empty);
						// The postback runs only if Page_ClientValidate is absent or returns true.
						textEventRef = ("{if (typeof(Page_ClientValidate) != 'function' ||  Page_ClientValidate()) " + textEventRef + "} ");

						writer.AddAttribute(HtmlTextWriterAttribute.Href, ("javascript:" + textEventRef));
					}
					else
					{
						// Plain postback href, used when validation is off or the page has no
						// validators.
						writer.AddAttribute(HtmlTextWriterAttribute.Href, WebUtil.GetPostBackClientHyperlink(Page, this, ""));
					}
				}
			}
		}

		[Category("Behavior"),
		DefaultValue(""),
		Description("The javascript command to attach."),
		Bindable(true)]
		public virtual string JavaScriptCommand
		{
			get { return (m_strCmd); }
			set { m_strCmd = ((value == null) ? string.Empty : value); }
		}


		[Category("Behavior"), DefaultValue(true), Description("Whether the button causes validation to fire."), Bindable(false)]
		public bool CausesValidation 
		{
			get 
			{
				object o = ViewState["CausesValidation"];
				// Validation is on unless it is turned off.
				return(o == null ? true : (bool)o);
			}
			set 
			{
				ViewState["CausesValidation"] = value;
			}
		}

		[Category("Behavior"), DefaultValue(""), Description("The command argument associated with the button."), Bindable(true)]
		public string CommandArgument 
		{
			get 
			{
				string s = (string)ViewState["CommandArgument"];
				return(s == null) ? String.Empty : s;
			}
			set 
			{
				ViewState["CommandArgument"] = value;
			}
		}

		[Category("Behavior"), DefaultValue(""), Description("The command associated with the button")]
		public string CommandName 
		{
			get 
			{
				string s = (string)ViewState["CommandName"];
				return(s == null) ? String.Empty : s;
			}
			set 
			{
				ViewState["CommandName"] = value;
			}
		}


		[PersistenceMode(PersistenceMode.InnerDefaultProperty), Category("Appearance"), DefaultValue(""), Description("The text to be show for the link."),
		Bindable(true)]
		public virtual string Text 
		{
			get 
			{
				object o = ViewState["Text"];
				return((o != null) ? ((string)o) : string.Empty);
			}
			set 
			{
				// Setting Text drops any child controls, because RenderContents writes Text only
				// when there are no children.
				if (HasControls()) 
				{
					Controls.Clear();
				}
				ViewState["Text"] = value;
			}
		}

		

		/// <summary>
		/// While parsing, a literal is taken as Text. When a non-literal child arrives, any Text
		/// already held is first moved into a LiteralControl ahead of it, keeping the order, and
		/// rendering then uses the children.
		/// </summary>
		protected override void AddParsedSubObject(Object obj) 
		{
			if (HasControls()) 
			{
				base.AddParsedSubObject(obj);
			}
			else if (obj is LiteralControl)
			{
				Text = ((LiteralControl)obj).Text;
			}
			else 
			{
				string text = Text;
				if (text.Length != 0) 
				{
					Text = String.Empty;
					base.AddParsedSubObject(new LiteralControl(text));
				}
				base.AddParsedSubObject(obj);
			}
		}


			
		protected override void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				base.LoadViewState(savedState);
				string txt = (string)ViewState["Text"];
				if (txt != null) {
					// Assigning Text again after the load clears any parsed children, so the saved
					// text is what renders.
					Text = txt;
				}    
			}
		}


		protected virtual void OnClick(EventArgs e)
		{
			EventHandler handler1 = (EventHandler)Events[LinkButtonNP.EventClick];
			if (handler1 != null)
			{
				handler1(this, e);
			}
		}
			

		/// <summary>
		/// Command handlers are stored as EventHandler and receive the CommandEventArgs.
		/// RaiseBubbleEvent then passes the command to the containers, such as a grid item.
		/// </summary>
		protected virtual void OnCommand(CommandEventArgs e)
		{
			EventHandler handler1 = (EventHandler)Events[LinkButtonNP.EventCommand];
			if (handler1 != null)
			{
				handler1(this, e);
			}
			RaiseBubbleEvent(this, e);
		}


		protected override void OnPreRender(EventArgs e) {
			base.OnPreRender(e);

			if ((Page != null) && Enabled)
			{
				// The returned reference is thrown away; the call is made here only for its effect
				// on the page before rendering.
				WebUtil.GetPostBackEventReference(Page, this, "");
			}
		}


		protected override void RenderContents(HtmlTextWriter writer)
		{
			// support default or children
			if (HasControls()) 
			{
				base.RenderContents(writer);
			}
			else 
			{
				writer.Write(Text);
			}
		}

		// IPostBackEventHandler.RaisePostBackEvent
		void IPostBackEventHandler.RaisePostBackEvent(string strEventArgument) 
		{
			// Server validation runs before any handler, so handlers can check Page.IsValid.
			if (CausesValidation)
			{
				Page.Validate();
			}
			// Click always fires before Command.
			OnClick(new EventArgs());
			OnCommand(new CommandEventArgs(CommandName, CommandArgument));
		}

		// Events

		[Category("Action"), Description("Fires when the button is clicked.")]
		public event EventHandler Click 
		{
			add 
			{
				// Handlers go into the shared Events list under the static key, not into a field
				// on each instance.
				Events.AddHandler(EventClick, value);
			}
			remove 
			{
				Events.RemoveHandler(EventClick, value);
			}
		}

		[Category("Action"), Description("Fires when the button is clicked and an associated command is defined.")]
		public event EventHandler Command 
		{
			add 
			{
				Events.AddHandler(EventCommand, value);
			}
			remove 
			{
				Events.RemoveHandler(EventCommand, value);
			}
		}
	}
}
