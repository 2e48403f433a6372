/*
 * Tracks which data group a control is bound to. The name is the source of truth, and the Group
 * and GroupInstance objects are cached alongside it. Setting the name drops both cached objects,
 * and a cached object found detached is dropped on the next read. Group resolves lazily from the
 * application's Groups by name. GroupInstance is only ever what its setter stored. The nested
 * GroupNameEditor is a design-time dropdown that lists the application's visible group names for
 * the GroupName property.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalteRia.Toolkit
{
	public class GrpControlUtil : ControlUtil
	{
		/// <summary>
		/// Implemented by controls that use GroupNameEditor. The editor reads the current GroupName
		/// from this interface.
		/// </summary>
		public interface IGrpControl : ControlUtil.IRepControl
		{
			Application Application {get;}
			string GroupName {get; set;}
			void TriggerComponentChange();
		}

		#region public class GroupNameEditor : System.Drawing.Design.UITypeEditor
		public class GroupNameEditor : System.Drawing.Design.UITypeEditor
		{
			/// <summary>
			/// Offers a dropdown only when a component instance is being edited.
			/// </summary>
			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				UITypeEditorEditStyle style;

				if (context != null && context.Instance != null)
				{
					style = UITypeEditorEditStyle.DropDown;
				}
				else
				{
					style = base.GetEditStyle (context);
				}
				return style;
			}

			/// <summary>
			/// Returns the picked name, or the control's current GroupName when nothing is picked.
			/// Falls back to the base result when the editor service or the design-time application
			/// is unavailable, or when the value is still null.
			/// </summary>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				IWindowsFormsEditorService edSvc;
				IGrpControl pIGrpControl;
				Application application = null;
				FldControlUtil.PopupListBox pEdit;
				object obj = null;

				if (context != null && context.Instance != null && provider != null)
				{
					edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
					application = Application.GetApplicationForDesign(provider);
					if (edSvc != null && application != null && context.Instance is IGrpControl)
					{
						pIGrpControl = context.Instance as IGrpControl;

						obj = pIGrpControl.GroupName;

						pEdit = new FldControlUtil.PopupListBox(edSvc);
						// 
						// listBox
						// 
						pEdit.Location = new System.Drawing.Point(0, 0);
						pEdit.Name = "listBox";
						pEdit.Size = new System.Drawing.Size(168, 186);
						pEdit.TabIndex = 1;
						pEdit.BorderStyle = BorderStyle.None;
						// Sorted, so names appear alphabetically whatever their order in
						// application.Groups.
						pEdit.Sorted = true;

						string strName;

						foreach (Group pGroup in application.Groups)
						{
							// Names whose first five characters are "$HIDE" are skipped.
							if (string.Compare(pGroup.Name, 0, "$HIDE", 0, 5) != 0)
							{
								pEdit.Items.Add(pGroup.Name);
							}
						}
						// Blocks until the dropdown closes.
						edSvc.DropDownControl(pEdit);
						if (pEdit.SelectedItem != null)
						{
							strName = pEdit.SelectedItem as string;
							obj = strName;
						}
						pEdit.Dispose();
					}
				}
				if (obj == null)
				{
					obj = base.EditValue (context, provider, value);
				}
				return obj;
			}
		}
		#endregion

		protected Group m_grp;
		protected GroupInstance m_ginst;
		protected string m_strGrpName;


		public GrpControlUtil(object parent, bool bResDispenserOnly, bool bNoRefCount)
			:base(parent, bResDispenserOnly, bNoRefCount)
		{
			m_grp = null;
			m_ginst = null;
			m_strGrpName = "";
		}

		public GrpControlUtil(object parent, bool bResDispenserOnly)
			:this(parent, bResDispenserOnly, false)
		{}

		#region public string GroupName
		public string GroupName
		{
			get
			{
				return m_strGrpName;
			}
			set
			{
				// A null name is stored as empty. Both cached objects are cleared so the next
				// Group read looks the group up again.
				m_strGrpName = value == null ? "" : value;
				m_grp = null;
				m_ginst = null;
			}
		}
		#endregion

		#region  public Group group
		public Group Group
		{
			get
			{
				Group pGroup = null;

				// A detached cached group is dropped together with its instance.
				if (m_grp != null && m_grp.IsDetached)
				{
					m_grp = null;
					m_ginst = null;
				}
				if (m_grp != null)
				{
					pGroup = m_grp;
				}
				else
				{
					Application pApplication;

					pApplication = Application;
					// An empty name or a missing application gives null without a lookup.
					if (pApplication == null || m_strGrpName == string.Empty)
					{
						pGroup = null;
					}
					else
					{
						pGroup = pApplication.Groups[m_strGrpName];
					}
					// The group is not cached in design mode, so each read reflects the current
					// design-time application.
					if (!this.IsDesignMode)
					{
						m_grp = pGroup;
					}
				}
				return pGroup;
			}
			set
			{
				// Assigning the cached object again keeps everything. Any other group replaces the
				// name and clears the instance.
				if (value != m_grp || value == null)
				{
					m_grp = null;
					m_ginst = null;
					if (value == null)
					{
						m_strGrpName = "";
					}
					else
					{
						m_strGrpName = value.Name;
						m_grp = value;
					}
				}
			}
		}
		#endregion

		public GroupInstance GroupInstance
		{
			get
			{
				// A detached instance also clears the cached group, so Group re-resolves by name.
				if (m_ginst != null && m_ginst.IsDetached)
				{
					m_grp = null;
					m_ginst = null;
				}

				return m_ginst;
			}
			set
			{
				if (value != m_ginst)
				{
					m_grp = null;
					m_ginst = null;
					if (value == null)
					{
						m_strGrpName = "";
					}
					else
					{
						// Setting an instance sets the group and the name from it, keeping all
						// three consistent.
						m_strGrpName = value.Group.Name;
						m_grp = value.Group;
						m_ginst = value;
					}
				}
			}
		}
	}
}
