/*
 * Turns a data model field into ASP.NET markup for one of the toolkit's field controls.
 * GetASPNetFldCtlType picks the control kind, first from the field's control type and, if that
 * gives nothing, from its data type. The chosen kind then feeds GetASPNetFldCtlName,
 * GetFieldControlHeight and GenASPNetFldCtlText. GenASPNetFldCtlText writes the tag name and
 * leaves the attributes to BuildFieldControlBody, while the shorter overloads fill in -1 sizes and
 * the default prefix. All members are static and keep no state, and -1 is used throughout to mean
 * an attribute is left out.
 */
using System;

using DalteRia;
using DalteRia.Toolkit;

namespace DalteRia.VSNetWizard
{
	/// <summary>
	/// 字段生成器（用于ASP.NET编程模式）。
	/// </summary>
	internal class ASPNetFieldGenerator
	{
		#region 常量定义。

		/// <summary>
		/// 字段控件类型。
		/// </summary>
		public enum ASPNetFldCtlTypeE: int
		{
			/// <summary>
			/// Unknown is the starting value in GetASPNetFldCtlType and is never returned by it.
			/// Passed to the other methods, it gives a null control name, a height of -1 and an
			/// empty tag.
			/// </summary>
			sdFldUnknown = 0,
			/// <summary>
			/// GetASPNetFldCtlType never chooses Label, so it appears only when a caller passes it.
			/// It is the only kind whose generated id uses the prefix "lbl" instead of "fld".
			/// </summary>
			sdFldLabel = 1,
			sdFldTextBox = 2,
			sdFldCheckBoxList = 3,
			sdFldRadioButtonList = 4,
			sdFldListBox = 5,
			sdFldDropDownList = 6,
			/// <summary>
			/// Like Label, Calendar is never chosen by GetASPNetFldCtlType. When passed in, it gets
			/// DEF_CALENDAR_HEIGHT_PX as its height.
			/// </summary>
			sdFldCalendar = 7,
		}

		/// <summary>
		/// 缺省备注框高度（像素）。
		/// </summary>
		public const int DEF_MEMO_HEIGHT_PX = 60;
		
		/// <summary>
		/// 缺省备注框宽度（像素）。
		/// </summary>
		public const int DEF_MEMO_WIDTH_PX = 400;

		/// <summary>
		/// 缺省文本框高度（像素）。
		/// </summary>
		public const int DEF_TEXTBOX_HEIGHT_PX = 22;

		/// <summary>
		/// 缺省标签框高度（像素）。
		/// </summary>
		public const int DEF_LABEL_HEIGHT_PX = 22;

		/// <summary>
		/// 缺省下拉框高度（像素）。
		/// </summary>
		public const int DEF_DROPDOWNLIST_HEIGHT_PX = 22;

		/// <summary>
		/// 缺省复选列表高度（像素）。
		/// </summary>
		public const int DEF_CHECKBOX_HEIGHT_PX = 22;

		/// <summary>
		/// 缺省单选列表高度（像素）。
		/// </summary>
		public const int DEF_RADIOBUTTON_HEIGHT_PX = 22;

		/// <summary>
		/// 缺省列表框高度（像素）。
		/// </summary>
		public const int DEF_LISTBOX_HEIGHT_PX = 100;

		/// <summary>
		/// 缺省日历（DATETIME）框高度（像素）。
		/// </summary>
		public const int DEF_CALENDAR_HEIGHT_PX = 100;

		/// <summary>
		/// 控件前缀。
		/// </summary>
		public const string DEF_CTL_PREFIX = "reptk";
		
		//字段控件垂直间隔。
		public const int CTL_VERTICAL_MARGIN = 10;

		#endregion

		#region 方法。
		
