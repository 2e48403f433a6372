/*
 * Ties a control to one card group, which it names by a card name and group name pair and looks up
 * lazily in the Application, and supplies the designer editors and type converter that edit and
 * serialize that pair. CrdGrpControlUtil keeps the pair plus cached CardGroup and GroupInstance
 * objects; any change to the pair, and any cached object found detached, clears both caches.
 * CrdGrpFullName holds the pair in upper case; its converter reads and writes "CARD.GROUP" strings
 * and emits constructor calls for generated code. DeleteReference builds SQL that lists rows in
 * other tables pointing at a keyed row and deletes that row together with its child tables' rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DalteRia.Toolkit
{
	/// <summary>
	/// Adds card-group resolution to ControlUtil; m_crdGrpFullName is the source of truth, while
	/// m_cgrp and m_ginst are caches derived from it.
	/// </summary>
	public class CrdGrpControlUtil : ControlUtil
	{
		public CrdGrpControlUtil(object parent, bool bResDispenserOnly, bool bNoRefCount)
			: base(parent, bResDispenserOnly, bNoRefCount)
		{
			m_cgrp = null;
			m_ginst = null;
			m_crdGrpFullName = new CrdGrpFullName();
		}

		public CrdGrpControlUtil(object parent, bool bResDispenserOnly) :
			this(parent, bResDispenserOnly, false)
		{
		}

		public CrdGrpFullName CardGroupFullName
		{
			get
			{ 
				return m_crdGrpFullName;
			}

			// Replacing the name drops both caches, so the next CardGroup read looks the group up
			// again under the new names.
			set
			{
				m_crdGrpFullName = value;
				m_cgrp = null;
				m_ginst = null;
			}
		}
        
		public CardGroup CardGroup
		{
			// Resolution order: drop a detached cache, return a live cache, otherwise look up the
			// card and then the group by name; both names must be non-empty and the Application
			// present, else null.
			get
			{ 
				CardGroup cgrp = null;
					
				if (m_cgrp != null && m_cgrp.IsDetached)
				{
					m_cgrp = null;
					m_ginst = null;
				}

				if (m_cgrp != null)
				{
					cgrp = m_cgrp;
				}
				else
				{
					Application app = Application;

					if (app != null && 
						m_crdGrpFullName.CardName != String.Empty &&
						m_crdGrpFullName.CardGroupName != String.Empty)
					{
						Card crd = app.Cards[m_crdGrpFullName.CardName];
						if (crd != null)
						{
							cgrp = crd.FindCardGroup(m_crdGrpFullName.CardGroupName);
							// In design mode the result is not cached, so each read re-resolves
							// and picks up edits made in the designer.
							if (!IsDesignMode)
								m_cgrp = cgrp;
						}
					}
				}
				
				return cgrp;
			}

			set
			{
				// Assigning the name first matters: the CardGroupFullName setter nulls m_cgrp, so
				// m_cgrp is stored only after it.
				if (value != m_cgrp)
				{
					m_cgrp = null;
					m_ginst = null;

					if (value == null)
					{
						// Null resets the pair to two empty names, which makes later CardGroup
						// reads return null.
						CardGroupFullName = new CrdGrpFullName();
					}
					else
					{
						CardGroupFullName = new CrdGrpFullName(value.Card.Name, value.Name);
						m_cgrp = value;
					}
				}
			}
		}

		public Group Group
		{
			// Prefers the group of the resolved card group; when that fails, such as with an empty
			// card name, it falls back to the Application's Groups list indexed by the group name
			// alone.
			get
			{ 
				Group grp = null;
				
				CardGroup cgrp = CardGroup;
				if (cgrp != null)
				{
					grp = cgrp.Group;
				}
				else
				{
					Application app = Application;

					if (app != null && m_crdGrpFullName.CardGroupName != String.Empty)
					{
						grp = app.Groups[m_crdGrpFullName.CardGroupName];
					}
				}
				
				return grp;
			}
		}

		public GroupInstance GroupInstance
		{
			// Only returns a previously assigned instance; a detached one clears both caches and
			// yields null rather than being looked up again.
			get
			{ 
				if (m_ginst != null && m_ginst.IsDetached)
				{
					m_cgrp = null;
					m_ginst = null;
				}

				return m_ginst;
			}
			
			set
			{
				// Same ordering as the CardGroup setter: the name is set first, which clears the
				// caches, and then both caches are filled from the instance.
				if (value != m_ginst)
				{
					m_cgrp = null;
					m_ginst = null;

					if (value != null)
					{
						CardGroup cgrp = value.CardGroup;
						if (cgrp != null)
						{
							CardGroupFullName = new CrdGrpFullName(cgrp.Card.Name, cgrp.Name);
						}
						else
						{
							// An instance without a card group still gets cached, with the pair
							// set to empty names.
							CardGroupFullName = new CrdGrpFullName("", "");
						}

						m_cgrp = cgrp;
						m_ginst = value;
					}
				}
			}
		}


		/// <summary>
		/// Property-grid editor that opens a modal page for a control implementing ICrdGrpControl.
		/// </summary>
		public class CrdGrpControlEditor : UITypeEditor
		{
			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				UITypeEditorEditStyle st;

				// Modal editing is offered only when there is an object to edit; otherwise the
				// base style applies.
				if (context != null && context.Instance != null)
				{
					st = UITypeEditorEditStyle.Modal;
				}
				else
				{
					st = base.GetEditStyle(context);
				}

				return st;
			}
        
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				object val = null;

				if (context != null && context.Instance != null && provider != null) 
				{
					IWindowsFormsEditorService edSvc =
						provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                
					if (edSvc != null) 
					{
						// The instance is either the control itself or a designer action list
						// wrapping it, in which case the control is taken from its Component.
						ICrdGrpControl c = context.Instance as ICrdGrpControl;
						if (c == null)
						{
							c = ((context.Instance as DesignerActionList).Component)
								as ICrdGrpControl;
						}

						// The page receives the control, and the value returned is read back from
						// the control's CardGroupFullName after the dialog closes, whatever the
						// dialog result; the page is disposed even if ShowDialog throws.
						FormCgrpControlPropPage frm = new FormCgrpControlPropPage(c);
						try 
						{
							edSvc.ShowDialog(frm);
							val = c.CardGroupFullName;
						}
						finally
						{
							frm.Dispose();
						}
					}
				}
				
				// Falls back to the base editor when no editor service or instance was available.
				if (val == null) 
				{
					val = base.EditValue(context, provider, value);
				}
				
				return val;
			}
		}


		/// <summary>
		/// Drop-down editor for CrdGrpFullName.CardName listing the Application's cards.
		/// </summary>
		public class CardNameEditor : UITypeEditor
		{
			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				UITypeEditorEditStyle st;

				if (context != null && context.Instance != null)
				{
					st = UITypeEditorEditStyle.DropDown;
				}
				else
				{
					st = base.GetEditStyle(context);
				}

				return st;
			}
        
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				object val = null;

				if (context != null && context.Instance != null && provider != null) 
				{
					IWindowsFormsEditorService wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
					// The Application is found through the design-time service provider, and
					// editing proceeds only when the edited object is a CrdGrpFullName.
					Application app = Application.GetApplicationForDesign(provider);

					if (wfes != null && app != null && context.Instance is CrdGrpFullName)
					{
						CrdGrpFullName crd = context.Instance as CrdGrpFullName;
						// Starts with the current name, so closing the list without a selection
						// returns it unchanged.
						val = crd.CardName;

						FldControlUtil.PopupListBox listBox = new FldControlUtil.PopupListBox(wfes);
						listBox.Location = new System.Drawing.Point(0, 0);
						listBox.Name = "listBox";
						listBox.Size = new System.Drawing.Size(168, 186);
						listBox.TabIndex = 1;
						listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
						// Sorted list, so items appear alphabetically regardless of the order of
						// the Cards collection.
						listBox.Sorted = true;

						foreach (Card c in app.Cards)
						{
							// Compares the first five characters: any card whose name begins with
							// "$HIDE" is left out of the list.
							if (String.Compare(c.Name, 0, "$HIDE", 0, 5) != 0)
							{
								listBox.Items.Add(c.Name);
							}
						}

						// Blocks until the drop-down closes; the selection is read afterwards.
						wfes.DropDownControl(listBox);

						if (listBox.SelectedItem != null)
						{
							string str = listBox.SelectedItem as string;
							val = str;
							// A different card clears the group name on the edited object, so the
							// pair does not keep a group name chosen under another card.
							if (str != crd.CardName)
								crd.CardGroupName = "";
						}
						listBox.Dispose();
					}
				}
				
				if (val == null) 
				{
					val = base.EditValue(context, provider, value);
				}
				
				return val;
			}
		}


		/// <summary>
		/// Drop-down editor for CrdGrpFullName.CardGroupName listing the groups of the card
		/// currently named in the same pair.
		/// </summary>
		public class CardGroupNameEditor : UITypeEditor
		{
			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				UITypeEditorEditStyle st;

				if (context != null && context.Instance != null)
				{
					st = UITypeEditorEditStyle.DropDown;
				}
				else
				{
					st = base.GetEditStyle(context);
				}

				return st;
			}
        
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				object val = null;

				if (context != null && context.Instance != null && provider != null) 
				{
					IWindowsFormsEditorService wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
					Application app = Application.GetApplicationForDesign(provider);

					if (wfes != null && app != null && context.Instance is CrdGrpFullName)
					{
						CrdGrpFullName crd = context.Instance as CrdGrpFullName;
						val = crd.CardGroupName;
						
						FldControlUtil.PopupListBox listBox = new FldControlUtil.PopupListBox(wfes);
						listBox.Location = new System.Drawing.Point(0, 0);
						listBox.Name = "listBox";
						listBox.Size = new System.Drawing.Size(168, 186);
						listBox.TabIndex = 1;
						listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
						listBox.Sorted = true;

						// With no card name, or a name not found, the list stays empty, and the
						// editor can only return the current group name.
						Card c = ((crd.CardName == String.Empty) ? null : app.Cards[crd.CardName]);
						
						if (c != null)
						{
							FillCardGroupNames(c.ChildCardGroups, listBox);
						}
						
						wfes.DropDownControl(listBox);

						if (listBox.SelectedItem != null)
						{
							string str = listBox.SelectedItem as string;
							val = str;
						}
						listBox.Dispose();
					}
				}
				
				if (val == null) 
				{
					val = base.EditValue(context, provider, value);
				}
				
				return val;
			}
			
			/// <summary>
			/// Walks the card group tree depth-first and adds every name; a group whose name begins
			/// with "$HIDE" is skipped together with its whole subtree, since recursion happens
			/// only inside the check.
			/// </summary>
			internal void FillCardGroupNames(CardGroups cgrps, FldControlUtil.PopupListBox listBox)
			{
				foreach (CardGroup cg in cgrps)
				{
					if (String.Compare(cg.Name, 0, "$HIDE", 0, 5) != 0)
					{
						listBox.Items.Add(cg.Name);
						FillCardGroupNames(cg.ChildCardGroups, listBox);
					}
				}
			}
		}


		/// <summary>
		/// Contract the modal editor relies on: the name pair to edit, a way to raise a
		/// component-change notification, and the Application to pick from.
		/// </summary>
		public interface ICrdGrpControl : ControlUtil.IRepControl
		{
			CrdGrpFullName CardGroupFullName
			{
				get; set;
			}

			void TriggerComponentChange();

			Application Application
			{
				get;
			}
		}

		/// <summary>
		/// Cached resolution of m_crdGrpFullName; null means not yet resolved or invalidated.
		/// </summary>
		protected CardGroup m_cgrp;
		protected GroupInstance m_ginst;
		protected CrdGrpFullName m_crdGrpFullName;
	}


	/// <summary>
	/// Value type for the card and group name pair; the converter attribute lets the property grid
	/// expand it and the designer serialize it.
	/// </summary>
	[TypeConverter(typeof(CrdGrpFullNameConverter))]
	public class CrdGrpFullName
	{
		/// <summary>
		/// Both names are upper-cased and null becomes "", so the stored values are never null and
		/// lookups use upper-case names.
		/// </summary>
		public CrdGrpFullName(string strCrdName, string strCrdGrpName)
		{
			m_strCrdName = (strCrdName == null) ? "" : strCrdName.ToUpper();
			m_strCrdGrpName = (strCrdGrpName == null) ? "" : strCrdGrpName.ToUpper();
		}

		public CrdGrpFullName() :
			this("", "")
		{
		}

		[Description("Name of the card")]
		[Editor(typeof(CrdGrpControlUtil.CardNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string CardName
		{
			get 
			{ 
				return m_strCrdName;
			}

			set
			{
				m_strCrdName = (value == null) ? "" : value.ToUpper();
			}
		}
            
		[Description("Name of the card group")]
		[Editor(typeof(CrdGrpControlUtil.CardGroupNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string CardGroupName
		{
			get 
			{ 
				return m_strCrdGrpName;
			}

			set
			{
				m_strCrdGrpName = (value == null) ? "" : value.ToUpper();
			}
		}


		/// <summary>
		/// Converts between CrdGrpFullName and "CARD.GROUP" text, and produces the constructor call
		/// the designer writes into generated code.
		/// </summary>
		public class CrdGrpFullNameConverter : TypeConverter
		{
			public override Boolean CanConvertFrom(ITypeDescriptorContext ctx, Type typeSource)
			{
				Boolean bConv = ((typeSource == typeof(string)) || base.CanConvertFrom(ctx, typeSource));
				return bConv;
			}

			public override Boolean CanConvertTo(ITypeDescriptorContext ctx, Type typeDestination)
			{
				Boolean bConv;
				if (typeDestination == typeof(InstanceDescriptor))
				{
					bConv = true;
				} 
				else
				{
					bConv = base.CanConvertTo(ctx, typeDestination);
				}

				return bConv;
			}

			/// <summary>
			/// Null or empty text yields an empty pair; for example "orders.lines" splits into two
			/// parts and becomes CardName "ORDERS", CardGroupName "LINES".
			/// </summary>
			public override Object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo cultureInfo, Object val)
			{
				Object obj;
				if (val == null)
				{
					obj = new CrdGrpFullName();
				}
				else
				{
					if (val.GetType() == typeof(String))
					{
						string str = val as String;
						if (str != null && str.Length != 0)
						{
							string[] arrStr = str.Split(new Char[] {'.'});
							// Exactly one dot is required: "a.b.c" gives three parts and "abc"
							// gives one, and both throw.
							if (arrStr.Length != 2)
								throw new ArgumentException("Invalid object", "value");
							obj = new CrdGrpFullName(arrStr[0], arrStr[1]);
						}
						else
						{
							obj = new CrdGrpFullName();
						}
					}
					else
					{
						obj = base.ConvertFrom(ctx, cultureInfo, val);
					}
				}
				return obj;
			}

			public override Object ConvertTo(ITypeDescriptorContext ctx, CultureInfo cultureInfo, Object val, Type typeDestination) 
			{
				if (typeDestination == null) 
				{
					throw new ArgumentNullException("destinationType");
				}
				
				Object obj;

				// Null converts to "" whatever the destination type.
				if (val == null)
				{
					obj = "";
				}
				else
				{
					// The exact type is checked, so a subclass instance is also rejected.
					if (val.GetType() != typeof(CrdGrpFullName))
						throw new ArgumentException("Invalid object", "value");
		            
					if (typeDestination == typeof(String))
					{
						CrdGrpFullName crd = (CrdGrpFullName) val;
						// The reverse of ConvertFrom: CardName "ORDERS" with CardGroupName "LINES"
						// gives "ORDERS.LINES"; an empty pair gives ".", which ConvertFrom splits
						// into two empty names.
						obj = crd.CardName + "." + crd.CardGroupName;
					}
					else if (typeDestination == typeof(InstanceDescriptor))
					{
						CrdGrpFullName crd = (CrdGrpFullName) val;
						// Construct the member descriptor for the constructor.
						Type[] argsStr = {typeof(String), typeof(String)};
						// Points at the two-string constructor, so the designer writes a call with
						// the two current names as arguments.
						ConstructorInfo ctor = crd.GetType().GetConstructor(argsStr);

						ArrayList arrArgs = new ArrayList(2);
						arrArgs.Add(crd.CardName);
						arrArgs.Add(crd.CardGroupName);

						obj = new InstanceDescriptor(ctor, arrArgs);
					}
					else
					{
						obj = base.ConvertTo(ctx, cultureInfo, val, typeDestination);
					}
				}

				return obj;
			}

			public override Object CreateInstance(ITypeDescriptorContext ctx, IDictionary propValues) 
			{
				// Used when the property grid rebuilds the value from its sub-properties; a
				// missing or non-string entry becomes "" through the constructor.
				Object obj = new CrdGrpFullName(propValues["CardName"] as String, propValues["CardGroupName"] as String);

				return obj;
			}

			public override Boolean GetCreateInstanceSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext ctx, Object val, Attribute[] attributes)
			{
				PropertyDescriptorCollection propCol = TypeDescriptor.GetProperties(typeof(CrdGrpFullName), attributes);
				
				string[] arrProps = new string[2];
				arrProps[0] = "CardName";
				arrProps[1] = "CardGroupName";
				
				// Sorting by this list makes the grid show CardName above CardGroupName.
				propCol = propCol.Sort(arrProps);
				
				return propCol;
			}

			public override Boolean GetPropertiesSupported(ITypeDescriptorContext context) 
			{
				return true;
			}
		}

		private string m_strCrdName;
		private string m_strCrdGrpName;
	}


	/// <summary>
	/// Describes a delete of one keyed row: a main table, child tables deleted before it, and
	/// referencing tables checked first by IsAnyReference. m_strPKVal is the shared WHERE clause on
	/// alias B used by every statement.
	/// </summary>
	public class DeleteReference
	{
		public DeleteReference() 
		{
		}

		/// <summary>
		/// Builds the key condition from column names with numbered parameters; for {"ID","SEQ"} it
		/// is "B.ID = :PKVAL0 AND B.SEQ = :PKVAL1", and SetPKValues binds arrPKVal to those names
		/// by position.
		/// </summary>
		public DeleteReference(string strTableName, string[] arrPKColName, string[] arrPKVal) 
		{
			m_tableToDelete = new SCTableToDelete(strTableName, arrPKColName, arrPKVal);
			m_arrChildTableToDelete = new ArrayList();
			m_arrReference = new ArrayList();

			m_strPKVal = "";

			for (int i = 0; i < arrPKColName.Length; i++)
			{
				if (m_strPKVal.Length != 0)
				{
					m_strPKVal += " AND ";
				}
				m_strPKVal += "B." + arrPKColName[i] + " = :PKVAL" + i;
			}
		}

		/// <summary>
		/// Takes the card's first child card group as the root, its group as the main table and
		/// every descendant group as a child table; key parameters here are named after group and
		/// field, as ":GROUP.FIELD".
		/// </summary>
		public DeleteReference(CardInstance cinst)
		{
			CardGroup cgrpRoot = cinst.Card.ChildCardGroups[0];
			
			m_tableToDelete = BuildTableToDeleteFromGroup(cgrpRoot.Group);
			m_arrChildTableToDelete = new ArrayList();
			m_arrReference = new ArrayList();

			m_strPKVal = "";

			BuildChildFromCardGroup(cgrpRoot);

			foreach (Field fld in cgrpRoot.Group.Fields)
			{
				if (!fld.IsPrimaryKey)
				{
					continue;
				}
				if (m_strPKVal.Length != 0)
				{
					m_strPKVal += " AND ";
				}
				m_strPKVal += "B." + fld.ColName + " = :" + fld.Group.Name + "." + fld.Name;
			}
		}

		/// <summary>
		/// Text filled by IsAnyReference with the referencing rows found, or by
		/// DeleteTables(CardInstance) with the connection error.
		/// </summary>
		public string ApplicationErrorMessage
		{
			get { return m_strApplicationErrorMessage; }
			set { m_strApplicationErrorMessage = value; }
		}

		/// <summary>
		/// Two passes over the fields: one counts key fields, one fills the array, so the array
		/// length equals the key count. The table name is that of the last key field; with no key
		/// fields the result is "" and an empty array.
		/// </summary>
		private string GetGroupInfo(Group grp, out string[] arrPKColName)
		{
			string strTableName = "";
			int index = 0;
            
			foreach (Field fld in grp.Fields)
			{
				if (fld.IsPrimaryKey)
				{
					strTableName = fld.TableName;
					index ++;
				}
			}

			arrPKColName = new string[index];

			index = 0;
            
			foreach (Field fld in grp.Fields)
			{
				if (fld.IsPrimaryKey)
				{
					arrPKColName[index] = fld.ColName;
					index ++;
				}
			}

			return strTableName;
		}

		private SCTableToDelete BuildTableToDeleteFromGroup(Group grp)
		{
			string strTableName;
			string[] arrPKColName;
            
			strTableName = GetGroupInfo(grp, out arrPKColName);

			SCTableToDelete tableToDelete = new SCTableToDelete(strTableName, arrPKColName);

			return tableToDelete;
		}

		/// <summary>
		/// Adds all direct children before recursing into any of them, so each level's groups come
		/// ahead of their descendants in m_arrChildTableToDelete; DeleteTables relies on this order
		/// when it walks the list backwards.
		/// </summary>
		private void BuildChildFromCardGroup(CardGroup cgrp)
		{
			SCTableToDelete tableToDelete;

			foreach (CardGroup cg in cgrp.ChildCardGroups)
			{
				tableToDelete = BuildTableToDeleteFromGroup(cg.Group);
				m_arrChildTableToDelete.Add(tableToDelete);
			}

			foreach (CardGroup cg in cgrp.ChildCardGroups)
			{
				BuildChildFromCardGroup(cg);
			}
		}

		public void AddChildTableToDelete(string strTableName, string[] arrPKColName) 
		{
			SCTableToDelete tableToDelete = new SCTableToDelete(strTableName, arrPKColName);
			m_arrChildTableToDelete.Add(tableToDelete);
		}

		/// <summary>
		/// The referenced table must be the main table or an added child table, matched by name
		/// without case; the constructor call below throws when column counts disagree.
		/// </summary>
		public void AddTableReference(string strTableName, string strTableReferenced, string strColInfoKey, string[] arrRefCol) 
		{
			SCTableToDelete tableReferenced = null;

			if (strTableReferenced.ToUpper() == m_tableToDelete.m_strTableName.ToUpper())
			{
				tableReferenced = m_tableToDelete;
			}
			else
			{
				foreach (SCTableToDelete scTTD in m_arrChildTableToDelete)
				{
					if (strTableReferenced.ToUpper() == scTTD.m_strTableName.ToUpper())
					{
						tableReferenced = scTTD;
						break;
					}
				}

				if (tableReferenced == null)
					throw new ApplicationException("The table '" + strTableName + "' must be included in a table to be deleted!");
			}
			
			SCReference scarr = new SCReference(strTableName, tableReferenced, strColInfoKey, arrRefCol);

			m_arrReference.Add(scarr);
		}

		/// <summary>
		/// Runs one SELECT per registered reference and reports whether any returned a row; for
		/// example "SELECT A.LINE_NO FROM ORDER_LINE A,ORDERS B WHERE A.ORDER_ID = B.ID AND B.ID =
		/// :PKVAL0".
		/// </summary>
		public virtual bool IsAnyReference(Connection connection)
		{
			bool anytable = false;
			bool bFound;
			string strSQL = null;
			SqlCommand cmd = null;
			SqlCursor cur;

			// Resets the message before the loop, so it lists only what this call finds.
			ApplicationErrorMessage = "\n";

			foreach (SCReference sc in m_arrReference)
			{
				strSQL = "SELECT A." + sc.m_strColInfoKey + " FROM " +
						 sc.m_strTableName + " A," + sc.m_tableReferenced.m_strTableName + " B WHERE ";
				
				for (int i = 0, count = sc.m_arrRefCol.Length; i < count; i++)
				{
					// Reference columns pair with the referenced table's key columns by position,
					// each followed by " AND ", so m_strPKVal must be appended to complete the
					// clause.
					strSQL += "A." + sc.m_arrRefCol[i] + " = B." + sc.m_tableReferenced.m_arrPKColName[i] + " AND ";
				}

				strSQL += m_strPKVal;
				
				cmd = connection.SqlCommands.Open(strSQL, SqlOptimization.Fastest);
				using (cmd)
				{
					SetPKValues(cmd);
					// A non-zero return is an error and is raised with the connection's message.
					if (cmd.Execute() != 0)
						throw new Exception(connection.ErrorMessage);
				
			
					cur = cmd.SqlCursor;

					using (cur)
					{
						// Next() returning 0 means a row was read; the first row is already
						// consumed here, so the do-while appends it before reading on.
						bFound = (cur.Next() == 0);

						if (bFound)
						{
							ApplicationErrorMessage += "\nTable: " + sc.m_strTableName + "\n";

							do
							{
								ApplicationErrorMessage += "    " + cur.GetColumnValue(0) + "\n";
							}
							while (cur.Next() == 0);
						}

						anytable = (anytable || bFound);
					}
				}
			}
            
			return anytable;
		}

		private void DeleteThisTable(Connection connection, SCTableToDelete tableToDelete)
		{
			string strSQL;
			SqlCommand cmd = null;
			SqlCursor cur = null;

			// Every DELETE filters with the same key condition on alias B, so each child table
			// must have the key column names used in m_strPKVal.
			strSQL = "DELETE FROM " + tableToDelete.m_strTableName + " B WHERE " + m_strPKVal;
				
			cmd = connection.SqlCommands.Open(strSQL, SqlOptimization.Fastest);
			using (cmd)
			{
				SetPKValues(cmd);
				if (cmd.Execute(ref cur) != 0)
					throw new Exception(connection.ErrorMessage);
				
				if (cur != null)
					cur.Close();
			}
		}

		/// <summary>
		/// Binds values only when the object was built from explicit key values; parameters are
		/// named PKVAL0, PKVAL1 and so on, matching the first constructor, and bound as strings.
		/// </summary>
		private void SetPKValues(SqlCommand cmd)
		{
			if (m_tableToDelete.m_arrPKVal != null)
			{
				for (int i = 0, count = m_tableToDelete.m_arrPKVal.Length; i < count; i++)
				{
					cmd.SetParameterValue("PKVAL" + i, m_tableToDelete.m_arrPKVal[i], FieldType.sdFTString);
				}
			}
		}

		/// <summary>
		/// Hands the work to the card instance: a root group of type gtGROUP is deleted, any other
		/// root type is updated; a non-zero code is stored in ApplicationErrorMessage after the
		/// connection's message.
		/// </summary>
		public bool DeleteTables(CardInstance cinst)
		{
			bool bOK;
			int errorCode;
			
			if (cinst.RootGroupInstance.Type == GroupType.gtGROUP)
			{
				bOK = ((errorCode = cinst.DeleteFromDb()) == 0);
			}
			else
			{
				bOK = ((errorCode = cinst.UpdateToDb()) == 0);
			}

			if (!bOK)
			{
				ApplicationErrorMessage = cinst.Application.DataConnection.ErrorMessage + " " + errorCode;
			}

			return bOK;
		}

		/// <summary>
		/// Deletes child tables from the end of the list back to the start, so deeper descendants
		/// go first and the main table last.
		/// </summary>
		public void DeleteTables(Connection connection)
		{
			int count = m_arrChildTableToDelete.Count;

			for (int i = count - 1; i >= 0; i--)
			{
				DeleteThisTable(connection, (SCTableToDelete) m_arrChildTableToDelete[i]);
			}

			DeleteThisTable(connection, m_tableToDelete);
		}

		/// <summary>
		/// One table to delete: its name, its key columns in order and, optionally, the key values
		/// to bind.
		/// </summary>
		private class SCTableToDelete
		{
			public SCTableToDelete(string strTableName, string[] arrPKColName) 
			{
				m_strTableName = strTableName;
				m_arrPKColName = arrPKColName;
			}

			public SCTableToDelete(string strTableName, string[] arrPKColName, string[] arrPKVal) 
			{
				m_strTableName = strTableName;
				m_arrPKColName = arrPKColName;
				m_arrPKVal = arrPKVal;
			}

			public string m_strTableName;
			public string[] m_arrPKColName;
			public string[] m_arrPKVal;
		}

		private class SCReference
		{
			public SCReference(string strTableName, SCTableToDelete tableReferenced, string strColInfoKey, string[] arrRefCol) 
			{
				m_strTableName = strTableName;
				m_tableReferenced = tableReferenced;
				m_strColInfoKey = strColInfoKey;
				// A null column list means the referencing table uses the same column names as the
				// referenced key.
				m_arrRefCol = (arrRefCol != null) ? arrRefCol : tableReferenced.m_arrPKColName;

				if (m_arrRefCol.Length != tableReferenced.m_arrPKColName.Length)
					throw new ApplicationException("The number of pointing column must be the same as the number of primary key column in the referenced table");
			}

			public string m_strTableName;
			public SCTableToDelete m_tableReferenced;
			public string m_strColInfoKey;
			public string[] m_arrRefCol;
		}

		private SCTableToDelete m_tableToDelete;
		/// <summary>
		/// Shared WHERE fragment on alias B, built once by the constructor and appended to every
		/// SELECT and DELETE.
		/// </summary>
		private string m_strPKVal;
		/// <summary>
		/// Child tables in build order; DeleteTables processes it in reverse.
		/// </summary>
		private ArrayList m_arrChildTableToDelete;
		private ArrayList m_arrReference;
		private string m_strApplicationErrorMessage;
	}
}
