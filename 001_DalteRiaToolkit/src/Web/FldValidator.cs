/*
 * A validator checks a field-bound input control on the server and in client script. It can be
 * attached to a parent web control. It then forwards that parent's Init, Load, DataBinding,
 * PreRender and Unload events to its own handlers and takes the parent's Page and naming
 * container, so it works outside the control tree. ControlToValidate resolves to an IFldControl
 * whose group and field names select an application Field. The server runs that Field's Validate
 * and captures error text through the FldOnError event. At PreRender, uplevel rendering registers
 * three client scripts: a shared evaluator, one generated block per field group and one function
 * per field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Data;
using System.Collections;

namespace DalteRia.Toolkit.Web {
   /// <summary>
   /// Server control to validate a FldTextBox control.
   /// </summary>
    [ToolboxData("<{0}:FldValidator runat=server></{0}:FldValidator>")]
    public class FldValidator : BaseValidator {
        /// <summary>
        /// Prefix of the per-field client function names. AddAttributesToRender and
        /// AddJSValidationCode must build the same name from it: group "Cust" and field "Zip" give
        /// DalteRia_ValidateField_Cust_Zip.
        /// </summary>
        private   const  string                   m_strFuncPrefix = "DalteRia_ValidateField_";
        /// <summary>
        /// Name of the shared client evaluation function. It is also the key under which that
        /// script block is registered, so the block is emitted once per page.
        /// </summary>
        private   const  string                   m_strValidator  = "DalteRiaValidatorEvaluateIsValid";
        /// <summary>
        /// Makes Dispose detach handlers and dispose helpers at most once.
        /// </summary>
        private   bool                            m_bDisposed;
        protected ControlUtil                     m_controlUtil;        
        /// <summary>
        /// Parent control whose lifecycle drives this validator. When it is null, the validator
        /// depends on its own place in the control tree.
        /// </summary>
        protected WebControl                      m_ctlFather;
       
        /// <summary>
        /// Dynamic display means the validator takes no space until an error shows. Each
        /// subscription forwards one stage of the parent's lifecycle to this validator's matching
        /// On* method.
        /// </summary>
        public FldValidator (WebControl ctlFather) {
            m_controlUtil =  new ControlUtil(this, true);            
            m_ctlFather   =  ctlFather;
            m_bDisposed   =  false; 
            this.Display  =  ValidatorDisplay.Dynamic;
            if(m_ctlFather != null) {
                m_ctlFather.DataBinding += new EventHandler(m_ctlFather_DataBinding);
                m_ctlFather.Init        += new EventHandler(m_ctlFather_Init);
                m_ctlFather.Load        += new EventHandler(m_ctlFather_Load);
                m_ctlFather.PreRender   += new EventHandler(m_ctlFather_PreRender);            
                m_ctlFather.Unload      += new EventHandler(m_ctlFather_Unload);
            }
        }

        public FldValidator() : this(null) { 
        }

        /// <summary>
        /// Unsubscribing with new delegates works because delegates for the same instance method
        /// and target compare equal.
        /// </summary>
        public override void Dispose() {
            if(m_bDisposed == false) {
                m_bDisposed = true;
                if(m_ctlFather != null) { 
                    m_ctlFather.DataBinding -= new EventHandler(m_ctlFather_DataBinding);
                    m_ctlFather.Init        -= new EventHandler(m_ctlFather_Init);
                    m_ctlFather.Load        -= new EventHandler(m_ctlFather_Load);
                    m_ctlFather.PreRender   -= new EventHandler(m_ctlFather_PreRender);
                    m_ctlFather.Unload      -= new EventHandler(m_ctlFather_Unload);
                }
                if(m_controlUtil != null) {
                    m_controlUtil.Dispose();
                }
                base.Dispose();
            }
        }

        private void m_ctlFather_Load(object sender, EventArgs e) {
            this.OnLoad(e);
        }
        private void m_ctlFather_DataBinding(object sender, EventArgs e) {
            this.OnDataBinding(e);
        }
        private void m_ctlFather_Init(object sender, EventArgs e) {
            // Page must be set before OnInit because a validator outside the page tree has no Page
            // of its own. Later steps, such as script registration, use this.Page.
            this.Page = m_ctlFather.Page;
            this.OnInit(e);
        }
        private void m_ctlFather_PreRender(object sender, EventArgs e) {
            this.OnPreRender(e);
        }
        private void m_ctlFather_Unload(object sender, System.EventArgs e) {
            this.OnUnload(e);
        }

        public virtual void TriggerComponentChange() {
            if(m_controlUtil != null) {
                m_controlUtil.TriggerComponentChange();
            }
        }
        
       /// <summary>
       /// The application this control is placed on
       /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Application Application{
            get{ return m_controlUtil.Application; }
        }
            
        /// <summary>
        /// Returns null when the ID is empty, the control is missing or not an IFldControl, or the
        /// group or field name is empty. Callers therefore treat null as "nothing to validate".
        /// </summary>
        private FldFullName FieldFullName {
            get {
                FldFullName fldRes = null;
                string      strID  = ControlToValidate;
                if(string.IsNullOrEmpty(strID) == false) {
                    Control ctl = NamingContainer.FindControl(strID);
                    if(ctl != null && ctl is FldControlUtil.IFldControl) {
                        fldRes = ((FldControlUtil.IFldControl)ctl).FieldFullName;
                        if(fldRes != null) {
                            if(string.IsNullOrEmpty(fldRes.GroupName) == true || string.IsNullOrEmpty(fldRes.FieldName) == true) {
                                fldRes = null;
                            }
                        }
                    }
                }
                return fldRes;
            }
        }
        
        /// <summary>
        /// Looks up the application Field by group and field name, or returns null when no full
        /// name resolves.
        /// </summary>
        private Field Field {
            get {
                Field       fldRes = null;
                FldFullName ffn    = FieldFullName;
                if(ffn != null) {
                    fldRes = this.Application.Field(ffn.GroupName,ffn.FieldName);
                }
                return fldRes;
            }
        }
        
        /// <summary>
        /// Uses the parent's naming container when a parent is set, so ControlToValidate is
        /// searched in the same scope as the parent's siblings.
        /// </summary>
        public override Control NamingContainer {
            get {
                Control result = (m_ctlFather != null) ? m_ctlFather.NamingContainer : base.NamingContainer;
                return result;
            }
        }

        ///<summary>Auto-Positionning</summary>
        public enum AutoPos {
            None=0, Before=1, After=2
        }

        ///<summary>Auto-Positionning</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AutoPos AutoPosition {
            get { 
                AutoPos ap;
                // Stored in ViewState as an int. A missing entry means None.
                object  o = ViewState["AutoPosition"];
                if(o != null) { ap = (AutoPos)((int)o); }
                else          { ap = AutoPos.None;      }
                return ap; 
            }
            set { this.ViewState["AutoPosition"] = (int)value; }
        }

        /// <summary>
        /// Only uplevel rendering names the client functions. The shared evaluator reads
        /// clientvalidationfunction and calls it through eval with (val, args).
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer) {
            base.AddAttributesToRender(writer);
            if (RenderUplevel) {
                writer.AddAttribute("evaluationfunction", m_strValidator);
                FldFullName ffn = FieldFullName;
                if(ffn != null) {
                    writer.AddAttribute("clientvalidationfunction",m_strFuncPrefix + ffn.GroupName + "_" + ffn.FieldName);
                }
            }
        }
            
        /// <summary>
        /// With no resolvable Field the input counts as valid. Otherwise the handler is attached
        /// only around Validate, so FldOnError raised during this call fills Text and ErrorMessage
        /// through SetFieldError. A result of 0 means valid.
        /// </summary>
        protected override bool EvaluateIsValid() {
            bool  bValid;
            Field fld = Field;
            if(fld == null) { 
                bValid = true; 
            } else { 
                fld.Application.FldOnError += new FldOnErrorEventHandler(Application_FldOnError);
                bValid = (fld.Validate() == 0);
                fld.Application.FldOnError -= new FldOnErrorEventHandler(Application_FldOnError);
            }
            return bValid;
        }
        
        /// <summary>
        /// The ID becomes "validate" plus the parent ID, e.g. "validateZip", and view state is
        /// turned off. When the parent has a Top style, its Top and Left are copied with absolute
        /// positioning so the validator sits at the parent's spot.
        /// </summary>
        public void InitFromFather(WebControl ctlFather) {
            this.ID                = "validate" + ctlFather.ID;
            this.EnableViewState   = false;
            if(ctlFather.Style["Top"] != null) {
                this.Style["Position"] = "Absolute";
                this.Style["Top"     ] = ctlFather.Style["Top"];
                this.Style["Left"    ] = ctlFather.Style["Left"];
            }
        }

		/// <summary>
		/// Design-time converter that lists candidate IDs in sorted order. A component qualifies
		/// when it is a Control, implements IFldControl, has a non-empty ID and carries a
		/// ValidationProperty attribute with a name.
		/// </summary>
		public class FldValidatedControlConverter : StringConverter {
			private object[] GetControls(IContainer container) {
				ArrayList controls = new ArrayList();
				
				ComponentCollection components = container.Components;

				foreach(IComponent comp in components) {
					if(comp is Control && comp is FldControlUtil.IFldControl) {
						Control c = (Control)comp;
						if(c.ID != null && c.ID != string.Empty) {
							ValidationPropertyAttribute prop = (ValidationPropertyAttribute)TypeDescriptor.GetAttributes(c)[typeof(ValidationPropertyAttribute)];
							if (prop != null && prop.Name != null) {
								controls.Add(string.Copy(c.ID));
							}
						}
					}
				}
				controls.Sort(Comparer.Default);
				return controls.ToArray();
			}

            /// <summary>
            /// Returns null when there is no context or container, so the designer shows no list.
            /// </summary>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx) {
				StandardValuesCollection svc = null;
				
				if (ctx != null && ctx.Container != null) {
					object[] components = GetControls(ctx.Container);

					if (components != null) {
						svc = new StandardValuesCollection(components);
					}
				}
				return svc;
            }
            
            /// <summary>
            /// Returning false lets the designer accept free text as well as the listed IDs.
            /// </summary>
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx) {
                return false;
            }
            
            public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx) { 
				return true;
            }
        }

        /// <summary>
        /// Attaches the converter so the designer lists candidate controls, while the value itself
        /// stays in the base property.
        /// </summary>
        [Description("Control to validate"),
        DefaultValue(""),
        Category("Behavior"),
        TypeConverter(typeof(FldValidatedControlConverter))]
        public string ControlToValidate {
            get {
                return base.ControlToValidate;
            }
            set {
                base.ControlToValidate = value;
            }
        }
            
        /// <summary>
        /// Returns the Name of the first HtmlForm among the page's top-level controls followed by
        /// ".", or an empty string when there is none.
        /// </summary>
        private string GetPrefix(Control ctl) {
            string strRes = "";
            foreach(Control c in ctl.Page.Controls) {                    
                if(c is HtmlForm) {
                    strRes = ((HtmlForm)c).Name + ".";
                    break;
                }
            }
            return strRes;
        }

        /// <summary>
        /// Registers three script blocks in order: the shared evaluator once per page, generated
        /// code once per field group, then this field's own function.
        /// </summary>
        private void AddJSValidationCode() {
            Field fld = Field;
            if(fld != null) {
                IntCodeGen      icg;
                string          strScript;
                string          strID          = fld.Group.Name + "_" + fld.Name;
                string          strValidatorId = m_strFuncPrefix + strID;
                // Positioning script targets the parent's client element when a parent is set,
                // otherwise the control found through ControlToValidate.
                string          strJSCtl       = "document.getElementById('" + ((m_ctlFather != null) ? m_ctlFather.ClientID : NamingContainer.FindControl(ControlToValidate).ClientID) + "')";
                string          strJustErr;

                //Register the general Field Validator
                if(WebUtil.IsClientScriptBlockRegistered(this.Page, m_strValidator) == false) {
                    // The message prefix is the literal atom Err_Error when it exists, else empty.
                    // It opens the text stored in DalteRia_LastErrorMessage.
                    strJustErr =  fld.Application.IsAtomExist("Err_Error", AtomType.Literal) ? fld.Application.GetAtomText("Err_Error", AtomType.Literal) : "";
                    // DisplayErrorOverride joins the error array with commas into
                    // DalteRia_LastErrorText. It builds the message as prefix, prompt, " - " and
                    // errors. The evaluator reads the control value, evals the named field
                    // function and returns args.IsValid.
                    strScript  =   "<script language=\"JavaScript\">\r\n" +
                                        "<!-- \r\n" +
                                   "var DalteRia_LastErrorMessage;\r\n\r\n" +
                                   "var DalteRia_LastErrorText;\r\n\r\n" +
                                   "function DalteRia_DisplayErrorOverride(sPrompt, arrErr) {\r\n"     +
                                   "     var sErrorMes;\r\n\r\n"                                    +
                                   "    sErrorMes = \"\";\r\n"                                      +
                                   "    for (iError in arrErr) {\r\n"                               +
                                   "        sErrorMes = sErrorMes + ((sErrorMes.length == 0) ? \"\" : \",\") + arrErr[iError];\r\n" +
                                   "    }\r\n"                                                      + 
                                   "    DalteRia_LastErrorMessage = \"" + strJustErr + " \" + sPrompt + \" - \" + sErrorMes;\r\n"    + 
                                   "    DalteRia_LastErrorText    = sErrorMes;\r\n}\r\n"               + 
                                   "function DalteRiaValidatorEvaluateIsValid(val) {\r\n" +
                                   "    var value = ValidatorGetValue(val.attributes[\"controltovalidate\"].value);\r\n" +
                                   "    var args = { Value:value, IsValid:true };\r\n" +                             
                                   "    if (typeof(val.attributes[\"clientvalidationfunction\"].value) == \"string\") {\r\n" + 
                                   "        eval(val.attributes[\"clientvalidationfunction\"].value + \"(val, args) ;\");\r\n" +
                                   "    }\r\n" +
                                   "    return args.IsValid;\r\n" +
                                   "}\r\n" +
                        " -->\r\n</script>\r\n";
                    WebUtil.RegisterClientScriptBlock(this.Page, m_strValidator, strScript);
                }
                //Register the ComponentValidator for the field
                string         strKeyDef;         
                // One key per group, because the generated code covers every field of the group.
                // Later validators of the same group reuse it.
                strKeyDef  = "DalteRiaValidationCode_" + fld.Group.Name;
                if(WebUtil.IsClientScriptBlockRegistered(this.Page, strKeyDef) == false) {
                    // When the created object is not an IntCodeGen, no group code is registered.
                    // Otherwise each field of the group is added by group and field name before
                    // GenerateCode produces the ComponentValidator script.
                    icg = fld.Application.CreateExtObj(ExtObject.Code) as IntCodeGen; 
			        if(icg != null) {
				        foreach(Field fldSeq in fld.Group.Fields) {
					        icg.AddFieldObjToCodeGeneration(fldSeq,fldSeq.Group.Name,fldSeq.Name);
				        }
                        strScript  = icg.GenerateCode(HTMLScriptType.ComponentValidator, HTMLGenOption.None); 
                        strScript += "\r\n";
                        WebUtil.RegisterClientScriptBlock(this.Page, strKeyDef, strScript);
			        }
                }

                //Javascript function for the Validator        
                strScript  = "<script language=\"Javascript\">\r\n" +
                                 "<!--\r\n" +
                                 "function " + strValidatorId + "(val, args) {\r\n\r\n" +
                                 "    args.IsValid = DalteRia_Valid_" + strID + "(document.getElementById(val.attributes[\"controltovalidate\"].value), args.Value);\r\n" +
                                 "    if (!args.IsValid) {\r\n" +
                                 "        val.innerHTML    = DalteRia_LastErrorText;\r\n" +
                                 "        val.errormessage = DalteRia_LastErrorMessage;\r\n";
                // The field function calls DalteRia_Valid_ plus the group_field ID. On failure it
                // copies the last error text into the validator's content and message. With
                // AutoPosition set, the validator also takes the control's top and position.
                if(AutoPosition != AutoPos.None) {
                    strScript += "        val.style.top = " + strJSCtl + ".style.top;\r\n" +
                                 "        val.style.position = " + strJSCtl + ".style.position;\r\n";
                    // After: the validator's left becomes the control's left plus its width plus
                    // 5px, e.g. 100px and width 80 give 185px. This is skipped when the control
                    // has no inline left.
                    if(AutoPosition == AutoPos.After) {
                        strScript += "        if (" + strJSCtl + ".style.left != \"\") {\r\n"+
                                     "            val.style.left = new Number(" + strJSCtl + ".style.left.replace(\"px\",\"\")) + " + strJSCtl + ".offsetWidth + 5 + \"px\";\r\n" +
                                     "        }\r\n";
                    } else {
                        // Before: the validator takes the control's left, and the control moves
                        // right by the validator width plus 5px. The emitted else pairs with the
                        // failure check, so on success the control returns to the validator's left
                        // when one is set.
                        strScript += "        val.style.left = " + strJSCtl + ".style.left;\r\n" +
                                     "        " + strJSCtl + ".style.left = new Number(val.style.left.replace(\"px\",\"\")) + val.offsetWidth + 5 + \"px\";\r\n" +
                                     "    } else {\r\n" +
                                     "        if (val.style.left != \"\") {\r\n" +
                                     "            " + strJSCtl + ".style.left = val.style.left;\r\n" +
                                     "        }\r\n";
                    }
                }
                // Closes the failure block and the function.
                strScript +=     "    }\r\n}\r\n" +
                              " -->\r\n</script>\r\n";
                // Keyed by the function name, so each field's function is registered once per
                // page.
                WebUtil.RegisterClientScriptBlock(this.Page,strValidatorId, strScript);
            }
        }     
        
        /// <summary>
        /// Text holds only the error. ErrorMessage adds the field prompt, so prompt "Zip" and error
        /// "required" give "Zip - required".
        /// </summary>
        protected virtual void SetFieldError (Field fld , string strError) {
            this.Text         =  strError;                
            this.ErrorMessage =  fld.Prompt + " - " + strError;
        }

        private void Application_FldOnError(object sender, FieldGenEventArgs e) {
            SetFieldError(e.Field, e.ErrorText);
        }
       
        /// <summary>
        /// Scripts are registered here so they reach this response. The ValidatorOnLoad startup
        /// call is added once per page, and only when the browser name is not IE.
        /// </summary>
        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);
            this.RenderJSValidation();
            // Make sure the script block is registered
            if(WebUtil.IsClientScriptBlockRegistered(this.Page, "ForceValidatorIncludeScript") == false && 
              !(this.Page.Request.Browser.Browser.ToUpper().Equals("IE"))) {
                string strScript = "\r\n<script language=\"javascript\" type=\"text/javascript\">\r\nValidatorOnLoad();\r\n</script>";
                WebUtil.RegisterStartupScript(this.Page, "ForceValidatorIncludeScript", strScript);
            }
        }

        /// <summary>
        /// Adds client scripts only when DetermineRenderUplevel reports uplevel rendering.
        /// </summary>
        public void RenderJSValidation() {
            if (DetermineRenderUplevel()) { 
                AddJSValidationCode();
            }
        }

        /// <summary>
        /// Adds this validator's element to the client Page_Validators array through WebUtil
        /// instead of the base registration.
        /// </summary>
        protected override void RegisterValidatorDeclaration() {
            WebUtil.RegisterArrayDeclaration(this.Page, "Page_Validators", "document.getElementById(\"" + this.ClientID + "\")");
        }
    }
}