		/// <summary>
		/// 获取相应字段的ASP.NET控件类型。
		/// </summary>
		/// <param name="fld">字段对象。</param>
		/// <returns>相应字段的ASP.NET控件类型的枚举值（见ENUM定义）。</returns>
		public static ASPNetFldCtlTypeE GetASPNetFldCtlType(Field fld)
		{
			//缺省用文本框表示。
			ASPNetFldCtlTypeE eFldCtlType = ASPNetFldCtlTypeE.sdFldUnknown;

			//获取字段类型与控件特性类型。
			FieldType eFldType = fld.Type;
			// The control type set on the field takes priority. The data type is consulted only
			// when the control type leaves the result unknown.
			CtlType eCtlType = fld.ControlType;

			//根据控件类型分别获取。
			switch (eCtlType)
			{
				case CtlType.sdCtlCheckBoxList:
					eFldCtlType = ASPNetFldCtlTypeE.sdFldCheckBoxList;
					break;

				case CtlType.sdCtlRadioButtonList:
					eFldCtlType = ASPNetFldCtlTypeE.sdFldRadioButtonList;
					break;

				case CtlType.sdCtlDropDownList:
					eFldCtlType = ASPNetFldCtlTypeE.sdFldDropDownList;
					break;

				// A list box request is honoured only for collection and row fields. Collection
				// fields become a drop-down list and row fields a list box. Any other data type
				// leaves the result unknown, so the fallback below decides.
				case CtlType.sdCtlListBox:
					switch (eFldType)
					{
						case FieldType.sdFldCollection:
						case FieldType.sdFldCollectionRef:
							eFldCtlType = ASPNetFldCtlTypeE.sdFldDropDownList;
							break;

						case FieldType.sdFldRow:
						case FieldType.sdFldRowRef:
							eFldCtlType = ASPNetFldCtlTypeE.sdFldListBox;
							break;
					}
					break;

				// All three text control kinds map to one text box. The taller memo height is
				// chosen later by GetFieldControlHeight from the data type, not here.
				case CtlType.sdCtlText:
				case CtlType.sdCtlSimpleText:
				case CtlType.sdCtlLongText:
					eFldCtlType = ASPNetFldCtlTypeE.sdFldTextBox;
					break;
			}

			//根据字段类型缺省获取。
			if (eFldCtlType == ASPNetFldCtlTypeE.sdFldUnknown)
			{
				// Fallback by data type. For example, a field with control type sdCtlListBox and
				// data type sdFldText matches nothing above and ends here as a text box. Because
				// of the default branch, the method never returns sdFldUnknown.
				switch (eFldType)
				{
					case FieldType.sdFldCollection:
					case FieldType.sdFldCollectionRef:
						eFldCtlType = ASPNetFldCtlTypeE.sdFldDropDownList;
						break;

					case FieldType.sdFldRow:
					case FieldType.sdFldRowRef:
						eFldCtlType = ASPNetFldCtlTypeE.sdFldListBox;
						break;

					case FieldType.sdFldText:
						eFldCtlType = ASPNetFldCtlTypeE.sdFldTextBox;
						break;

					// The sdFldText case above and this default both give a text box, so every
					// data type not listed maps to one.
					default:
						eFldCtlType = ASPNetFldCtlTypeE.sdFldTextBox;
						break;
				}
			}
			
			//返回。
			return eFldCtlType;
		}

		/// <summary>
		/// 获取控件名。
		/// </summary>
		/// <param name="eCtlType">ASP.NET字段控件类型。</param>
		/// <returns>返回相应类型字段的ASP.NET编程模型中的控件名。</returns>
		public static string GetASPNetFldCtlName(ASPNetFldCtlTypeE eCtlType)
		{
			// Returns the full type name of the toolkit web control. For sdFldUnknown no case
			// matches and the result stays null.
			string strCtlName = null;
			switch (eCtlType)
			{
				case ASPNetFldCtlTypeE.sdFldLabel:
					strCtlName = "DalteRia.Toolkit.Web.FldLabel";
					break;

				case ASPNetFldCtlTypeE.sdFldTextBox:
					strCtlName = "DalteRia.Toolkit.Web.FldTextBox";
					break;

				case ASPNetFldCtlTypeE.sdFldDropDownList:
					strCtlName = "DalteRia.Toolkit.Web.FldDropDownList";
					break;

				case ASPNetFldCtlTypeE.sdFldListBox:
					strCtlName = "DalteRia.Toolkit.Web.FldListBox";
					break;

				case ASPNetFldCtlTypeE.sdFldRadioButtonList:
					strCtlName = "DalteRia.Toolkit.Web.FldRadioButtonList";
					break;

				case ASPNetFldCtlTypeE.sdFldCheckBoxList:
					strCtlName = "DalteRia.Toolkit.Web.FldCheckBoxList";
					break;

				case ASPNetFldCtlTypeE.sdFldCalendar:
					strCtlName = "DalteRia.Toolkit.Web.FldCalendar";
					break;
			}

			//返回。
			return strCtlName;
		}

