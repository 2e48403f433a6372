/*
 * Generates Visual Basic source text for Web Services adapter classes and for the members that
 * copy card and group instances into and out of them. GenerateCardClass emits a card class holding
 * an array of its first card group's class. GenerateGroupClass then walks the child card groups
 * recursively, and each class it emits gets private backing fields plus public properties.
 * GetTypeFromField picks the VB type of each field. The field and property generators must build
 * the same "m_fld"/"m_grp" names so that each property reads its own field. The two serialization
 * generators fill the constant VB templates with string.Format.
 */
using System;
using System.Text;

namespace DalteRia.Toolkit.Web
{
	/// <summary>
	/// Web Services adapter code generator for Visual Basic.
	/// </summary>
	public class WebServicesGenForVB : WebServicesGenBase
	{
		/// <summary>
		/// VB template for the card serialization members. string.Format fills {0} with the indent
		/// string, {1} with the container-qualified card class name and {2} with
		/// WEB_SERV_METHOD_PREFIX. The shorter overloads forward to the full ones with bExtValue
		/// False and LineTypes.AllLine. The full LoadFromObject turns a False result from
		/// LoadCInstFromObject into an ApplicationException naming the group and field in error.
		/// Any literal brace added to this text must be doubled, or string.Format throws a
		/// FormatException.
		/// </summary>
		const          string     m_strCardFunc =   "\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveToObject:                      Save the card instance to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveToObject() As {1}\r\n" +
													"{0}    Return {2}SaveToObject(False, DalteRia.WebServicesUtil.LineTypes.AllLine)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveToObject:                      Save the card instance to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"bExtValue\">            true to use external value</param>\r\n" +
													"{0}''' <param name=\"eLineType\">            Type of lines to serialize</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveToObject(bExtValue As Boolean, eLineType As DalteRia.WebServicesUtil.LineTypes) As {1}\r\n" +
										            "{0}    Return CType(DalteRia.WebServicesUtil.SaveCInstToObject(Me, bExtValue, eLineType, GetType({1})), {1})\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveToObject:                      Save the card instance to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"type\">                 Type of the object to return</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveToObject(type AS Type) As object\r\n" +
													"{0}    Return {2}SaveToObject(False, DalteRia.WebServicesUtil.LineTypes.AllLine, type)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' SaveToObject:                         Save the card instance to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"bExtValue\">            true to use external value</param>\r\n" +
													"{0}''' <param name=\"eLineType\">            Type of lines to serialize</param>\r\n" +
													"{0}''' <param name=\"type\">                 Type of the object to return</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveToObject(bExtValue As Boolean, eLineType As DalteRia.WebServicesUtil.LineTypes, type AS Type) As object\r\n" +
										            "{0}    Return DalteRia.WebServicesUtil.SaveCInstToObject(Me, bExtValue, eLineType, type)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}LoadFromObject:                    Load the card instance from the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"obj\">                  Web Services adapter object</param>\r\n" +
													"{0}Public Overridable Sub {2}LoadFromObject(obj As object)\r\n" +
													"{0}    {2}LoadFromObject(obj, False, False)\r\n" +
													"{0}End Sub\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}LoadFromObject:                    Load the card instance from the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"obj\">                  Web Services adapter object</param>\r\n" +
													"{0}''' <param name=\"bExtValue\">            true to use external value</param>\r\n" +
													"{0}''' <param name=\"bAppend\">              true to append the value to the card instance</param>\r\n" +
													"{0}Public Overridable Sub {2}LoadFromObject(obj As object, bExtValue As Boolean, bAppend As Boolean)\r\n" +
                                                    "{0}    Dim fldInError As DalteRia.Field = Nothing\r\n" +
                                                    "\r\n" +
										            "{0}    If Not DalteRia.WebServicesUtil.LoadCInstFromObject(Me, bExtValue, bAppend, obj, fldInError)\r\n" +
													"{0}        throw new System.ApplicationException(\"Error in deserialization. Field in error is '\" + fldInError.Group.Name + \".\" + fldInError.Name + \"'\")\r\n" +
													"{0}    End If\r\n" +
													"{0}End Sub\r\n";

