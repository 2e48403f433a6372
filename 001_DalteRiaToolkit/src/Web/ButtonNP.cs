namespace DalteRia.Toolkit.Web {
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.Design;

	[ToolboxData("<{0}:ButtonNP runat=server Text=\"ButtonNP\"></{0}:ButtonNP>")]
	[DefaultEvent("Click")]
	[DefaultProperty("Text")]
	[Designer(typeof(ButtonNP.ButtonNPDesigner))]
	[DataBindingHandler("System.Web.UI.Design.TextDataBindingHandler")]
	public class ButtonNP : WebControl,IPostBackEventHandler {
		private static readonly object EventClick = new object();
		private static readonly object EventCommand = new object();

		private string m_strCmd;

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonNP"/> class.
		/// </summary>
		public ButtonNP() : base(HtmlTextWriterTag.Input) {
			JavaScriptCommand = "";
		}

		/// <summary>
		/// Adds the attributes to render.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void AddAttributesToRender(HtmlTextWriter writer) {
			// throw an exception if the button is being rendered outside of a server form
			if (Page != null) {
				Page.VerifyRenderingInServerForm(this);
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);

			writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);

			if (JavaScriptCommand != String.Empty) {
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, JavaScriptCommand);
				writer.AddAttribute("language", "javascript");
			} else {
				if (Page != null && CausesValidation && Page.Validators.Count > 0) {
					string s = "if (typeof(Page_ClientValidate) == 'function') Page_ClientValidate(); ";

					if (Attributes.Count > 0) {
						string onclick = Attributes["onclick"];

						if (onclick != null) {
							s = onclick + s;
							Attributes.Remove("onclick");
						}
					}

					writer.AddAttribute(HtmlTextWriterAttribute.Onclick, s);
					writer.AddAttribute("language", "javascript");
				}
			}

			base.AddAttributesToRender(writer);
		}

		/// <summary>
		/// Gets or sets the javascript command.
		/// The javascript command to attach.
		/// </summary>
		/// <value>The javascript command.</value>
		[DefaultValue("")]
		[Description("The javascript command to attach.")]
		[Category("Behavior")]
		[Bindable(true)]
		public virtual string JavaScriptCommand {
			get {
				return m_strCmd;
			}
			set {
				m_strCmd = value == null ? string.Empty : value;
			}
		}

		/// <summary>
		/// Fires when the button is clicked.
		/// </summary>
		[Description("Fires when the button is clicked.")]
		[Category("Action")]
		public event EventHandler Click {
			add {
				Events.AddHandler(EventClick, value);
			}
			remove {
				Events.RemoveHandler(EventClick, value);
			}
		}

		/// <summary>
		/// Fires when the button is clicked and an associated command is defined.
		/// </summary>
		[Description("Fires when the button is clicked and an associated command is defined.")]
		[Category("Action")]
		public event EventHandler Command {
			add {
				Events.AddHandler(EventCommand, value);
			}
			remove {
				Events.RemoveHandler(EventCommand, value);
			}
		}

		/// <summary>
		/// Called when [click]. 
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
		protected virtual void OnClick(EventArgs e) {
			EventHandler handler = (EventHandler)Events[EventClick];

			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Raises the <see cref="E:Command"></see> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Web.UI.WebControls.CommandEventArgs"></see> that contains the event data.</param>
		protected virtual void OnCommand(CommandEventArgs e) {
			EventHandler handler = (EventHandler)Events[EventCommand];

			if (handler != null)
				handler(this, e);

			RaiseBubbleEvent(this, e);
		}

		/// <summary>
		/// Renders the contents.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void RenderContents(HtmlTextWriter writer) {
		}

		void IPostBackEventHandler.RaisePostBackEvent(string strEventArgument) {
			if (CausesValidation) {
				Page.Validate();
			}

			OnClick(new EventArgs());
			OnCommand(new CommandEventArgs(CommandName, CommandArgument));
		}

		/// <summary>
		/// Gets or sets whether the button causes validation to fire.
		/// Whether the button causes validation to fire.
		/// </summary>
		/// <value><c>true</c> if [causes validation]; otherwise, <c>false</c>.</value>
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Whether the button causes validation to fire.")]
		[Bindable(false)]
		public bool CausesValidation {
			get {
				object o = ViewState["CausesValidation"];

				return o == null ? true : (bool) o;
			}

			set {
				ViewState["CausesValidation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the command argument.
		/// The command argument associated with the button.
		/// </summary>
		/// <value>The command argument.</value>
		[Description("The command argument associated with the button.")]
		[Bindable(true)]
		[Category("Behavior")]
		[DefaultValue("")]
		public string CommandArgument {
			get {
				string s = (string)ViewState["CommandArgument"];

				return s == null ? string.Empty : s;
			}
			set {
				ViewState["CommandArgument"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the command name.
		/// The command associated with the button
		/// </summary>
		/// <value>The name of the command.</value>
		[Category("Behavior")]
		[DefaultValue("")]
		[Description("The command associated with the button")]
		public string CommandName {
			get {
				string s = (string)ViewState["CommandName"];

				return s == null ? string.Empty : s;
			}
			set {
				ViewState["CommandName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the on-screen text to display for the button.
		/// The text to be show for the link.
		/// </summary>
		/// <value>The text.</value>
		[DefaultValue("")]
		[Description("The text to be show for the link.")]
		[Bindable(true)]
		[Category("Appearance")]
		public virtual string Text {
			get {
				object o = ViewState["Text"];

				return o == null ? string.Empty : (string) o;
			}
			set {
				if (HasControls()) {
					Controls.Clear();
				}

				ViewState["Text"] = value;
			}
		}

		/// <summary>
		/// Controls to add custom properties to the custom button at design time.
		/// </summary>
		public class ButtonNPDesigner : ControlDesigner {

			public ButtonNPDesigner() {
			}

			public override string GetDesignTimeHtml() {
				string s;

				ButtonNP b = (ButtonNP) Component;
				string originalText = b.Text;
				bool blank = (originalText.Trim().Length == 0);

				if (blank) {
					b.Text = "[" + b.ID + "]";
				}

				s = base.GetDesignTimeHtml();

				if (blank) {
					b.Text = originalText;
				}

				return s;
			}
		}
	}
}
