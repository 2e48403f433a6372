/*
 * Lets a designer bind a control to one field of one data group, or to one atom, through
 * property-grid editors and modal dialogs. FldFullName holds the uppercased group and field pair,
 * and its nested converter turns it into "GROUP.FIELD" text and into a constructor call for
 * generated designer code. FldControlUtil keeps a control's FldFullName and resolves it lazily to
 * a Field from the application, dropping the cached Field whenever the name changes. The group and
 * field drop-down editors edit the two parts of a FldFullName in place. FldControlEditor opens
 * FormFldControlPropPage, which writes back to an IFldControl through its FieldFullName setter and
 * then calls TriggerComponentChange. FormAtmControlPropPage does the same for an atom type and
 * name on an IAtmControl.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;

/**
 * <summary>
 * @file DalteRiaToolkitV1.cs
 * @brief Source file containing classes of the Rep++ Toolkit
 * </summary>
 */
namespace DalteRia.Toolkit{
  /*! 
   * \defgroup DalteRiaToolkit Rep++ Toolkit
   *
   * This are classes that help building applications using RepPPAPI.
   *
   */



  /*! 
   * \ingroup DalteRiaActivex Rep++ Activex Control
   * \brief Define a full name for a Field.
   *
   * This class is mostly the same that FldFullName.
   * It had benn done in order to :
   * - Be able of using Visual Studio Property browser.
   * - Modify only Rep++ Activex Control and toolkit.
   * - Add/change features with more easily.
   * Read more about FldFullName.
   *
   * \sa FldControlUtil.
   *
   * This class is used by Rep++ Password Activex Control.
   *
   * \version 1.1
   * \date 26.06.2005
   */
  [TypeConverter(typeof(FldFullNameConverter))]
  public class FldFullName
  {
    /// <summary>
    /// Group name, always uppercase and never null once set through the constructor or GroupName.
    /// </summary>
    private string m_strGrpName;
    /// <summary>
    /// Field name, kept to the same rule as the group name: uppercase and never null.
    /// </summary>
    private string m_strFldName;

    /// <summary>
    /// Both parts are uppercased and null becomes empty, so FldFullName(null, "qty") holds "" and
    /// "QTY". The dialogs compare names in this stored form, not in the caller's casing.
    /// </summary>
    public FldFullName(string strGrpName, string strFldName)
    {
      m_strGrpName = (strGrpName == null ? "" : strGrpName.ToUpper());
      m_strFldName = (strFldName == null ? "" : strFldName.ToUpper());
    }

    /// <summary>
    /// Empty name: both parts are empty strings, which the dialogs treat as having no current
    /// selection to restore.
    /// </summary>
    public FldFullName()
      : this("", "")
    {
    }

    /*! \brief See FldFullName.GroupName.
     */
    [
    Editor(typeof(FldControlUtil.GroupNameEditor), typeof(UITypeEditor)),
    Description("Name of the group")
    ]
    public string GroupName
    {
      get { return m_strGrpName; }
      // Same normalisation as the constructor: assigning "orders" stores "ORDERS", and null stores
      // an empty string.
      set { m_strGrpName = (value == null ? "" : value.ToUpper()); }
    }

    /*! \brief See FldFullName.FieldName.
     *
     */
    [
    Description("Name of the field"),
    Editor(typeof(FldControlUtil.FieldNameEditor), typeof(UITypeEditor))
    ]
    public string FieldName
    {
      get { return m_strFldName; }
      // Normalised like GroupName, so a field name is never stored in lower case or as null.
      set { m_strFldName = (value == null ? "" : value.ToUpper()); }
    }

    /*! \ingroup DalteRiaActivex
     * \brief Convert a FldFullName to its text representation.
     *
     * Because FldFullName can not be converted to a string
     * by Visual Studio Property browser,
     * this class need a converter to convert a FldFullName to text 
     * and from text to a FldFullName.
     *
     * \version 1.0
     * \date 26.06.2005
     */
    public class FldFullNameConverter : TypeConverter
    {
      /// <summary>
      /// Only string is accepted beyond what the base converter handles, which is what lets the
      /// property grid parse typed text through ConvertFrom.
      /// </summary>
      public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type typeSource)
      {
        bool bOk;

        if (typeSource == typeof(string))
          bOk = true;
        else
          bOk = base.CanConvertFrom(ctx, typeSource);
        return bOk;
      }

      /// <summary>
      /// InstanceDescriptor is advertised so that designer serialization can ask ConvertTo for a
      /// constructor call; string conversion is already covered by the base TypeConverter.
      /// </summary>
      public override bool CanConvertTo(ITypeDescriptorContext ctx, Type typeDestination)
      {
        bool bOk;

        if (typeDestination == typeof(InstanceDescriptor))
          bOk = true;
        else
          bOk = base.CanConvertTo(ctx, typeDestination);

        return bOk;
      }