		/// <summary>
		/// Group counterpart of the card template, filled with the same three arguments. Here Save
		/// and Load work on arrays of the group class, written {1}() in VB. The line overloads read
		/// or write a single line by index and default bExtValue to False. LoadLineFromObject
		/// returns the DalteRia.LineState from WebServicesUtil instead of throwing. The rule that
		/// literal braces must be doubled applies here too.
		/// </summary>
		const          string     m_strGroupFunc =   "\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveToArrayOfObject:               Save the card instance to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveToArrayOfObject() As {1}()\r\n" +
													"{0}    Return {2}SaveToArrayOfObject(False, DalteRia.WebServicesUtil.LineTypes.AllLine)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveToArrayOfObject:               Save the group instance to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"bExtValue\">            true to use external value</param>\r\n" +
													"{0}''' <param name=\"eLineType\">            Type of lines to serialize</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveToArrayOfObject(bExtValue As Boolean, eLineType As DalteRia.WebServicesUtil.LineTypes) As {1}()\r\n" +
										            "{0}    Return CType(DalteRia.WebServicesUtil.SaveGInstToArrayOfObject(Me, bExtValue, eLineType, GetType({1})), {1}())\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveToArrayOfObject:               Save the group instance to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"type\">                Type of object to return</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveToArrayOfObject(type As Type) As object()\r\n" +
													"{0}    Return {2}SaveToArrayOfObject(false, DalteRia.WebServicesUtil.LineTypes.AllLine, type)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveToArrayOfObject:               Save the group instance to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"bExtValue\">            true to use external value</param>\r\n" +
													"{0}''' <param name=\"eLineType\">            Type of lines to serialize</param>\r\n" +
													"{0}''' <param name=\"type\">                 Type of object to return</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveToArrayOfObject(bExtValue As Boolean, eLineType AS DalteRia.WebServicesUtil.LineTypes, type AS Type) As object()\r\n" +
										            "{0}    Return DalteRia.WebServicesUtil.SaveGInstToArrayOfObject(Me, bExtValue, eLineType, type)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}LoadFromArrayOfObject:             Load the group instance from an array of Web Services adapter objects\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"arrObj\">               Array of Web Services adapter objects</param>\r\n" +
													"{0}Public Overridable Sub {2}LoadFromArrayOfObject(arrObj() As object)\r\n" +
													"{0}    {2}LoadFromArrayOfObject(arrObj, False, False)\r\n" +
													"{0}End Sub\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}LoadFromArrayOfObject:             Load the group instance from an array of Web Services adapter objects\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"arrObj\">               Array of Web Services adapter objects</param>\r\n" +
													"{0}''' <param name=\"bExtValue\">            true to use external value</param>\r\n" +
													"{0}''' <param name=\"bAppend\">              true to append the value to the card instance</param>\r\n" +
													"{0}Public Overridable Sub {2}LoadFromArrayOfObject(arrObj() As object, bExtValue As Boolean, bAppend As Boolean)\r\n" +
                                                    "{0}    Dim fldInError As DalteRia.Field = Nothing\r\n" +
                                                    "\r\n" +
										            "{0}    if Not DalteRia.WebServicesUtil.LoadGInstFromArrayOfObject(Me, bExtValue, bAppend, arrObj, fldInError)\r\n" +
													"{0}        throw new System.ApplicationException(\"Error in deserialization. Field in error is '\" + fldInError.Group.Name + \".\" + fldInError.Name + \"'\")\r\n" +
													"{0}    End If\r\n" +
													"{0}End Sub\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveLineToObject:                  Save the specified line to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"iLineIndex\">           Index of the line to save</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveLineToObject(iLineIndex As Integer) As {1}\r\n" +
													"{0}    Return {2}SaveLineToObject(iLineIndex, False)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveLineToObject:                  Save the specified line to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"iLineIndex\">           Index of the line to save</param>\r\n" +
													"{0}''' <param name=\"bExtValue\">            true to use external value</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveLineToObject(iLineIndex As Integer, bExtValue As Boolean) As {1}\r\n" +
										            "{0}    Return CType(DalteRia.WebServicesUtil.SaveLineToObject(Me, bExtValue, iLineIndex, GetType({1})), {1})\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveLineToObject:                  Save the specified line to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"iLineIndex\">           Index of the line to save</param>\r\n" +
													"{0}''' <param name=\"type\">                 Type of object to return</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveLineToObject(iLineIndex As Integer, type As Type) As object\r\n" +
										            "{0}    Return DalteRia.WebServicesUtil.SaveLineToObject(Me, False, iLineIndex, type)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}SaveLineToObject:                  Save the specified line to the Web Services adapter object\r\n" +
													"{0}'''</summary>\r\n" +
													"{0}''' <param name=\"iLineIndex\">           Index of the line to save</param>\r\n" +
													"{0}''' <param name=\"bExtValue\">            true to use external value</param>\r\n" +
													"{0}''' <param name=\"type\">                 Type of object to return</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' The adapter object\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}SaveLineToObject(iLineIndex As Integer, bExtValue As Boolean, type As Type) As object\r\n" +
										            "{0}    Return DalteRia.WebServicesUtil.SaveLineToObject(Me, bExtValue, iLineIndex, type)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}LoadLineFromObject:                Load the current line with the value of the Web Services adapter object\r\n" +
										            "{0}'''</summary>\r\n" +
													"{0}''' <param name=\"obj\">                  Array of Web Services adapter objects</param>\r\n" +
													"{0}''' <param name=\"iLineIndex\">           Index of the line to save</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' Line state\r\n" +
													"{0}''' </return>\r\n" +
													"{0}Public Overridable Function {2}LoadLineFromObject(obj As object, iLineIndex As Integer) As DalteRia.LineState\r\n" +
													"{0}    Return {2}LoadLineFromObject(obj, iLineIndex, False)\r\n" +
													"{0}End Function\r\n" +
													"\r\n" +
													"{0}'''<summary>\r\n" +
										            "{0}''' {2}LoadLineFromObject:                Load the current line with the value of the Web Services adapter object\r\n" +
										            "{0}'''</summary>\r\n" +
													"{0}''' <param name=\"obj\">                  Array of Web Services adapter objects</param>\r\n" +
										            "{0}''' <param name=\"iLineIndex\">           Index of the line to save</param>\r\n" +
													"{0}''' <param name=\"bExtValue\">            true to use external value</param>\r\n" +
													"{0}''' <return>\r\n" +
													"{0}''' Line state\r\n" +
													"{0}''' </return>\r\n" +
													"{0}public Overridable Function {2}LoadLineFromObject(obj As object, iLineIndex As Integer, bExtValue As Boolean) As DalteRia.LineState\r\n" +
													"{0}    Return DalteRia.WebServicesUtil.LoadLineFromObject(Me, bExtValue, iLineIndex, obj)\r\n" +
													"{0}End Function\r\n";