		/// <summary>
		/// 获取缺省控件高度。
		/// </summary>
		/// <param name="fld">字段对象。</param>
		/// <param name="eCtlType">ASP.NET字段控件类型。</param>
		/// <returns>返回要计算的高度（像素）。</returns>
		public static int GetFieldControlHeight(Field fld, ASPNetFldCtlTypeE eCtlType)
		{
			//返回的计算的高度。
			int iHeight;

			//根据类型分别计算。
			switch (eCtlType)
			{
				case ASPNetFldCtlTypeE.sdFldLabel:
					iHeight = DEF_LABEL_HEIGHT_PX;
					break;

				case ASPNetFldCtlTypeE.sdFldTextBox:
					// A text box bound to a sdFldText field gets the memo height of 60 px; any
					// other text box gets 22 px.
					if (fld.Type == FieldType.sdFldText)
						iHeight = DEF_MEMO_HEIGHT_PX;
					else
						iHeight = DEF_TEXTBOX_HEIGHT_PX;
					break;

				case ASPNetFldCtlTypeE.sdFldDropDownList:
					iHeight = DEF_DROPDOWNLIST_HEIGHT_PX;
					break;

				case ASPNetFldCtlTypeE.sdFldListBox:
					iHeight = DEF_LISTBOX_HEIGHT_PX;
					break;

				case ASPNetFldCtlTypeE.sdFldRadioButtonList:
					// List heights grow with the number of choices at 22 px each. A field with 3
					// choices gives 66 px, and an empty ChoiceList gives 0.
					iHeight = DEF_RADIOBUTTON_HEIGHT_PX * fld.ChoiceList.Count;
					break;

				case ASPNetFldCtlTypeE.sdFldCheckBoxList:
					iHeight = DEF_CHECKBOX_HEIGHT_PX * fld.ChoiceList.Count;
					break;

				case ASPNetFldCtlTypeE.sdFldCalendar:
					iHeight = DEF_CALENDAR_HEIGHT_PX;
					break;

				default:
					// BuildFieldControlBody reads -1 as "omit the Height attribute", so an unknown
					// kind produces markup without a height.
					iHeight = -1;
					break;
			}

			//返回缺省计算的高度。
			return iHeight;
		}

		/// <summary>
		/// 构造字段的ASP.NET控件元素的属性Val列表。
		/// </summary>
		/// <param name="fld">字段对象。</param>
		/// <param name="strPrefixName">ID前缀名称。</param>
		/// <param name="iHeight">控件高度（像素）（如果为-1表示不包括高度属性）。</param>
		/// <param name="iWidth">控件宽度（像素）（如果为-1表示不包括宽度属性）。</param>
		/// <param name="iLeft">控件的坐标（如果为-1表示不包括该属性）。</param>
		/// <param name="iTop">控件的坐标（如果为-1表示不包括该属性）。</param>
		/// <returns>构造的属性Val列表。</returns>
		private static string BuildFieldControlBody(
			Field fld, 
			string strPrefixName,
			int iHeight, 
			int iWidth,
			int iLeft,
			int iTop)
		{
			// The id is the prefix plus the field name: prefix "fld" and field Amount give
			// id="fldAmount". Each fragment starts with a space so it can follow the tag name
			// directly. Position is written only when both left and top differ from -1; left 10
			// and top 40 give style="LEFT: 10px; POSITION: absolute; TOP: 40px". FieldFullName is
			// the group name, a dot and the field name.
			string strRet = " id=\"" + strPrefixName + fld.Name + "\"";	
			
			//带入坐标。
			if (iLeft != -1 && iTop != -1)
				strRet = strRet + " style=\"LEFT: " + iLeft + "px; POSITION: absolute; TOP: " + iTop + "px\"";

			//带入字段属性。
			strRet = strRet + " runat=\"server\" FieldFullName=\"" + fld.Group.Name + "." + fld.Name + "\"";

			//带入高度。
			if (iHeight != -1)
				strRet = strRet + " Height=\"" + iHeight + "px\"";
			//带入宽度。
			if (iWidth != -1)
				strRet = strRet + " Width=\"" + iWidth + "px\"";

			//返回。
			return strRet;
		}

