/*
 * Saves Windows Forms window placement and control layout in an XML document, and restores them
 * from it. The document is loaded from a file or a TextReader and written back with SaveToFile or
 * SaveToWriter. RegisterForm hooks a form's events: Load restores its state, LocationChanged and
 * Resize track its normal bounds, Closing writes its element, and Closed unregisters it. Each form
 * maps to a "FORM"+name element under the root, and child controls nest as "CTL"+name elements.
 * Those elements hold DataGrid column widths or Panel bounds, or are handed to an IUIConfiguration
 * control. Closing the AttachedForm writes the whole document to the file.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Collections;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Utility class for serializing/deserializing
	/// the configuration of the UIs
	/// </summary>

	public class UIConfigurationHelper
	{
		/// <summary>
		/// Path used by LoadFromFile and SaveToFile; null when the helper was built from a reader.
		/// </summary>
		string m_strFileName;
		/// <summary>
		/// When true, LoadFormPosState restores bounds but not the maximized or minimized state.
		/// </summary>
		bool m_bDoNotLoadWindowState;
		XmlDocument m_xmlDoc;
		Form m_frmFather;
		/// <summary>
		/// Maps each registered Form to its RegistredForm record; lookups use the form reference as
		/// key.
		/// </summary>
		Hashtable m_hashRegistredForm;

		/// <summary>
		/// Last bounds the form had while in Normal state, so a form closed while maximized still
		/// saves its restored size and position.
		/// </summary>
		class RegistredForm
		{
			public Point m_ptsNorLocation;
			public Size  m_sizeNorSize;
		}

		/// <summary>
		/// Reader content is loaded first, then the file if a name is given. If neither produced
		/// any node, an empty "REP" root is added so that DocumentElement is available to FindNode.
		/// </summary>
		private UIConfigurationHelper(string strFileName, TextReader textReader)
		{
			m_strFileName = strFileName;
			m_bDoNotLoadWindowState = false;
			m_frmFather = null;
			m_hashRegistredForm = new Hashtable();
			m_xmlDoc = new XmlDocument();
			if (textReader != null)
			{
				LoadFromStream(textReader);
			}
			if (strFileName != null && strFileName != "")
			{
				LoadFromFile();
			}
			if (m_xmlDoc.ChildNodes.Count == 0)
			{
				XmlNode xmlNodeRoot = m_xmlDoc.CreateNode(XmlNodeType.Element, "REP", "");
				if (xmlNodeRoot != null)
				{
					m_xmlDoc.AppendChild(xmlNodeRoot);
				}
			}
		}

		public UIConfigurationHelper(string strFileName)
			: this(strFileName, null)
		{}

		public UIConfigurationHelper (TextReader reader)
			: this(null, reader)
		{}

		public bool DoNotLoadWindowState
		{
			get
			{
				return m_bDoNotLoadWindowState;
			}
			set
			{
				m_bDoNotLoadWindowState = value;
			}
		}

		public XmlDocument XmlDocument
		{
			get
			{
				return m_xmlDoc;
			}
		}

		/// <summary>
		/// Unhooks Closed from the previous form before hooking the new one, so only the current
		/// form triggers SaveToFile; assigning the same form does nothing and avoids a second
		/// subscription.
		/// </summary>
		public Form AttachedForm
		{
			get
			{
				return m_frmFather;
			}
			set
			{
				if (m_frmFather != value)
				{
					if (m_frmFather != null)
					{
						m_frmFather.Closed -= new EventHandler(m_frmFather_Closed);
					}
					m_frmFather = value;
					if (m_frmFather != null)
					{
						m_frmFather.Closed += new EventHandler(m_frmFather_Closed);
					}
				}
			}
		}

		/// <summary>
		/// Starts the normal bounds at the form's current values. Must be called before the form's
		/// Load event fires for stored state to be applied. Hashtable.Add throws if the same form
		/// is registered twice.
		/// </summary>
		public virtual void RegisterForm(Form frm)
		{
			RegistredForm rf = new RegistredForm();
			rf.m_ptsNorLocation = frm.Location;
			rf.m_sizeNorSize = frm.Size;
			frm.Load += new EventHandler(RegistredForm_Load);
			frm.Closing += new System.ComponentModel.CancelEventHandler(RegistredForm_Closing);
			frm.Closed += new EventHandler(RegistredForm_Closed);
			frm.LocationChanged += new EventHandler(RegistredForm_PosSizeChanged);
			frm.Resize += new EventHandler(RegistredForm_PosSizeChanged);
			m_hashRegistredForm.Add(frm, rf);
		}

		/// <summary>
		/// Removing handlers through new delegate instances works because delegates compare equal
		/// when target and method match.
		/// </summary>
		protected virtual void UnregisterForm(Form frm)
		{
			m_hashRegistredForm.Remove(frm);
			frm.Load -= new EventHandler(RegistredForm_Load);
			frm.Closing -= new System.ComponentModel.CancelEventHandler(RegistredForm_Closing);
			frm.Closed -= new EventHandler(RegistredForm_Closed);
			frm.LocationChanged -= new EventHandler(RegistredForm_PosSizeChanged);
			frm.Resize -= new EventHandler(RegistredForm_PosSizeChanged);
		}

		/// <summary>
		/// A missing file or a parse error leaves the document as it was; the constructor then
		/// supplies the root if it is still empty.
		/// </summary>
		private void LoadFromFile()
		{
			try
			{
				if (System.IO.File.Exists(m_strFileName))
				{
					m_xmlDoc.Load(m_strFileName);
				}
			}
			catch(Exception)
			{
				//swallow
			}
		}

		private void LoadFromStream(TextReader reader)
		{
			try
			{
				m_xmlDoc.Load(reader);
			}
			catch(Exception)
			{
				//swallow
			}
		}

		/// <summary>
		/// Any exception is turned into a false result instead of propagating.
		/// </summary>
		public bool SaveToFile()
		{
			bool bRet = true;
			try
			{
				m_xmlDoc.Save(m_strFileName);
			}
			catch(Exception)
			{
				//swallow
				bRet = false;
			}
			return bRet;
		}

		public bool SaveToWriter(TextWriter writer)
		{
			bool bRet = true;
			try
			{
				m_xmlDoc.Save(writer);
			}
			catch(Exception)
			{
				//swallow
				bRet = false;
			}
			return bRet;
		}

		/// <summary>
		/// Case-insensitive: both names are uppercased. Returns the first match, or null when the
		/// attribute is absent.
		/// </summary>
		public string GetNodeAttribute(XmlNode node, string strName)
		{
			string strRet = null;
			strName = strName.ToUpper();
			foreach (XmlAttribute attr in node.Attributes)
			{
				if (attr.Name.ToUpper() == strName)
				{
					strRet = attr.Value;
					break;
				}
			}

			return strRet;
		}

		/// <summary>
		/// Booleans are stored as integers, and any nonzero value is true: "1" gives true, "0"
		/// gives false, and "yes" fails to parse and gives the default.
		/// </summary>
		public bool GetNodeAttribute(XmlNode node, string strName, bool bDefaultValue)
		{
			bool bRet = bDefaultValue;
			string str;

			str = GetNodeAttribute(node, strName);
			if (str != null && str.Length != 0)
			{
				try
				{
					bRet = (int.Parse(str) != 0);
				}
				catch
				{
					//swallow
				}
			}
			return bRet;
		}

		/// <summary>
		/// Empty, non-numeric or out-of-range text gives the default; "12a" returns iDefaultValue.
		/// </summary>
		public int GetNodeAttribute(XmlNode node, string strName, int iDefaultValue)
		{
			int iRet = iDefaultValue;
			string str;

			str = GetNodeAttribute(node, strName);
			if (str != null && str.Length != 0)
			{
				try
				{
					iRet = int.Parse(str);
				}
				catch
				{
					//swallow
				}
			}
			return iRet;
		}

		/// <summary>
		/// An existing attribute keeps its original spelling, found case-insensitively. A new one
		/// is created with the uppercased name, so all attributes this helper adds are uppercase.
		/// </summary>
		public void SetNodeAttribute(XmlNode node, string strName, string strVal)
		{
			bool bFound = false;

			strName = strName.ToUpper();

			foreach (XmlAttribute attr in node.Attributes)
			{
				if (attr.Name.ToUpper() == strName)
				{
					attr.Value = strVal;
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				XmlAttribute attr = m_xmlDoc.CreateAttribute(strName);
				attr.Value = strVal;
				node.Attributes.Append(attr);
			}
		}

		public void SetNodeAttribute(XmlNode node, string strName, bool bVal)
		{
			SetNodeAttribute(node, strName, (bVal ? "1":"0"));
		}

		public void SetNodeAttribute(XmlNode node, string strName, int iVal)
		{
			SetNodeAttribute(node, strName, iVal.ToString());
		}

		/// <summary>
		/// A null node searches the root's children. If no child matches, an uppercase-named
		/// element is created and appended, so a non-null node is returned whenever the document
		/// exists. Even a load call can add empty elements.
		/// </summary>
		public XmlNode FindNode(XmlNode node, string strName)
		{
			XmlNode retNode = null;

			if (m_xmlDoc != null)
			{
				strName = strName.ToUpper();
				XmlNodeList nodeList = node == null ? m_xmlDoc.DocumentElement.ChildNodes : node.ChildNodes;
				foreach (XmlNode nodeChild in nodeList)
				{
					if (nodeChild.Name.ToUpper() == strName)
					{
						retNode = nodeChild;
						break;
					}
				}
				if (retNode == null)
				{
					retNode = m_xmlDoc.CreateNode(XmlNodeType.Element, strName, "");
					if (node == null)
					{
						m_xmlDoc.DocumentElement.AppendChild(retNode);
					}
					else
					{
						node.AppendChild(retNode);
					}
				}
			}
			return retNode;
		}
		
		/// <summary>
		/// The element name is compared case-insensitively and the attribute value exactly. A null
		/// strAttrValue matches elements that lack the attribute. Without bCreateIfNotFound a miss
		/// returns null.
		/// </summary>
		public XmlNode FindNodeUsingAttribute(XmlNode node, string strName, string strAttrName, string strAttrValue, bool bCreateIfNotFound)
		{
			XmlNode retNode = null;

			if (m_xmlDoc != null)
			{
				strName = strName.ToUpper();
				XmlNodeList nodeList = node == null ? m_xmlDoc.DocumentElement.ChildNodes : node.ChildNodes;
				foreach (XmlNode nodeChild in nodeList)
				{
					if (nodeChild.Name.ToUpper() == strName && GetNodeAttribute(nodeChild, strAttrName) == strAttrValue)
					{
						retNode = nodeChild;
						break;
					}
				}
				if (retNode == null && bCreateIfNotFound)
				{
					retNode = m_xmlDoc.CreateNode(XmlNodeType.Element, strName, "");
					SetNodeAttribute(retNode, strAttrName, strAttrValue);
					if (node == null)
					{
						m_xmlDoc.DocumentElement.AppendChild(retNode);
					}
					else
					{
						node.AppendChild(retNode);
					}
				}
			}
			return retNode;
		}

		/// <summary>
		/// Applied only to nodes marked VERSION "1". Table and column elements are keyed by
		/// MappingName, and a width that fails to parse is skipped.
		/// </summary>
		private void LoadGridState(XmlNode node, System.Windows.Forms.DataGrid dataGrid)
		{
			string strVersion = GetNodeAttribute(node, "VERSION");
			if (strVersion != null && strVersion == "1")
			{
				foreach (DataGridTableStyle tableStyle in dataGrid.TableStyles)
				{
					XmlNode nodeTableStyle = FindNode(node, tableStyle.MappingName);

					foreach (DataGridColumnStyle columnStyle in tableStyle.GridColumnStyles)
					{
						XmlNode nodeColumnStyle = FindNode(nodeTableStyle, columnStyle.MappingName);
						string strVal = GetNodeAttribute(nodeColumnStyle, "WIDTH");
						if (strVal != null)
						{
							try
							{
								columnStyle.Width = int.Parse(strVal);
							}
							catch(Exception)
							{
								//swallow
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each bound keeps its current value when the attribute is missing or not an integer.
		/// </summary>
		private void LoadPanelState(XmlNode node, Panel panel)
		{
			string strVersion = GetNodeAttribute(node, "VERSION");
			if (strVersion != null && strVersion == "1")
			{
				panel.Left = GetNodeAttribute(node, "LEFT", panel.Left);
				panel.Top = GetNodeAttribute(node, "TOP", panel.Top);
				panel.Width = GetNodeAttribute(node, "WIDTH", panel.Width);
				panel.Height = GetNodeAttribute(node, "HEIGHT", panel.Height);
			}
		}

		/// <summary>
		/// Controls that IsControlSerializable rejects are skipped with their whole subtree.
		/// Children are looked up under this control's own "CTL" element, which mirrors the nesting
		/// SaveControlState writes.
		/// </summary>
		public virtual void LoadControlState(XmlNode node, Control ctl)
		{
			if (IsControlSerializable(ctl))
			{
				if (ctl is IUIConfiguration)
				{
					IUIConfiguration uiConfig = (IUIConfiguration) ctl;
					XmlNode nodeCtl = FindNode(node, "CTL" + ctl.Name);
					uiConfig.LoadState(this, nodeCtl);
				}
				else if (ctl is System.Windows.Forms.DataGrid)
				{
					XmlNode nodeCtl = FindNode(node, "CTL" + ctl.Name);
					LoadGridState(nodeCtl, (System.Windows.Forms.DataGrid) ctl);
				}
				else if (ctl is System.Windows.Forms.Panel)
				{
					XmlNode nodeCtl = FindNode(node, "CTL" + ctl.Name);
					LoadPanelState(nodeCtl, (System.Windows.Forms.Panel) ctl);
				}

				foreach (Control ctlChild in ctl.Controls)
				{
					// FindNode returns the same element on every call, so each child sees the
					// parent's existing node.
					LoadControlState(FindNode(node, "CTL" + ctl.Name), ctlChild);
				}
			}
		}

		public virtual void LoadFormWindowState(Form frm)
		{
			XmlNode node = FindNode(null, "FORM" + frm.Name);

			LoadFormWindowState(frm, node);
		}

		/// <summary>
		/// WINDOWSTATE holds the integer value of FormWindowState, so "2" gives Maximized.
		/// Assignment is skipped when the form is already in that state.
		/// </summary>
		protected virtual void LoadFormWindowState(Form frm, XmlNode node)
		{
			string strTemp;

			FormWindowState windowState = FormWindowState.Normal;
			try
			{
				strTemp = GetNodeAttribute(node, "WINDOWSTATE");
				if (strTemp != null && strTemp != String.Empty)
				{
					windowState = (FormWindowState)int.Parse(strTemp);
					if (frm.WindowState != windowState)
					{
						frm.WindowState = windowState;
					}
				}
			}
			catch(Exception)
			{
				//swallow
			}
		}

		/// <summary>
		/// Missing attributes fall back to 0, 0, 100 and 100. A parse error stops reading the rest,
		/// so LEFT="10" with TOP="x" yields left 10, top 0, width 100 and height 100.
		/// </summary>
		public virtual void LoadFormPosState(Form frm, XmlNode node, out Point ptsNorLocation, out Size sizeNorSize)
		{
			string strTemp;
			int iLeft = 0;
			int iTop = 0;
			int iWidth = 100;
			int iHeight = 100;

			ptsNorLocation = frm.Location;
			sizeNorSize = frm.Size;

			try
			{
				strTemp = GetNodeAttribute(node, "LEFT");
				if (strTemp != null)
				{
					iLeft = int.Parse(strTemp);
				}
				strTemp = GetNodeAttribute(node, "TOP");
				if (strTemp != null)
				{
					iTop = int.Parse(strTemp);
				}
				strTemp = GetNodeAttribute(node, "WIDTH");
				if (strTemp != null)
				{
					iWidth = int.Parse(strTemp);
				}
				strTemp = GetNodeAttribute(node, "HEIGHT");
				if (strTemp != null)
				{
					iHeight = int.Parse(strTemp);
				}
			}
			catch(Exception)
			{
				//swallow
			}
			
			ptsNorLocation = frm.Location;
			sizeNorSize = frm.Size;

			frm.Left = iLeft;
			frm.Top = iTop;
			frm.Width = iWidth;
			frm.Height = iHeight;

			// Read back after assignment, so the outputs hold the bounds the form actually
			// accepted.
			ptsNorLocation = frm.Location;
			sizeNorSize = frm.Size;

			// Window state comes after the normal bounds, so maximizing does not overwrite the
			// normal bounds just recorded.
			if (!DoNotLoadWindowState)
			{
				LoadFormWindowState(frm, node);
			}
		}

		/// <summary>
		/// Position is restored only for registered forms whose element has VERSION "1".
		/// IUIConfiguration state and child controls are loaded either way.
		/// </summary>
		public virtual void LoadFormState(Form frm)
		{
			XmlNode node = FindNode(null, "FORM" + frm.Name);

			if (m_hashRegistredForm.ContainsKey(frm))
			{
				string strTemp;
				RegistredForm rf = m_hashRegistredForm[frm] as RegistredForm;

				strTemp = GetNodeAttribute(node, "VERSION");
				if (strTemp != null && strTemp == "1")
				{
					LoadFormPosState(frm, node, out rf.m_ptsNorLocation, out rf.m_sizeNorSize);
				}
			}
			if (frm is IUIConfiguration)
			{
				IUIConfiguration uiConfig = (IUIConfiguration) frm;
				uiConfig.LoadState(this, node);
			}

			foreach (Control ctlChild in frm.Controls)
			{
				LoadControlState(node, ctlChild);
			}
		}

		/// <summary>
		/// Clears the element's attributes and children first, so columns that no longer exist are
		/// not kept.
		/// </summary>
		private void SaveGridState(XmlNode node, System.Windows.Forms.DataGrid dataGrid)
		{
			node.RemoveAll();
			SetNodeAttribute(node, "VERSION", "1");
			foreach (DataGridTableStyle tableStyle in dataGrid.TableStyles)
			{
				XmlNode nodeTableStyle = FindNode(node, tableStyle.MappingName);

				foreach (DataGridColumnStyle columnStyle in tableStyle.GridColumnStyles)
				{
					XmlNode nodeColumnStyle = FindNode(nodeTableStyle, columnStyle.MappingName);
					SetNodeAttribute(nodeColumnStyle, "WIDTH", columnStyle.Width.ToString());
				}
			}
		}

		private void SavePanelState(XmlNode node, Panel panel)
		{
			node.RemoveAll();
			SetNodeAttribute(node, "VERSION", "1");
			SetNodeAttribute(node, "LEFT", panel.Left);
			SetNodeAttribute(node, "TOP", panel.Top);
			SetNodeAttribute(node, "WIDTH", panel.Width);
			SetNodeAttribute(node, "HEIGHT", panel.Height);

		}

		/// <summary>
		/// Any control with children qualifies, so the recursion reaches grids and panels nested in
		/// plain containers.
		/// </summary>
		protected virtual bool IsControlSerializable(Control ctl)
		{
			return ctl is IUIConfiguration || ctl is System.Windows.Forms.DataGrid || ctl is System.Windows.Forms.Panel || 
				ctl.Controls.Count > 0;
		}

		/// <summary>
		/// An IUIConfiguration control gets its element without it being cleared first, and writes
		/// what it needs into it.
		/// </summary>
		public virtual void SaveControlState(XmlNode node, Control ctl)
		{
			XmlNode nodeCtl = null;
			
			if (IsControlSerializable(ctl))
			{
				nodeCtl = FindNode(node, "CTL" + ctl.Name);
				if (ctl is IUIConfiguration)
				{
					IUIConfiguration uiConfig = (IUIConfiguration) ctl;
					uiConfig.SaveState(this, nodeCtl);
				}
				else if (ctl is System.Windows.Forms.DataGrid)
				{
					SaveGridState(nodeCtl, (System.Windows.Forms.DataGrid) ctl);
				}
				else if (ctl is System.Windows.Forms.Panel)
				{
					SavePanelState(nodeCtl, (System.Windows.Forms.Panel) ctl);
				}
				foreach (Control ctlChild in ctl.Controls)
				{
					SaveControlState(nodeCtl, ctlChild);
				}
			}
		}

		/// <summary>
		/// Window state is taken from the form's current value, but bounds come from the tracked
		/// normal values passed in.
		/// </summary>
		public virtual void SaveFormPosState(Form frm, XmlNode node, Point ptsNorLocation, Size sizeNorSize)
		{
			SetNodeAttribute(node, "WINDOWSTATE", ((int) frm.WindowState).ToString());
			SetNodeAttribute(node, "WIDTH", sizeNorSize.Width.ToString());
			SetNodeAttribute(node, "HEIGHT", sizeNorSize.Height.ToString());
			SetNodeAttribute(node, "LEFT", ptsNorLocation.X.ToString());
			SetNodeAttribute(node, "TOP", ptsNorLocation.Y.ToString());
		}

		public virtual void SaveFormState(Form frm)
		{
			// RemoveAll also drops VERSION, so an unregistered form is saved without it and
			// LoadFormState will not reposition it later.
			XmlNode node = FindNode(null, "FORM" + frm.Name);

			node.RemoveAll();

			if (m_hashRegistredForm.ContainsKey(frm))
			{
				RegistredForm rf = m_hashRegistredForm[frm] as RegistredForm;
				SetNodeAttribute(node, "VERSION", "1");
				SaveFormPosState(frm, node, rf.m_ptsNorLocation, rf.m_sizeNorSize);
			}
		
			if (frm is IUIConfiguration)
			{
				IUIConfiguration uiConfig = (IUIConfiguration) frm;
				uiConfig.SaveState(this, node);
			}

			foreach (Control ctlChild in frm.Controls)
			{
				SaveControlState(node, ctlChild);
			}
		}

		private void RegistredForm_Load(object sender, EventArgs e)
		{
			LoadFormState(sender as Form);
		}
		/// <summary>
		/// Updates happen only in Normal state, so moves and resizes while maximized or minimized
		/// leave the remembered bounds unchanged.
		/// </summary>
		private void RegistredForm_PosSizeChanged(object sender, EventArgs e)
		{
			Form frm = sender as Form;
			if (frm.WindowState == FormWindowState.Normal)
			{
				if (m_hashRegistredForm.ContainsKey(frm))
				{
					RegistredForm rf = m_hashRegistredForm[frm] as RegistredForm;
					rf.m_ptsNorLocation = frm.Location;
					rf.m_sizeNorSize = frm.Size;
				}
			}
		}

		private void RegistredForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Nothing is saved if an earlier Closing handler has already cancelled the close.
			if (!e.Cancel)
			{
				SaveFormState(sender as Form);
			}
		}

		private void RegistredForm_Closed(object sender, EventArgs e)
		{
			UnregisterForm(sender as Form);
		}

		/// <summary>
		/// Writes the whole document to m_strFileName when the attached form closes; a failure is
		/// only reported by SaveToFile's ignored return value.
		/// </summary>
		private void m_frmFather_Closed(object sender, EventArgs e)
		{
			SaveToFile();
		}
	}
}