		/// <summary>
		/// No instance state is set up here; the output depends on the arguments and on settings
		/// inherited from WebServicesGenBase.
		/// </summary>
		public WebServicesGenForVB()
		{
		}


		//-------------------------------------------------------------------------
		//
		//  Methods used to generate code for the group and card classes
		//
		//-------------------------------------------------------------------------
		protected virtual string GetTypeFromField(Field fld)
		{
			// Maps a field to the VB type name used for both its backing field and its property,
			// since GenerateField(Field) and GenerateProperty(Field) both call this method.
			string         strType;

			// With AllPropertiesAsString set, every field becomes a string and the switch is
			// skipped, so even a field type with no case below does not throw.
			if (AllPropertiesAsString)
				strType = "string";
			else
			{
				FieldType      eType    = fld.Type;

				switch (eType)
				{
					case FieldType.DateTimeType                 :
					case FieldType.DateTimesecType              :
					// The three date-time kinds become DateTime.
					case FieldType.ModifDateTimeType            :  strType = "DateTime";  break;

					case FieldType.CharacterType                :
					case FieldType.StringType                   :
					case FieldType.PhoneType                    :
					case FieldType.YesNoType                    :
					case FieldType.AutoDateType                 :
					case FieldType.AutoDateTimeType             :
					case FieldType.AutoDateTimesecType          :
					// These kinds, including YesNo and the automatic date and date-time kinds, are
					// carried as String, not as Boolean or DateTime.
					case FieldType.ModifUserType                :  strType = "String";    break;

					case FieldType.ActionCounterType            :
					// Counters map to Integer without the MaxSize check that NumericIntType gets.
					case FieldType.AutoCounterType              :  strType = "Integer";   break;

					case FieldType.NumericIntType               : 
						// The width follows MaxSize. For example, 9 gives Integer, 10 through 18
						// give Long, and 19 or more give Decimal.
						if (fld.MaxSize < 10)
							strType = "Integer";
						else if (fld.MaxSize < 19)
							strType = "Long";
						else
							strType = "Decimal";
						break;

					case FieldType.NumericDecimalType           :
					case FieldType.MoneyType                    :
					case FieldType.QuantityType                 :
					case FieldType.PercentageType               :  strType = "Decimal";   break;

					// Any field type with no case here stops generation, so a new FieldType needs
					// a case in this switch unless AllPropertiesAsString is set.
					default                                     :  throw new System.ApplicationException("Unknown Rep++ type " + eType);
				}
			}

			return strType;
		}

