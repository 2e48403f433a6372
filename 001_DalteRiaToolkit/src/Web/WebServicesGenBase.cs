/*
 * Base of the web-service adapter generators (C#, VB): the naming rules the generated classes,
 * properties and methods share, and the four generator methods each language writes.
 */
namespace DalteRia.Toolkit.Web
{
	public abstract class WebServicesGenBase
	{
		/// <summary>Prefix of the generated save/load methods.</summary>
		public string WEB_SERV_METHOD_PREFIX { get { return "WS"; } }

		bool m_bAllPropertiesAsString;
		bool m_bAddLineState;

		/// <summary>True to type every generated property as a string.</summary>
		public bool AllPropertiesAsString
		{
			get { return m_bAllPropertiesAsString; }
			set { m_bAllPropertiesAsString = value; }
		}

		/// <summary>True to give each group class a line-state property.</summary>
		public bool AddLineState
		{
			get { return m_bAddLineState; }
			set { m_bAddLineState = value; }
		}

		public abstract string GenerateCardClass(Card crd, int iIndent, string strCardBaseClass, string strGroupBaseClass, string strTypedInstGrpClassPrefix);
		public abstract string GenerateCardSerializationFunctions(string strContainerClassName, Card crd, int iIndent);
		public abstract string GenerateGroupClass(Group grp, int iIndent, string strBaseClass, string strTypedInstGrpClassPrefix);
		public abstract string GenerateGroupSerializationFunctions(string strContainerClassName, CardGroup cgrp, Group grp, int iIndent);

		/// <summary>The text made fit for an XML doc comment.</summary>
		public string PurifyRemark(string strRemark)
		{
			return strRemark == null ? "" : strRemark.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\r", " ").Replace("\n", " ");
		}

		public string GenerateCardClassName(Card crd) { return "WS" + crd.ClassName; }

		public string GenerateGroupClassName(CardGroup cgrp, Group grp) { return "WS" + (cgrp != null ? cgrp.ClassName : grp.ClassName); }

		/// <summary>A card group's adapter class derives from its group's, nested in the group's typed-instance class.</summary>
		public string GenerateGroupBaseClassName(CardGroup cgrp, string strTypedInstGrpClassPrefix)
		{
			return strTypedInstGrpClassPrefix + cgrp.Group.ClassName + "." + GenerateGroupClassName(null, cgrp.Group);
		}

		public string GenerateFieldPropName(Field fld) { return fld.PropertyName; }

		public string GenerateCardGroupPropName(CardGroup cgrp) { return cgrp.ClassName; }
	}
}