      /// <summary>
      /// Parses "GROUP.FIELD" text. Null or an empty string gives an empty FldFullName. Any other
      /// string must split on '.' into exactly two parts, so "orders.qty" becomes ORDERS/QTY and
      /// "." becomes two empty parts, while "a.b.c" or "orders" throws ArgumentException.
      /// Non-string input goes to the base converter.
      /// </summary>
      public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo cultureInfo, object val)
      {
        object objRet;

        if (val == null)
        {
          objRet = new FldFullName();
        }
        else if (val.GetType() == typeof(string))
        {
          string strVal = val as string;

          if (strVal != null && strVal.Length > 0)
          {
            string[] strSplit = strVal.Split(new char[] { '.' });
            // A name with a second dot, or with none at all, is rejected rather than truncated.
            if (strSplit.Length != 2)
            {
              throw new ArgumentException("Invalid object", "value");
            }
            objRet = new FldFullName(strSplit[0], strSplit[1]);
          }
          else
          {
            objRet = new FldFullName();
          }
        }
        else
        {
          objRet = base.ConvertFrom(ctx, cultureInfo, val);
        }
        return objRet;
      }

      /// <summary>
      /// Produces the text or designer-code form of a FldFullName. A null value yields an empty
      /// string whatever the destination. Any object whose exact type is not FldFullName, including
      /// a subclass, throws.
      /// </summary>
      public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo cultureInfo, object val, Type typeDestination)
      {
        object objRet;

        if (typeDestination == null)
        {
          throw new ArgumentNullException("destinationType");
        }
        if (val == null)
        {
          objRet = "";
        }
        else
        {
          if (val.GetType() != typeof(FldFullName))
          {
            throw new ArgumentException("Invalid object", "value");
          }
          if (typeDestination == typeof(string))
          {
            FldFullName fldFullName = (FldFullName)val;
            // Always joins with a dot, so an empty name is shown as "." and ConvertFrom turns that
            // back into an empty name.
            objRet = fldFullName.GroupName + "." + fldFullName.FieldName;
          }
          else if (typeDestination == typeof(InstanceDescriptor))
          {
            // Points at the (string, string) constructor with the current two parts, so generated
            // code reads new FldFullName(group, field) with arguments already in uppercase.
            FldFullName fldFullName = (FldFullName)val;
            Type[] types = new Type[2] { typeof(System.String), typeof(System.String) };
            ConstructorInfo constructinfo = fldFullName.GetType().GetConstructor(types);
            ArrayList arrList = new ArrayList(2);
            arrList.Add(fldFullName.GroupName);
            arrList.Add(fldFullName.FieldName);
            objRet = new InstanceDescriptor(constructinfo, arrList);
          }
          else
          {
            objRet = base.ConvertTo(ctx, cultureInfo, val, typeDestination);
          }
        }
        return objRet;
      }

      /// <summary>
      /// Rebuilds the value from the property grid's sub-property values keyed "GroupName" and
      /// "FieldName". A missing or non-string entry becomes null, and so an empty part.
      /// </summary>
      public override object CreateInstance(ITypeDescriptorContext ctx, IDictionary propValues)
      {
        object objRet = new FldFullName(propValues["GroupName"] as string, propValues["FieldName"] as string);

        return objRet;
      }

      /// <summary>
      /// Returning true makes the grid rebuild the whole FldFullName through CreateInstance when a
      /// sub-property changes.
      /// </summary>
      public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
      {
        return true;
      }

      /// <summary>
      /// Exposes GroupName and FieldName as expandable sub-properties, ordered with the group first
      /// because the field list depends on the group.
      /// </summary>
      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext ctx, object val, Attribute[] attributes)
      {
        PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(FldFullName), attributes);
        return props.Sort(new string[] { "GroupName", "FieldName" });
      }

      public override bool GetPropertiesSupported(ITypeDescriptorContext context)
      {
        return true;
      }
    }
  }




  /*!
   * \ingroup DalteRiaActivex
   * 
   * \brief Util class to build Rep++ controls that manage a field.
   *
   * This class contains the common code to build Rep++ Controls.
   *
   * \version 1.0
   * \date 08.10.2005
   */
  public class FldControlUtil : ControlUtil
  {
    /// <summary>
    /// Cached Field resolved from m_fldFullName; null means not yet resolved, or invalidated.
    /// </summary>
    protected Field m_fld;
    /// <summary>
    /// Binding name; replacing it through FieldFullName always clears m_fld.
    /// </summary>
    protected FldFullName m_fldFullName;

    /*!
     * \brief Constructor 
     */
    public FldControlUtil(object parent, bool bResDispenserOnly)
      : base(parent, bResDispenserOnly)
    {
      m_fld = null;
      // Goes through the property setter so the cache rule holds from the start.
      FieldFullName = new FldFullName();
    }


    /*! \brief Get/Set full name of the field
     */
    public FldFullName FieldFullName
    {
      get { return m_fldFullName; }
      set
      {
        m_fldFullName = value;
        // The old Field may belong to a different group or field, so it is dropped and the next
        // Field read looks it up again.
        m_fld = null;
      }
    }

    /*! \brief Get/Set associated field
     */
    public Field Field
    {
      // Returns the cached Field, or looks it up by group and field name through Application; the
      // result is null when there is no application or no match. A detached cached Field is
      // discarded first. In design mode nothing is cached, so every read repeats the lookup.
      get
      {
        Field retField = null;

        // If field is detached, it may occur when Rep++ Application is reset, but not Rep++ Controls.
        if (m_fld != null && m_fld.IsDetached)
        {
          m_fld = null;
        }
        // Check if we have the reference
        if (m_fld != null)
        {
          retField = m_fld;
        }
        else
        {
          Application application = Application;
          // Retrieve field from the Rep++ Application and cache the reference, if possible
          retField = (application != null ? application.Field(this.FieldFullName.GroupName, this.FieldFullName.FieldName) : null);
          if (!IsDesignMode)
          {
            m_fld = retField;
          }
        }
        return retField;
      }
      // Setting a Field also rewrites the name from the Field's group name and its own name, and
      // null resets to an empty name. A value that is the same reference as the cache changes
      // nothing.
      set 
      {
        if (value != m_fld)
        {
          m_fld = null;
          if (value == null)
          {
            this.FieldFullName = new FldFullName();
          }
          else
          {
            this.FieldFullName = new FldFullName(value.Group.Name, value.Name);
            // Must follow the FieldFullName assignment, whose setter clears m_fld; swapping the
            // two lines would leave the cache empty.
            m_fld = value;
          }
        }
      }
    }

#region Help classes

    /*! \ingroup designControlUtil
     * \brief Editor to choose the fields
    */
    public class FldControlEditor : UITypeEditor
    {
      /// <summary>
      /// Modal only when a real instance is being edited; otherwise falls back to the base style,
      /// which offers no editor.
      /// </summary>
      public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
      {
        UITypeEditorEditStyle editStyle;

        if (context != null && context.Instance != null)
          editStyle = UITypeEditorEditStyle.Modal;
        else
          editStyle = base.GetEditStyle(context);

        return editStyle;
      }


      /// <summary>
      /// Opens the field dialog on the instance being edited, which is expected to implement
      /// IFldControl, and returns that control's FieldFullName after the dialog closes. Cancel
      /// therefore returns whatever the control already holds, including a name written earlier by
      /// Apply. When the context, provider or editor service is missing, the base editor's result
      /// is returned.
      /// </summary>
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
        object objRet = null;

        if (context != null && context.Instance != null && provider != null)
        {
          IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
          if (editorService != null && context.Instance is IFldControl)
          {
            IFldControl control = context.Instance as IFldControl;
            FormFldControlPropPage editForm = new FormFldControlPropPage(control);
            try
            {
              editorService.ShowDialog(editForm);
              objRet = control.FieldFullName;
            }
            finally
            {
              // The dialog is disposed even if showing it throws.
              editForm.Dispose();
            }
          }
        }
        if (objRet == null)
        {
          objRet = base.EditValue(context, provider, value);
        }

        return objRet;
      }
    }

    /*! \ingroup designControlUtil
     * \brief Control used as listbox in the UITypeEditor
     */
    internal class PopupListBox : ListBox
    {
      /// <summary>
      /// Editor service whose drop-down hosts this list and is closed by it.
      /// </summary>
      private IWindowsFormsEditorService m_edSvc;

      public PopupListBox(IWindowsFormsEditorService edSvc)
      {
        m_edSvc = edSvc;
      }

      /// <summary>
      /// Closing on the first selection change means one click picks a value and ends the
      /// drop-down, which returns control to the waiting DropDownControl call.
      /// </summary>
      protected override void OnSelectedIndexChanged(EventArgs e)
      {
        base.OnSelectedIndexChanged(e);

        m_edSvc.CloseDropDown();
      }
    }

    /*! \ingroup designControl
     * \brief TypeEditor to choose a group name
     */
    public class GroupNameEditor : UITypeEditor
    {
      /// <summary>
      /// Drop-down list only when an instance is being edited.
      /// </summary>
      public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
      {
        UITypeEditorEditStyle editStyle;

        if (context != null && context.Instance != null)
          editStyle = UITypeEditorEditStyle.DropDown;
        else
          editStyle = base.GetEditStyle(context);

        return editStyle;
      }


      /// <summary>
      /// Lists every group name of the design-time application in a PopupListBox and returns the
      /// picked name, or the current group name when the drop-down closes without a selection.
      /// </summary>
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
        object objRet = null;

        if (context != null && context.Instance != null && provider != null)
        {
          IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
          Application application = DalteRia.Application.GetApplicationForDesign(provider);
          if (editorService != null && application != null && context.Instance is FldFullName)
          {
            FldFullName fldFullName = context.Instance as FldFullName;
            // Preset to the current value, so dismissing the list leaves the group unchanged.
            objRet = fldFullName.GroupName;
            PopupListBox listBox = new PopupListBox(editorService);

            listBox.Location = new Point(0, 0);
            listBox.Name = "listBox";
            listBox.Size = new Size(168, 186);
            listBox.TabIndex = 1;
            listBox.BorderStyle = BorderStyle.None;

            foreach (Group grp in application.Groups)
            {
              listBox.Items.Add(grp.Name);
            }
            // Blocks until the list box closes the drop-down or the user dismisses it.
            editorService.DropDownControl(listBox);

            if (listBox.SelectedItem != null)
            {
              string strTmp = listBox.SelectedItem as string;
              objRet = strTmp;
              // Picking another group clears FieldName on the edited instance, because the old
              // field name belongs to the previous group; picking the same group keeps it.
              if (strTmp != fldFullName.GroupName)
              {
                fldFullName.FieldName = "";
              }
            }
            listBox.Dispose();
          }
        }
        if (objRet == null)
        {
          objRet = base.EditValue(context, provider, value);
        }

        return objRet;
      }
    }


    /*! \ingroup designControl
     * \brief TypeEditor to choose a field name
     */
    public class FieldNameEditor : UITypeEditor
    {
      public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
      {
        UITypeEditorEditStyle editStyle;

        if (context != null && context.Instance != null)
          editStyle = UITypeEditorEditStyle.DropDown;
        else
          editStyle = base.GetEditStyle(context);

        return editStyle;
      }


      /// <summary>
      /// Lists the fields of the instance's current group and returns the picked field name. With
      /// an empty or unknown group the list is empty, so nothing can be selected.
      /// </summary>
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
      {
        object objRet = null;

        if (context != null && context.Instance != null && provider != null)
        {
          IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
          Application application = DalteRia.Application.GetApplicationForDesign(provider);
          if (editorService != null && application != null && context.Instance is FldFullName)
          {
            FldFullName fldFullName = context.Instance as FldFullName;
            objRet = fldFullName.FieldName;
            PopupListBox listBox = new PopupListBox(editorService);

            listBox.Location = new Point(0, 0);
            listBox.Name = "listBox";
            listBox.Size = new Size(168, 186);
            listBox.TabIndex = 1;
            listBox.BorderStyle = BorderStyle.None;

            // Try to get Group and then fill list
            Group grp = (fldFullName.GroupName != string.Empty ? application.Groups[fldFullName.GroupName] : null);
            if (grp != null)
            {
              foreach (Field fld in grp.Fields)
              {
                listBox.Items.Add(fld.Name);
              }
            }
            editorService.DropDownControl(listBox);

            if (listBox.SelectedItem != null)
            {
              // Only an actual selection replaces the preset return value.
              objRet = listBox.SelectedItem as string;
            }
            listBox.Dispose();
          }
        }
        if (objRet == null)
        {
          objRet = base.EditValue(context, provider, value);
        }

        return objRet;
      }
    }