		/// <summary>
		/// Emits a private backing field after a single-apostrophe remark, indented four spaces
		/// past strIndent so it sits inside the class body.
		/// </summary>
		protected virtual string GenerateField(string strFieldType, string strFieldName, string strIndent, string strRem)
		{
			return
					strIndent + "    '<summary>" + PurifyRemark(strRem) + "</summary>\r\n" +
					strIndent + "    Private " + strFieldName + " As " + strFieldType + "\r\n";
		}

		protected virtual string GenerateField(Field fld, string strIndent)
		{
			// The backing name is "m_fld" plus the field name. GenerateProperty(Field) builds the
			// same name, so changing the prefix in only one place leaves the generated property
			// pointing at a missing field.
			return GenerateField(GetTypeFromField(fld), "m_fld" + fld.Name, strIndent, fld.Prompt);
		}

		protected virtual string GenerateField(CardGroup cgrp, string strIndent)
		{
			// A child card group is stored as an array of its group class, named "m_grp" plus the
			// group name. This must match what GenerateProperty(CardGroup) builds.
			return GenerateField(GenerateGroupClassName(cgrp, cgrp.Group) + "()", "m_grp" + cgrp.Group.Name, strIndent, "Group " + cgrp.Group.Name);
		}

		protected virtual string GenerateProperty(string strPropType, string strPropName, string strFieldName, string strIndent, string strRem)
		{
			// Emits a read-write property whose Get returns strFieldName and whose Set assigns to
			// it, preceded by a triple-apostrophe XML summary made from the remark.
			return
					strIndent + "    '''<summary>" + PurifyRemark(strRem) + "</summary>\r\n" +
					strIndent + "    Public Property " + strPropName + " As " + strPropType + "\r\n" +
					strIndent + "        Get\r\n" +
					strIndent + "            Return " + strFieldName + "\r\n" +
					strIndent + "        End Get\r\n" +
					strIndent + "        Set\r\n" +
					strIndent + "            " + strFieldName + " = value\r\n" +
					strIndent + "        End Set\r\n" +
					strIndent + "    End Property\r\n";
		}

		protected virtual string GenerateProperty(Field fld, string strIndent)
		{
			// The property name comes from GenerateFieldPropName, while the backing field keeps
			// the raw field name, so the two names may differ.
			return GenerateProperty(GetTypeFromField(fld), GenerateFieldPropName(fld), "m_fld" + fld.Name, strIndent, fld.Prompt);
		}

