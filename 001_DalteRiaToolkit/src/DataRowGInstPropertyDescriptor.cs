using System;
using System.ComponentModel;

namespace DalteRia.Toolkit
{
	///<summary>Class use dynamically by SCDataGridRow (in String[] manner) to provide 
	///data source for the SCDataGrid (instead of ADO).</summary>
	///<remarks>Use this class if you're using the C# syntax like dataGrid.DataSource[]</remarks>
	public class DataRowGInstPropertyDescriptor : PropertyDescriptor
	{
		private int m_iIndex;
		private Type m_type;
		private bool m_bIsReadOnly;
		private String m_strDisplayName;

		public DataRowGInstPropertyDescriptor(string strName, string strDisplayName, int iIndex, Type type, bool bIsReadOnly) : base(strName, null)
		{
			m_iIndex = iIndex;
			m_type = type;
			m_bIsReadOnly = bIsReadOnly;
			m_strDisplayName = strDisplayName;
		}

		public override string DisplayName
		{
			get
			{
				return m_strDisplayName;
			}
		}

		public override Object GetValue(Object component)
		{
			return (component as DataRowGInst)[m_iIndex];
		}

		public override Type ComponentType
		{
			get
			{
				return typeof(DataRowGInst);
			}
		}

		public override Type PropertyType
		{
			get
			{
				return m_type;
			}
		}

		public override void ResetValue(Object component)
		{
		}

		public override void SetValue(Object component, Object value)
		{
			(component as DataRowGInst)[m_iIndex] = value;
		}

		public override bool CanResetValue(Object component)
		{
			return false;
		}

		public override bool ShouldSerializeValue(Object component)
		{
			return false;
		}

		public override bool IsReadOnly
		{
			get
			{
				return m_bIsReadOnly;
			}
		}
	}
}