		/// <summary>
		/// 生成字段的ASP.NET控件的定义文本（包含各种属性）。
		/// </summary>
		/// <param name="fld">字段对象。</param>
		/// <param name="eCtlType">ASP.NET字段控件类型。</param>
		/// <param name="strCtlPrefix">控件前缀（不包括冒号）。</param>
		/// <param name="iHeight">控件高度（像素）。如果为-1则不包括高度。</param>
		/// <param name="iWidth">控件宽度（像素）。如果为-1则不包括宽度。</param>
		/// <param name="iLeft">控件的坐标x。如果为-1则不包括坐标。</param>
		/// <param name="iTop">控件的坐标y。如果为-1则不包括坐标。</param>
		/// <returns>返回相应类型字段的ASP.NET编程模型中的控件定义文本。</returns>
		public static string GenASPNetFldCtlText(
			Field fld, 
			ASPNetFldCtlTypeE eCtlType, 
			string strCtlPrefix, 
			int iHeight, 
			int iWidth,
			int iLeft,
			int iTop)
		{
			// For sdFldUnknown, or any value without a case below, the empty string is returned.
			string strGenText = string.Empty;

			switch (eCtlType)
			{
				// Every branch wraps the same attribute body in an opening and closing
				// prefix:ControlName tag. Only the label passes "lbl" as the id prefix, so a label
				// and a text box for the same field get distinct ids such as lblAmount and
				// fldAmount.
				case ASPNetFldCtlTypeE.sdFldLabel:
					strGenText = 
						"<" + strCtlPrefix + ":FldLabel" + 
						BuildFieldControlBody(fld, "lbl", iHeight, iWidth, iLeft, iTop) + 
						"></" + strCtlPrefix + ":FldLabel>";
					break;

				// With prefix "reptk", field Amount in group Order and all sizes -1, this yields
				// <reptk:FldTextBox id="fldAmount" runat="server"
				// FieldFullName="Order.Amount"></reptk:FldTextBox>.
				case ASPNetFldCtlTypeE.sdFldTextBox:
					strGenText = 
						"<" + strCtlPrefix + ":FldTextBox" + 
						BuildFieldControlBody(fld, "fld", iHeight, iWidth, iLeft, iTop) + 
						"></" + strCtlPrefix + ":FldTextBox>";
					break;

				case ASPNetFldCtlTypeE.sdFldDropDownList:
					strGenText = 
						"<" + strCtlPrefix + ":FldDropDownList" + 
						BuildFieldControlBody(fld, "fld", iHeight, iWidth, iLeft, iTop) + 
						"></" + strCtlPrefix + ":FldDropDownList>";
					break;

				case ASPNetFldCtlTypeE.sdFldListBox:
					strGenText = 
						"<" + strCtlPrefix + ":FldListBox" + 
						BuildFieldControlBody(fld, "fld", iHeight, iWidth, iLeft, iTop) + 
						"></" + strCtlPrefix + ":FldListBox>";
					break;

				case ASPNetFldCtlTypeE.sdFldRadioButtonList:
					strGenText = 
						"<" + strCtlPrefix + ":FldRadioButtonList" + 
						BuildFieldControlBody(fld, "fld", iHeight, iWidth, iLeft, iTop) + 
						"></" + strCtlPrefix + ":FldRadioButtonList>";
					break;

				case ASPNetFldCtlTypeE.sdFldCheckBoxList:
					strGenText = 
						"<" + strCtlPrefix + ":FldCheckBoxList" + 
						BuildFieldControlBody(fld, "fld", iHeight, iWidth, iLeft, iTop) + 
						"></" + strCtlPrefix + ":FldCheckBoxList>";
					break;

				case ASPNetFldCtlTypeE.sdFldCalendar:
					strGenText = 
						"<" + strCtlPrefix + ":FldCalendar" + 
						BuildFieldControlBody(fld, "fld", iHeight, iWidth, iLeft, iTop) + 
						"></" + strCtlPrefix + ":FldCalendar>";
					break;
			}

			//返回。
			return strGenText;
		}
		
		/// <summary>
		/// 生成字段的ASP.NET控件的定义文本（包含各种属性）。
		/// </summary>
		/// <param name="fld">字段对象。</param>
		/// <param name="eCtlType">ASP.NET字段控件类型。</param>
		/// <param name="strCtlPrefix">控件前缀（不包括冒号）。</param>
		/// <returns>返回相应类型字段的ASP.NET编程模型中的控件定义文本。</returns>
		public static string GenASPNetFldCtlText(Field fld, ASPNetFldCtlTypeE eCtlType, string strCtlPrefix)
		{
			// Passing -1 for height, width, left and top leaves the Height, Width and style
			// attributes out entirely.
			return GenASPNetFldCtlText(fld, eCtlType, strCtlPrefix, -1, -1, -1, -1);
		}

		/// <summary>
		/// 取使用缺省控件前缀的。
		/// </summary>
		/// <param name="fld">字段对象。</param>
		/// <param name="eCtlType">ASP.NET字段控件类型。</param>
		/// <returns>返回相应类型字段的ASP.NET编程模型中的控件定义文本。</returns>
		public static string GenASPNetFldCtlText(Field fld, ASPNetFldCtlTypeE eCtlType)
		{
			// Same as the three-argument overload but with DEF_CTL_PREFIX as the tag prefix, so
			// tags take the form reptk:ControlName.
			return GenASPNetFldCtlText(fld, eCtlType, DEF_CTL_PREFIX, -1, -1, -1, -1);
		}

		#endregion
	}
}