		protected virtual string GenerateProperty(CardGroup cgrp, string strIndent)
		{
			// Uses the same array type and backing name as GenerateField(CardGroup), so the
			// property and the field line up.
			return GenerateProperty(GenerateGroupClassName(cgrp, cgrp.Group) + "()", GenerateCardGroupPropName(cgrp), "m_grp" + cgrp.Group.Name, strIndent, "Group " + cgrp.Group.Name);
		}

		protected virtual string GenerateGroupFields(CardGroup cgrp, Group grp, string strIndent)
		{
			// cgrp selects the mode. With a card group, only arrays for its child card groups are
			// declared and grp's fields are left out. Without one, the optional line state and
			// grp's fields are declared.
			StringBuilder strbFields = new StringBuilder("", 4096);

			if (cgrp != null)
			{
				foreach (CardGroup cgrpChild in cgrp.ChildCardGroups)
					strbFields.Append(GenerateField(cgrpChild, strIndent));
			}
			else
			{
				if (AddLineState)
					strbFields.Append(GenerateField("Integer", "m_iLineState", strIndent, "Line state"));

				foreach (Field fld in grp.Fields)
					strbFields.Append(GenerateField(fld, strIndent));
			}

			return strbFields.ToString();
		}

		protected virtual string GenerateGroupProperties(CardGroup cgrp, Group grp, string strIndent)
		{
			// Mirrors GenerateGroupFields member by member, so each backing field declared there
			// gets a property here.
			StringBuilder strbProperties = new StringBuilder("", 4096);

			if (cgrp != null)
			{
				foreach (CardGroup cgrpChild in cgrp.ChildCardGroups)
				{
					// A blank line goes between properties but not before the first one, because
					// the buffer stays empty until a property has been appended.
					if (strbProperties.Length > 0)
						strbProperties.Append("\r\n");

					strbProperties.Append(GenerateProperty(cgrpChild, strIndent));
				}
			}
			else
			{
				if (AddLineState)
				{
					if (strbProperties.Length > 0)
						strbProperties.Append("\r\n");

					// WSLineState reads and writes the m_iLineState field that GenerateGroupFields
					// declares.
					strbProperties.Append(GenerateProperty("Integer", "WSLineState", "m_iLineState", strIndent, "Line state"));
				}

				foreach (Field fld in grp.Fields)
				{
					if (strbProperties.Length > 0)
						strbProperties.Append("\r\n");

					strbProperties.Append(GenerateProperty(fld, strIndent));
				}
			}

			return strbProperties.ToString();
		}

		protected virtual string GenerateGroupClass(CardGroup cgrp, Group grp, int iIndent, string strBaseClass, string strTypedInstGrpClassPrefix)
		{
			// The indent is iIndent spaces. For example, 4 puts the class lines at four spaces and
			// the members at eight.
			string         strIndent        = "".PadRight(iIndent, ' ');
			string         strGroupClass    = GenerateGroupClassName(cgrp, grp);
			StringBuilder  strbGroupClass   = new StringBuilder("", 4096);

			strbGroupClass.Append("\r\n");
			strbGroupClass.Append(strIndent + "'''<summary>Web Services adapter class for a group</summary>\r\n");
			// An Inherits clause is added on its own line only when a base class is given; null
			// and empty both mean no base class.
			strbGroupClass.Append(strIndent + "Public Class " + strGroupClass + ((strBaseClass != null && strBaseClass != string.Empty) ? "\r\n Inherits " + strBaseClass : "") + "\r\n");
			strbGroupClass.Append(GenerateGroupFields(cgrp, grp, strIndent));
			// A blank line separates the field block from the property block.
			strbGroupClass.Append("\r\n");
			strbGroupClass.Append(GenerateGroupProperties(cgrp, grp, strIndent));
			strbGroupClass.Append(strIndent + "End Class ' Class " + strGroupClass + "\r\n");

			// Child card group classes are appended after this class's End Class at the same
			// indent, not nested inside it. Each recursive call passes the child as cgrp and takes
			// its base class name from GenerateGroupBaseClassName. As a result, each class is
			// followed by all classes beneath it before its next sibling.
			if (cgrp != null)
			{
				foreach (CardGroup cgrpChild in cgrp.ChildCardGroups)
					strbGroupClass.Append(GenerateGroupClass(cgrpChild, cgrpChild.Group, iIndent, GenerateGroupBaseClassName(cgrpChild, strTypedInstGrpClassPrefix), strTypedInstGrpClassPrefix));
			}

			return strbGroupClass.ToString();
		}