#endregion help classes


    /*! \brief This interface must be implemented by all controls using FldControlUtil
    */
    public interface IFldControl : ControlUtil.IRepControl
    {
      /// <summary>
      /// Application the dialog reads groups and fields from; null leaves the dialog's lists empty.
      /// </summary>
      Application Application
      {
        get;
      }

      /// <summary>
      /// Read by the dialog to preselect the current binding, and written by Apply when the choice
      /// differs.
      /// </summary>
      FldFullName FieldFullName
      {
        get;
        set;
      }

      /// <summary>
      /// Called by the dialog right after it writes FieldFullName.
      /// </summary>
      void TriggerComponentChange();
    }
  }




  /*! \ingroup DalteRiaActivex
   * \brief Property Page to view and change the configuration of the FldXX control.
   */
  public class FormFldControlPropPage : Form
  {
#region MemberVars
    /// <summary>
    /// Control being configured; may be null, in which case the lists stay empty and Apply does
    /// nothing.
    /// </summary>
    FldControlUtil.IFldControl m_fldControl;
    private ComboBox comboBoxGrpName;
    private ComboBox comboBoxFldName;
    private Button butOk;
    private Button butCancel;
    private Button butApply;
    private Label labelGrpName;
    private Label labelFldName;
    /// <summary>
    /// True while a combo box is refilled in code. The SelectedIndexChanged handlers then do
    /// nothing, so a refill neither cascades nor recomputes the Apply state midway.
    /// </summary>
    bool m_bFilling;
#endregion MemberVars
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// InitializeComponent must come first because it creates the combo boxes the fill methods use.
    /// The Apply state is computed last, once both lists hold their selection.
    /// </summary>
    public FormFldControlPropPage(FldControlUtil.IFldControl fldControl)
    {
      InitializeComponent();
      m_fldControl = fldControl;
      FillGroupCombo();
      SetApplyButtonState();
    }

    public FormFldControlPropPage()
      : this(null)
    {
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }




    /*! \brief Fill the rep++ group combo.
     */
    private void FillGroupCombo()
    {
      // Lists all groups and reselects the control's current group. A group no longer in the list
      // gives IndexOf -1, which clears the selection.
      m_bFilling = true;
      Application rppApp = (m_fldControl != null ? m_fldControl.Application : null);
      comboBoxGrpName.Items.Clear();
      // If a rep++ task is available, fill the combobox
      if (rppApp != null)
      {
        // Save the configuration
        FldFullName fldFullName = m_fldControl.FieldFullName;
        foreach (Group grp in rppApp.Groups)
        {
          comboBoxGrpName.Items.Add(grp.Name);
        }
        // Reselect the actual item
        if (fldFullName.GroupName != string.Empty)
        {
          int idx = comboBoxGrpName.Items.IndexOf(fldFullName.GroupName);
          comboBoxGrpName.SelectedIndex = idx;
        }
      }
      // The flag is cleared before the fallback, so selecting the first group runs the handler,
      // which refills the field list and updates Apply.
      m_bFilling = false;
      // If there is no valid selection and lol is not empty, select the first item
      if (comboBoxGrpName.SelectedIndex == -1 && comboBoxGrpName.Items.Count != 0)
      {
        // Example: a control bound to a removed group ends with the first group selected instead
        // of none.
        comboBoxGrpName.SelectedIndex = 0;
      }
      // We have to fill the field combobox manually
      FillFieldCombo();
    }

    /*! \brief Fill the rep++ field combo.
     */
    private void FillFieldCombo()
    {
      // Lists the fields of the group selected in the group combo and reselects the control's
      // current field name. An unmatched name is cleared by IndexOf returning -1, and the first
      // field is then selected instead.
      m_bFilling = true;
      Application rppApp = (m_fldControl != null ? m_fldControl.Application : null);
      comboBoxFldName.Items.Clear();
      // If a rep++ task and a valid group is available, fill the combobox
      if (rppApp != null)
      {
        // Save the configuration
        FldFullName fldFullName = m_fldControl.FieldFullName;
        if (comboBoxGrpName.SelectedIndex != -1)
        {
          // Looks the group up by its listed name, so this depends on the group combo being filled
          // first.
          Group grp = rppApp.Groups[comboBoxGrpName.SelectedItem as string];
          if (grp != null)
          {
            foreach (Field fld in grp.Fields)
            {
              comboBoxFldName.Items.Add(fld.Name);
            }
            // Reselect the actual item
            if (fldFullName.FieldName != string.Empty)
            {
              int idx = comboBoxFldName.Items.IndexOf(fldFullName.FieldName);
              comboBoxFldName.SelectedIndex = idx;
            }
          }
        }
      }
      m_bFilling = false;
      // If there is no valid selection and lol is not empty, select the first item
      if (comboBoxFldName.SelectedIndex == -1 && comboBoxFldName.Items.Count != 0)
      {
        comboBoxFldName.SelectedIndex = 0;
      }
    }

    /*! \brief Enable/Disable Apply button.
     * Enable it if configuration done but changed.
     */
    private void SetApplyButtonState()
    {
      // Apply is enabled only when both lists have a selection and the pair differs from the
      // control's current name; with no control, the button is left as it is.
      bool bEnable = false;
      // If no file/task navigator conected, do not enable Apply button.
      if (m_fldControl != null)
      {
        int idxGrpName, idxFldName;

        FldFullName fldFullName = m_fldControl.FieldFullName;
        idxGrpName = comboBoxGrpName.SelectedIndex;
        idxFldName = comboBoxFldName.SelectedIndex;
        if (idxGrpName != -1 && idxFldName != -1)
        {
          if (comboBoxGrpName.Items[idxGrpName].ToString() != fldFullName.GroupName
             || comboBoxFldName.Items[idxFldName].ToString() != fldFullName.FieldName)
          {
            bEnable = true;
          }
        }
        butApply.Enabled = bEnable;
      }
    }

    /*! \brief Save the configuration in Control
     */
    private void Apply()
    {
      // Writes the selected pair as a new, uppercased FldFullName, but only when it differs from
      // the control's value, so OK on an unchanged choice raises no component change.
      // TriggerComponentChange is called after the write.
      if (m_fldControl != null)
      {
        int idxGrpName, idxFldName;

        idxGrpName = comboBoxGrpName.SelectedIndex;
        idxFldName = comboBoxFldName.SelectedIndex;
        if (idxGrpName != -1 && idxFldName != -1)
        {
          FldFullName fldFullName = new FldFullName(comboBoxGrpName.Items[idxGrpName] as string, comboBoxFldName.Items[idxFldName] as string);
          if (fldFullName.GroupName != m_fldControl.FieldFullName.GroupName
             || fldFullName.FieldName != m_fldControl.FieldFullName.FieldName)
          {
            m_fldControl.FieldFullName = fldFullName;
            m_fldControl.TriggerComponentChange();
          }
        }
      }
      // Cleared in every case; a later selection change re-enables it through SetApplyButtonState.
      butApply.Enabled = false;
    }

    /// <summary>
    /// Applies before the button's DialogResult of OK closes the dialog.
    /// </summary>
    private void butOk_Click(object sender, EventArgs e)
    {
      Apply();
    }

    private void butApply_Click(object sender, EventArgs e)
    {
      Apply();
    }

    /// <summary>
    /// A user change of group refills the field list, which falls back to the first field unless
    /// the current field name also exists in the new group.
    /// </summary>
    private void comboBoxGrpName_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!m_bFilling)
      {
        FillFieldCombo();
        SetApplyButtonState();
      }
    }

    private void comboBoxFldName_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!m_bFilling)
      {
        SetApplyButtonState();
      }
    }

    #region Code généré par le Concepteur Windows Form

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.comboBoxGrpName = new System.Windows.Forms.ComboBox();
      this.comboBoxFldName = new System.Windows.Forms.ComboBox();
      this.butOk = new System.Windows.Forms.Button();
      this.butCancel = new System.Windows.Forms.Button();
      this.butApply = new System.Windows.Forms.Button();
      this.labelGrpName = new System.Windows.Forms.Label();
      this.labelFldName = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // comboBoxGrpName
      // 
      this.comboBoxGrpName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxGrpName.Location = new System.Drawing.Point(152, 32);
      this.comboBoxGrpName.Name = "comboBoxGrpName";
      this.comboBoxGrpName.Size = new System.Drawing.Size(176, 21);
      this.comboBoxGrpName.TabIndex = 0;
      this.comboBoxGrpName.SelectedIndexChanged += new System.EventHandler(this.comboBoxGrpName_SelectedIndexChanged);
      // 
      // comboBoxFldName
      // 
      this.comboBoxFldName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxFldName.Location = new System.Drawing.Point(152, 72);
      this.comboBoxFldName.Name = "comboBoxFldName";
      this.comboBoxFldName.Size = new System.Drawing.Size(176, 21);
      this.comboBoxFldName.TabIndex = 1;
      this.comboBoxFldName.SelectedIndexChanged += new System.EventHandler(this.comboBoxFldName_SelectedIndexChanged);
      // 
      // butOk
      // 
      this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butOk.Location = new System.Drawing.Point(144, 144);
      this.butOk.Name = "butOk";
      this.butOk.TabIndex = 2;
      this.butOk.Text = "OK";
      this.butOk.Click += new System.EventHandler(this.butOk_Click);
      // 
      // butCancel
      // 
      this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butCancel.Location = new System.Drawing.Point(232, 144);
      this.butCancel.Name = "butCancel";
      this.butCancel.TabIndex = 3;
      this.butCancel.Text = "Cancel";
      // 
      // butApply
      // 
      this.butApply.Location = new System.Drawing.Point(320, 144);
      this.butApply.Name = "butApply";
      this.butApply.TabIndex = 4;
      this.butApply.Text = "Apply";
      this.butApply.Click += new System.EventHandler(this.butApply_Click);
      // 
      // labelGrpName
      // 
      this.labelGrpName.Location = new System.Drawing.Point(40, 32);
      this.labelGrpName.Name = "labelGrpName";
      this.labelGrpName.Size = new System.Drawing.Size(88, 23);
      this.labelGrpName.TabIndex = 5;
      this.labelGrpName.Text = "Group";
      // 
      // labelFldName
      // 
      this.labelFldName.Location = new System.Drawing.Point(40, 72);
      this.labelFldName.Name = "labelFldName";
      this.labelFldName.Size = new System.Drawing.Size(96, 23);
      this.labelFldName.TabIndex = 6;
      this.labelFldName.Text = "Field";
      // 
      // FormFldControlPropPage
      // 
      this.AcceptButton = this.butOk;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.butCancel;
      this.ClientSize = new System.Drawing.Size(408, 182);
      this.Controls.Add(this.labelFldName);
      this.Controls.Add(this.labelGrpName);
      this.Controls.Add(this.butApply);
      this.Controls.Add(this.butCancel);
      this.Controls.Add(this.butOk);
      this.Controls.Add(this.comboBoxFldName);
      this.Controls.Add(this.comboBoxGrpName);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "FormFldControlPropPage";
      this.Text = "Rep++ Field Property Page";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.ResumeLayout(false);

    }
    #endregion
  }




  /*! \ingroup DalteRiaActivex
   * \brief Property Page to view and change the configuration of the AtmXX control.
   */
  public class FormAtmControlPropPage : Form
  {
    #region MemberVars
    /// <summary>
    /// Control being configured; null leaves both lists empty and Apply inert.
    /// </summary>
    AtmControlUtil.IAtmControl m_atmControl;
    private ComboBox comboBoxAtomType;
    private ComboBox comboBoxAtomName;
    private Label labelAtomType;
    private Label labelAtomName;
    private Button butOk;
    private Button butCancel;
    private Button butApply;
    /// <summary>
    /// Same role as in the field dialog: suppresses the selection handlers while the lists are
    /// refilled in code.
    /// </summary>
    private bool m_bFilling;
    #endregion MemberVars
    
    private System.ComponentModel.Container components = null;
    
    /// <summary>
    /// Same order as the field dialog: controls are created, then the type list and name list are
    /// filled, then the Apply state is computed.
    /// </summary>
    public FormAtmControlPropPage(AtmControlUtil.IAtmControl atmControl)
    {
      // Required for Windows Form Designer support
      InitializeComponent();
      m_atmControl = atmControl;
      FillTypeCombo();
      SetApplyButtonState();
    }

    public FormAtmControlPropPage()
    : this(null)
    {
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }




    /*! \brief Fill the atom type combo box.
     * 
     * This function fill the atom type combobox.
     * It also retrieve from the control the value associated 
     * and select it.
     */
    private void FillTypeCombo()
    {
      // Offers the two AtomType names Effective and Description, and selects Description only when
      // the control holds it; any other type shows as Effective.
      m_bFilling = true;
      
      AtmFullName atmFullName;
      
      comboBoxAtomType.Items.Clear();
      if (m_atmControl != null)
      {
        atmFullName = m_atmControl.AtomFullName;
        comboBoxAtomType.Items.Add(AtomType.Effective.ToString());
        comboBoxAtomType.Items.Add(AtomType.Description.ToString());
        comboBoxAtomType.SelectedIndex = (atmFullName.AtomType == AtomType.Description ? 1 : 0);
      }
      m_bFilling = false;
      // We have to fill the combobox manually
      FillAtomNameCombo();
    }


    /*! \brief Fill the atom name combo box.
     * 
     * This function fill the atom name combobox. It
     * also retrieve from the control the value associated 
     * and select it.
     */
    private void FillAtomNameCombo()
    {
      m_bFilling = true;
      Application app = (m_atmControl != null ? m_atmControl.Application : null);
      comboBoxAtomName.Items.Clear();
      if (app != null)
      {
        AtmFullName atmFullName = m_atmControl.AtomFullName;
        if (comboBoxAtomType.SelectedIndex != -1)
        {
          // The type is read back by parsing the combo text, which works because the items were
          // added as enum names.
          AtomType atmType = (AtomType)Enum.Parse(typeof(AtomType), comboBoxAtomType.SelectedItem as string);
          // GetAtomList returns a comma-separated list, so "A,B" becomes the two items A and B.
          string strAtmList = app.GetAtomList(atmType);
          comboBoxAtomName.Items.AddRange(strAtmList.Split(new char[] { ',' }));
          // Reselects the control's atom name; an unmatched name yields -1, and the first item is
          // then selected below.
          if (atmFullName.AtomName != string.Empty)
          {
            int idx = comboBoxAtomName.Items.IndexOf(atmFullName.AtomName);
            comboBoxAtomName.SelectedIndex = idx;
          }
        }
      }
      m_bFilling = false;
      if (comboBoxAtomName.SelectedIndex == -1 && comboBoxAtomName.Items.Count != 0)
      {
        comboBoxAtomName.SelectedIndex = 0;
      }
    }


    /*! \brief Enable/Disable Apply button.
     * Enable it if configuration done but changed.
     */
    private void SetApplyButtonState()
    {
      // Enabled only when both lists have a selection and either the type name or the atom name
      // differs from the control's.
      bool bEnable = false;
      // If no file/task navigator conected, do not enable Apply button.
      if (m_atmControl != null)
      {
        int idxType, idxName;
        AtmFullName atmFullName;

        atmFullName = m_atmControl.AtomFullName;
        idxType = comboBoxAtomType.SelectedIndex;
        idxName = comboBoxAtomName.SelectedIndex;
        if (idxType != -1 && idxName != -1)
        {
          if (comboBoxAtomType.Items[idxType].ToString() != atmFullName.AtomType.ToString()
             || comboBoxAtomName.Items[idxName].ToString() != atmFullName.AtomName)
          {
            bEnable = true;
          }
        }
        butApply.Enabled = bEnable;
      }
    }

    /*! \brief Save the configuration in Control
     */
    private void Apply()
    {
      // Builds an AtmFullName from the parsed type and the selected name, writes it only when
      // either part changed, and then calls TriggerComponentChange.
      if (m_atmControl != null)
      {
        int idxType, idxName;

        idxType = comboBoxAtomType.SelectedIndex;
        idxName = comboBoxAtomName.SelectedIndex;
        if (idxType != -1 && idxName != -1)
        {
          AtmFullName atmFullName = new AtmFullName((AtomType)Enum.Parse(typeof(AtomType), comboBoxAtomType.Items[idxType] as string), comboBoxAtomName.Items[idxName] as string);
          if (atmFullName.AtomType != m_atmControl.AtomFullName.AtomType
             || atmFullName.AtomName != m_atmControl.AtomFullName.AtomName)
          {
            m_atmControl.AtomFullName = atmFullName;
            m_atmControl.TriggerComponentChange();
          }
        }
      }
      butApply.Enabled = false;
    }

    private void butOk_Click(object sender, EventArgs e)
    {
      Apply();
    }

    private void butApply_Click(object sender, EventArgs e)
    {
      Apply();
    }

    /// <summary>
    /// A change of type reloads the atom list for that type before updating Apply.
    /// </summary>
    private void comboBoxAtomType_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!m_bFilling)
      {
        FillAtomNameCombo();
        SetApplyButtonState();
      }
    }

    private void comboBoxAtomName_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!m_bFilling)
      {
        SetApplyButtonState();
      }
    }

    
    #region Code généré par le Concepteur Windows Form
    
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.comboBoxAtomType = new System.Windows.Forms.ComboBox();
      this.comboBoxAtomName = new System.Windows.Forms.ComboBox();
      this.butOk = new System.Windows.Forms.Button();
      this.butCancel = new System.Windows.Forms.Button();
      this.butApply = new System.Windows.Forms.Button();
      this.labelAtomType = new System.Windows.Forms.Label();
      this.labelAtomName = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // comboBoxAtomType
      // 
      this.comboBoxAtomType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxAtomType.Location = new System.Drawing.Point(152, 32);
      this.comboBoxAtomType.Name = "comboBoxAtomType";
      this.comboBoxAtomType.Size = new System.Drawing.Size(176, 21);
      this.comboBoxAtomType.TabIndex = 0;
      this.comboBoxAtomType.SelectedIndexChanged += new System.EventHandler(this.comboBoxAtomType_SelectedIndexChanged);
      // 
      // comboBoxAtomName
      // 
      this.comboBoxAtomName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxAtomName.Location = new System.Drawing.Point(152, 72);
      this.comboBoxAtomName.Name = "comboBoxAtomName";
      this.comboBoxAtomName.Size = new System.Drawing.Size(176, 21);
      this.comboBoxAtomName.TabIndex = 1;
      this.comboBoxAtomName.SelectedIndexChanged += new System.EventHandler(this.comboBoxAtomName_SelectedIndexChanged);
      // 
      // butOk
      // 
      this.butOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.butOk.Location = new System.Drawing.Point(144, 144);
      this.butOk.Name = "butOk";
      this.butOk.TabIndex = 2;
      this.butOk.Text = "OK";
      this.butOk.Click += new System.EventHandler(this.butOk_Click);
      // 
      // butCancel
      // 
      this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.butCancel.Location = new System.Drawing.Point(232, 144);
      this.butCancel.Name = "butCancel";
      this.butCancel.TabIndex = 3;
      this.butCancel.Text = "Cancel";
      // 
      // butApply
      // 
      this.butApply.Location = new System.Drawing.Point(320, 144);
      this.butApply.Name = "butApply";
      this.butApply.TabIndex = 4;
      this.butApply.Text = "Apply";
      this.butApply.Click += new System.EventHandler(this.butApply_Click);
      // 
      // labelAtomType
      // 
      this.labelAtomType.Location = new System.Drawing.Point(40, 32);
      this.labelAtomType.Name = "labelAtomType";
      this.labelAtomType.Size = new System.Drawing.Size(88, 23);
      this.labelAtomType.TabIndex = 5;
      this.labelAtomType.Text = "Type";
      // 
      // labelAtomName
      // 
      this.labelAtomName.Location = new System.Drawing.Point(40, 72);
      this.labelAtomName.Name = "labelAtomName";
      this.labelAtomName.Size = new System.Drawing.Size(96, 23);
      this.labelAtomName.TabIndex = 6;
      this.labelAtomName.Text = "Atom";
      // 
      // FormAtmControlPropPage
      // 
      this.AcceptButton = this.butOk;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.butCancel;
      this.ClientSize = new System.Drawing.Size(408, 182);
      this.Controls.Add(this.labelAtomName);
      this.Controls.Add(this.labelAtomType);
      this.Controls.Add(this.butApply);
      this.Controls.Add(this.butCancel);
      this.Controls.Add(this.butOk);
      this.Controls.Add(this.comboBoxAtomName);
      this.Controls.Add(this.comboBoxAtomType);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "FormAtmControlPropPage";
      this.Text = "Rep++ Atom Property Page";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
