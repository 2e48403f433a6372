/*
 * Presents one bookmarked line of a group instance as a bindable row. The indexer reads field
 * values by bookmark, and it writes them only after moving the group instance cursor onto that
 * line. Data binding drives the IEditableObject calls. BeginEdit turns on edit mode, and the first
 * write in edit mode snapshots field states into an EditInfo. EndEdit checks the parent's line
 * validity against the collected field errors. CancelEdit either removes a pending new row or
 * restores the snapshot. The IDataErrorInfo members report the errors stored in that EditInfo, and
 * property descriptors come from the parent data source.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace DalteRia.Toolkit
{
	///<summary>System.Data.DataRow implementation whose source is DalteRia group instance</summary>
	public class DataRowGInst :  ICustomTypeDescriptor, IEditableObject, IDataErrorInfo
	{
    /// <summary>
    /// Snapshot and error store for one edit session; it exists only from the first write in edit
    /// mode until EndEdit or CancelEdit.
    /// </summary>
    private class EditInfo
    {
      /// <summary>
      /// Original value per field, indexed like the parent's Fields; null means that field was not
      /// written during this edit.
      /// </summary>
      public String[]     m_arrOriFldVal;
      /// <summary>
      /// Bit flags per field: 1 means the field was valid and 2 means it was changed, so a valid,
      /// changed field stores 3.
      /// </summary>
      public int[]        m_arrOriFldState;
      public LineState    m_eOriLineState;
      /// <summary>
      /// Maps a field name to the error message for a field that failed character validation.
      /// </summary>
      public Hashtable m_hashFldInError;
      public String       m_strLineErr;
    };
    
    ///<summary>Reference to parent data source</summary>
		private DataSourceGInst m_father;

    ///<summary>DalteRia group instance line bookmark</summary>
    private int             m_iBmk;

    ///<summary>Edit mode indicator</summary>
	  private bool            m_bBeginEdit;

    /// <summary>
    /// Stays null until AllocEditInfo runs, so a null here means there is nothing to undo or
    /// report.
    /// </summary>
    private EditInfo        m_editInfo;

    ///<summary>Private constructor. Use DataSourceGInst.this[...] instead</summary>
    internal DataRowGInst(DataSourceGInst father, int iBmk)
		{
			m_father = father;
      m_iBmk = iBmk;
      m_bBeginEdit = false;
      m_editInfo = null;
		}

    /// <summary>Move DalteRia group instance cursor on the current line of this data object</summary>
    private void SelectThisLine()
    {
      GroupInstance ginst = this.GroupInstance;
      int           iCrtLine;

      // The bookmark is turned into a line number before any activation or selection change.
      iCrtLine = ginst.LineFromBookmark(m_iBmk); 
            
      if (!ginst.IsActive)
      {
        ginst.Select(false, false);
      }

      // The line is reselected only when the cursor is elsewhere.
      if (ginst.CurrentLine != iCrtLine)
      {
        ginst.SelectLine(iCrtLine, true, true);
      }
    }

    ///<summary>Reference to DalteRia group instance</summary>
		public GroupInstance GroupInstance
		{
			get
			{
				return m_father.GroupInstance;
			}
		}

		///<summary>Line bookmark</summary>
		public int Bookmark
		{
			get
			{
				return m_iBmk;
			}
		}

    #region Edit mode implementation utility methods

    private void AllocEditInfo()
    {
      GroupInstance ginst = this.GroupInstance;
      int 					iIdx, iLen;
			Field					fld;
      Field[]       arrFld = m_father.Fields;

      iLen = arrFld.Length;

      m_editInfo = new EditInfo();
      m_editInfo.m_arrOriFldState = new int[iLen];
      m_editInfo.m_arrOriFldVal = new string[iLen];
      // The line state is captured at the first write in edit mode, not at BeginEdit.
      m_editInfo.m_eOriLineState = ginst.LineState;
      m_editInfo.m_hashFldInError = new Hashtable(iLen);
      m_editInfo.m_strLineErr = "";

	    for (iIdx = 0; iIdx < iLen; iIdx++)
	    {
		    fld = arrFld[iIdx];
        m_editInfo.m_arrOriFldState[iIdx] = (fld.IsValid ? 1 : 0) + (fld.IsChanged ? 2 : 0);
	    }
    }

    /// <summary>Undo all changes in the current data row</summary>
	  private void UndoChanged()
	  {
      GroupInstance ginst = this.GroupInstance;
		  int 					  iIdx, iLen, iOldState;
		  Field					  fld;
      Field[]         arrFld = m_father.Fields;
      string          strVal;

      iLen = arrFld.Length;
    		
      for (iIdx = 0; iIdx < iLen; iIdx++)
      {
			  strVal = m_editInfo.m_arrOriFldVal[iIdx];

        // Only fields written during this edit are restored; every other field keeps its current
        // value.
        if(strVal != null) // modified at least onece
        {
          iOldState = m_editInfo.m_arrOriFldState[iIdx];
          fld = arrFld[iIdx];
				  fld.ExtValue = strVal;
				  fld.IsValid = ((iOldState & 1) != 0);
				  fld.IsChanged = ((iOldState & 2) != 0);
        }
      } 

      // The line state is restored after the field values.
      ginst.LineState = m_editInfo.m_eOriLineState;
	  }

    /// <summary>Check each char and apply group input mask</summary>
	  bool ValidateChar(Field fld, String strVal)
	  {
      bool bRetVal = true;

      // Characters are checked only when the field has no output mask; with a mask, or with an
      // empty value, the result is true.
      if(fld.OutputMask == null || fld.OutputMask == string.Empty)
      {
        foreach(char ch in strVal)
        {      
          if(!fld.ValidateChar(ch))
          {
            bRetVal = false;
            break;
          }
        }
      }

      return bRetVal;
	  }

    #endregion

    ///<summary>Indexer to use instead of the old SCDataGridCell.GetValueForItem</summary>
    public object this[int iIndex]
		{
			get
			{
				string strVal = null;
        string strTmp;
        int iPos;
        GroupInstance ginst;
				Field[] flds = m_father.Fields;
				Field fld = flds[iIndex];
				ginst = m_father.GroupInstance;

				int iCrtLine = ginst.LineFromBookmark(m_iBmk);
				// The getter reads by bookmark without moving the cursor, unlike the setter.
				strVal = ginst.GetFieldValue(fld, iCrtLine, true);

        // With a choice list and ShowDescription set to Always, or to NotOnEdit outside edit mode,
        // the stored code is shown as its description when one is found and non-empty.
        if(fld.IsChoiceAvailable)
        {
          if(m_father.ShowDescription == DataSourceGInst.ShowDescriptionE.Always ||
            (m_father.ShowDescription == DataSourceGInst.ShowDescriptionE.NotOnEdit && !m_bBeginEdit))
          {
            iPos = fld.ChoiceList.FindCode(strVal);
            
            if (iPos != -1)
            {
              strTmp = fld.ChoiceList.GetDesc(iPos);
              
              if(strTmp != null && strTmp.Length > 0)
              {
                strVal = strTmp; // Changes the returned value only !!!!
              }
            }
          }
        }

				return strVal;
			}

			set
			{
        // ExtValue reads and writes below act on the current line, so this row's line is selected
        // first.
        SelectThisLine();
          
        GroupInstance ginst;
        Field[] flds = m_father.Fields;
        Field fld = flds[iIndex];
        string strVal, strOldVal;

        // A null value is written as an empty string.
        strVal = value != null ? value.ToString() : string.Empty;
        ginst = m_father.GroupInstance;

        if (m_bBeginEdit)
        {
          if(m_editInfo == null)
          {
            AllocEditInfo();
          }

          // Any earlier character error for this field is dropped, and the value is validated
          // again below.
          if (m_editInfo.m_hashFldInError.Contains(fld.Name))
          {
            m_editInfo.m_hashFldInError.Remove(fld.Name);
          }
        }
        
		    // A primary key can only be set while the line state is LS_NOTUSED. Otherwise the
		    // message is stored as the line error, and the exception is thrown before any value
		    // changes.
		    if (fld.IsPrimaryKey && ginst.LineState != LineState.LS_NOTUSED)
		    {
          string strErr = fld.Application.GetAtomText("$PKC", AtomType.AT_MESSAGE);

          if (m_editInfo != null)
            m_editInfo.m_strLineErr = strErr;
          
          throw new System.ArgumentException(strErr);
		    }
		    
        // A failed character check is recorded only in edit mode, and the value is still written.
        if (!ValidateChar(fld, strVal))
		    {
          if (m_editInfo != null)
            m_editInfo.m_hashFldInError.Add(fld.Name, fld.Application.GetAtomText("$ANSIC", AtomType.AT_MESSAGE));
		    }

      	strOldVal = fld.ExtValue;

        if (m_editInfo != null)
        {
          // Only the first write in an edit session keeps the original value, so CancelEdit
          // restores the value from before the edit.
          if(m_editInfo.m_arrOriFldVal[iIndex] == null)
          {
            m_editInfo.m_arrOriFldVal[iIndex] = strOldVal;
          }
        }
        
		    // This reverses the getter's substitution: text found as a description is stored as
		    // its code, and other text is stored as typed.
		    if (fld.IsChoiceAvailable)
		    {
          if(m_father.ShowDescription == DataSourceGInst.ShowDescriptionE.Always ||
          (m_father.ShowDescription == DataSourceGInst.ShowDescriptionE.NotOnEdit && !m_bBeginEdit))
          {
            int iPos = fld.ChoiceList.FindDesc(strVal);
            if (iPos != -1)
            {
              strVal = fld.ChoiceList.GetCode(iPos);
            }
          }
		    }

        // After the write, the parent raises ItemChanged with this row's index.
        fld.ExtValue = strVal;
        
        // inform SCDataSource you've made changes in the underlying list                
        m_father.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, m_father.IndexOf(this)));
      }
		}

    /// <summary>Interface ICustomTypeDescriptor utility methods</summary>
    /// See MSDN-Net for details
		public TypeConverter GetConverter()
		{
			// Most ICustomTypeDescriptor members return null or empty collections; columns come
			// from the parent's item properties.
			return null;
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return new EventDescriptorCollection(null);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return new EventDescriptorCollection(null);
		}

		public string GetComponentName()
		{
			return null;
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		public AttributeCollection GetAttributes()
		{
			return new AttributeCollection(null);
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The attribute filter is ignored.
			return m_father.GetItemProperties(null);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return m_father.GetItemProperties(null);
		}

		public object GetEditor(Type editorBaseType)
		{
			return null;
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}

		public EventDescriptor GetDefaultEvent()
		{
			return null;
		}

		public string GetClassName()
		{
			return m_father.GetListName(null);
		}

		/// <summary>Interface IEditableObject methods</summary>
		/// see MSDN for patterns usage
		public void BeginEdit()
		{
			// A repeated BeginEdit is ignored, and no EditInfo is allocated here.
			if (!m_bBeginEdit)
			{
				SelectThisLine();
				m_bBeginEdit = true;
			}
		}

		public void EndEdit()
		{
			if(m_bBeginEdit)
			{
        SelectThisLine();

        // Validation runs only if something was written in edit mode.
        if(m_editInfo != null)
        {
          Hashtable hash = m_editInfo.m_hashFldInError;

          // For an invalid line, the message names the first field in error, or uses generic text
          // when no field error is stored. Edit mode stays on after the throw, so the caller can
          // correct the row or cancel.
          if(!m_father.IsLineValid(hash))
          {
            IEnumerator iter = hash.Keys.GetEnumerator();
            
            if(iter.MoveNext())
            {
              throw new ApplicationException(BuildError(iter.Current.ToString(), hash, true));
            }
            else
            {
              throw new ApplicationException("Field in error!!!");
            }
          }
        }
        
        m_bBeginEdit = false;
        m_editInfo = null;
        // Once the row is committed, the parent's reference to it as the pending new row is
        // cleared.
        if(m_father.m_ginstRowNewLine == this)
        {
          m_father.m_ginstRowNewLine = null;
        }
      }
		}

		public void CancelEdit()
		{
			if(m_bBeginEdit)
			{
        SelectThisLine();
        
        m_bBeginEdit = false;
        
        // A row still pending as new is removed from the parent instead of being rolled back.
        if(m_father.m_ginstRowNewLine == this)
        {
          m_father.m_ginstRowNewLine = null;
          m_father.Remove(this);
        }
        else if(m_editInfo != null)
			  {
			    UndoChanged();
			  }
        
			  m_editInfo = null;
			}
		}

		/// <summary>Arrange and format a readable error message string</summary>
		private string BuildError(string strFldName, Hashtable hash, bool bIncludeFieldName)
		{
			string    strError = "";
			Field			field;

			// The field is looked up by name in the group's fields; an unknown name yields an
			// empty string.
			field = this.GroupInstance.Group.Fields[strFldName];

			if(field != null)
			{
        if (bIncludeFieldName)
        {
				  // The message reads as the field prompt, then " - ", then the stored message.
				  strError = field.Prompt + " - " + hash[strFldName];
        }
        else
        {
          strError = hash[strFldName].ToString();
        }
      }
			
			return strError;
		}

		#region Interface IDataErrorInfo

		string System.ComponentModel.IDataErrorInfo.this[string strColName]
		{
			get
			{
				string strError = "";

        // An empty string means the column has no error.
        if (m_editInfo != null)
        {
          Hashtable hash = m_editInfo.m_hashFldInError;

          if (hash.Contains(strColName))
          {
            strError = BuildError(strColName, hash, false);
          }
        }

        return strError;
			}
		}

		public string Error
		{
			get
			{
				string 		strError = "";

        if(m_editInfo != null)
        {
          // The line error comes first, followed by each field error on its own line.
          strError = m_editInfo.m_strLineErr;

          Hashtable hash = m_editInfo.m_hashFldInError;
          string strErrFld; 
  			
          foreach(string strFldName in hash.Keys)
          {
            strErrFld = BuildError(strFldName, hash, true);

            if(strErrFld.Length > 0)
            {
              if (strError.Length > 0) 
              {
                strError += "\r\n";
              }
              strError += strErrFld;
            }
          }
        }

			    return strError;
			}
		}
		#endregion
	}
}