		//-------------------------------------------------------------------------
		//
		//  WebServicesGenBase implementation
		//
		//-------------------------------------------------------------------------
		public override string GenerateGroupClass(Group grp, int iIndent, string strBaseClass, string strTypedInstGrpClassPrefix)
		{
			// Passing a null card group gives the flat form: the line state and the group's own
			// fields, with no recursion into child groups.
			return GenerateGroupClass(null, grp, iIndent, strBaseClass, strTypedInstGrpClassPrefix);
		}

		public override string GenerateCardClass(Card crd, int iIndent, string strCardBaseClass, string strGroupBaseClass, string strTypedInstGrpClassPrefix)
		{
			string         strIndent        = "".PadRight(iIndent, ' ');
			string         strCardClass     = GenerateCardClassName(crd);
			// Only the card's first child card group is used as its root group, so the card needs
			// at least one.
			CardGroup      cgrp             = crd.ChildCardGroups[0];
			StringBuilder  strbCardClass    = new StringBuilder("", 4096);

			// The Card class itself
			strbCardClass.Append(strIndent + "'''<summary>Web Services adapter class for a card</summary>\r\n");
			strbCardClass.Append(strIndent + "Public Class " + strCardClass + ((strCardBaseClass != null && strCardBaseClass != string.Empty) ? "\r\n Inherits " + strCardBaseClass : "") + "\r\n");
			// The card class declares a single member, an array of the root group's class,
			// followed by its property.
			strbCardClass.Append(GenerateField(cgrp, strIndent));
			strbCardClass.Append("\r\n");
			strbCardClass.Append(GenerateProperty(cgrp, strIndent));
			strbCardClass.Append(strIndent + "End Class ' Class " + strCardClass + "\r\n");

			// The group class
			strbCardClass.Append(GenerateGroupClass(cgrp, cgrp.Group, iIndent, GenerateGroupBaseClassName(cgrp, strTypedInstGrpClassPrefix), strTypedInstGrpClassPrefix));

			return strbCardClass.ToString();
		}

		public override string GenerateCardSerializationFunctions(string strContainerClassName, Card crd, int iIndent)
		{
			string         strRes;
			string         strIndent        = "".PadRight(iIndent, ' ');
			// The templates refer to the adapter class as container name, dot, class name. For
			// example, container "Svc" and card class "CustomerCard" give "Svc.CustomerCard".
			string         strClass         = strContainerClassName + "." + GenerateCardClassName(crd);

			// Every {0} in the template takes the indent, so each generated line starts at iIndent
			// spaces; {2} is prefixed to each generated method name.
			strRes = string.Format(m_strCardFunc, strIndent, strClass, WEB_SERV_METHOD_PREFIX);
			return strRes;
		}

		public override string GenerateGroupSerializationFunctions(string strContainerClassName, CardGroup cgrp, Group grp, int iIndent)
		{
			string         strRes;
			string         strIndent        = "".PadRight(iIndent, ' ');
			// Same qualification as for cards, with the group class name built from cgrp and grp
			// just as GenerateGroupClass builds it.
			string         strClass         = strContainerClassName + "." + GenerateGroupClassName(cgrp, grp);

			strRes = string.Format(m_strGroupFunc, strIndent, strClass, WEB_SERV_METHOD_PREFIX);
			return strRes;
		}

	}
	//---------------------------------------------------------
}
