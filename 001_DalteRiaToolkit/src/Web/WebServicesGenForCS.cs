/*
 * Turns a card and group model into C# source text for Web Services adapter classes and for helper
 * methods that move data between card or group instances and those adapter objects. A card yields
 * a class with one array field and property for its first child card group, followed by a class
 * for that group and for each of its descendant card groups. Each class is assembled from private
 * fields plus matching get/set properties. Field types come from a mapping of the model's field
 * types to C# type names. The serialization helpers come from two fixed format templates filled
 * with an indent, a qualified class name and a method prefix.
 */
namespace DalteRia.Toolkit.Web
{
    using System;
    using System.Text;
    using System.Xml.Serialization;

    /// <summary>
    /// Supplies the C# text for the generation entry points that the base class declares; class,
    /// property and base class names are taken from inherited helpers.
    /// </summary>
    public class WebServicesGenForCS : WebServicesGenBase
    {
        /// <summary>
        /// Format template for card helpers: {0} is the indent put before every emitted line, {1}
        /// is the qualified adapter class name and {2} is the method name prefix. Braces meant to
        /// appear in the output are doubled so string.Format keeps them as literal braces. The
        /// short overloads pass false and LineTypes.AllLine to the longer ones. The emitted load
        /// method throws ApplicationException naming the failing group and field when the utility
        /// returns false.
        /// </summary>
        private const string m_strCardFunc = "\r\n{0}///<summary>\r\n{0}/// {2}SaveToObject:                      Save the card instance to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual {1} {2}SaveToObject() {{\r\n{0}    return({2}SaveToObject(false, DalteRia.WebServicesUtil.LineTypes.AllLine));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveToObject:                      Save the card instance to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"bExtValue\">            true to use external value</param>\r\n{0}/// <param name=\"eLineType\">            Type of lines to serialize</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual {1} {2}SaveToObject(bool bExtValue, DalteRia.WebServicesUtil.LineTypes eLineType) {{\r\n{0}    return(DalteRia.WebServicesUtil.SaveCInstToObject(this, bExtValue, eLineType, typeof({1})) as {1});\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveToObject:                      Save the card instance to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"type\">                 Type of the object to return</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual object {2}SaveToObject(Type type) {{\r\n{0}    return({2}SaveToObject(false, DalteRia.WebServicesUtil.LineTypes.AllLine, type));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveToObject:                      Save the card instance to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"bExtValue\">            true to use external value</param>\r\n{0}/// <param name=\"eLineType\">            Type of lines to serialize</param>\r\n{0}/// <param name=\"type\">                 Type of the object to return</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual object {2}SaveToObject(bool bExtValue, DalteRia.WebServicesUtil.LineTypes eLineType, Type type) {{\r\n{0}    return(DalteRia.WebServicesUtil.SaveCInstToObject(this, bExtValue, eLineType, type));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}LoadFromObject:                    Load the card instance from the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"obj\">                  Web Services adapter object</param>\r\n{0}public virtual void {2}LoadFromObject(object obj) {{\r\n{0}    {2}LoadFromObject(obj, false, false);\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}LoadFromObject:                    Load the card instance from the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"obj\">                  Web Services adapter object</param>\r\n{0}/// <param name=\"bExtValue\">            true to use external value</param>\r\n{0}/// <param name=\"bAppend\">              true to append the value to the card instance</param>\r\n{0}public virtual void {2}LoadFromObject(object obj, bool bExtValue, bool bAppend) {{\r\n{0}    DalteRia.Field fldInError = null;\r\n\r\n{0}    if (!DalteRia.WebServicesUtil.LoadCInstFromObject(this, bExtValue, bAppend, obj, ref fldInError)) {{\r\n{0}        throw new System.ApplicationException(\"Error in deserialization. Field in error is '\" + fldInError.Group.Name + \".\" + fldInError.Name + \"'\");\r\n{0}    }}\r\n{0}}}\r\n";
        /// <summary>
        /// Same placeholder scheme as the card template, for groups. The save methods return arrays
        /// of the adapter class. It adds per-line save overloads taking a line index, and per-line
        /// load overloads that return the LineState given back by the utility.
        /// </summary>
        private const string m_strGroupFunc = "\r\n{0}///<summary>\r\n{0}/// {2}SaveToArrayOfObject:               Save the card instance to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual {1}[] {2}SaveToArrayOfObject() {{\r\n{0}    return({2}SaveToArrayOfObject(false, DalteRia.WebServicesUtil.LineTypes.AllLine));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveToArrayOfObject:               Save the group instance to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"bExtValue\">            true to use external value</param>\r\n{0}/// <param name=\"eLineType\">            Type of lines to serialize</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual {1}[] {2}SaveToArrayOfObject(bool bExtValue, DalteRia.WebServicesUtil.LineTypes eLineType) {{\r\n{0}    return(DalteRia.WebServicesUtil.SaveGInstToArrayOfObject(this, bExtValue, eLineType, typeof({1})) as {1}[]);\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveToArrayOfObject:               Save the group instance to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"type\">                Type of object to return</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual object[] {2}SaveToArrayOfObject(Type type) {{\r\n{0}    return({2}SaveToArrayOfObject(false, DalteRia.WebServicesUtil.LineTypes.AllLine, type));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveToArrayOfObject:               Save the group instance to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"bExtValue\">            true to use external value</param>\r\n{0}/// <param name=\"eLineType\">            Type of lines to serialize</param>\r\n{0}/// <param name=\"type\">                 Type of object to return</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual object[] {2}SaveToArrayOfObject(bool bExtValue, DalteRia.WebServicesUtil.LineTypes eLineType, Type type) {{\r\n{0}    return(DalteRia.WebServicesUtil.SaveGInstToArrayOfObject(this, bExtValue, eLineType, type));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}LoadFromArrayOfObject:             Load the group instance from an array of Web Services adapter objects\r\n{0}///</summary>\r\n{0}/// <param name=\"arrObj\">               Array of Web Services adapter objects</param>\r\n{0}public virtual void {2}LoadFromArrayOfObject(object[] arrObj) {{\r\n{0}    {2}LoadFromArrayOfObject(arrObj, false, false);\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}LoadFromArrayOfObject:             Load the group instance from an array of Web Services adapter objects\r\n{0}///</summary>\r\n{0}/// <param name=\"arrObj\">               Array of Web Services adapter objects</param>\r\n{0}/// <param name=\"bExtValue\">            true to use external value</param>\r\n{0}/// <param name=\"bAppend\">              true to append the value to the card instance</param>\r\n{0}public virtual void {2}LoadFromArrayOfObject(object[] arrObj, bool bExtValue, bool bAppend) {{\r\n{0}    DalteRia.Field fldInError = null;\r\n\r\n{0}    if (!DalteRia.WebServicesUtil.LoadGInstFromArrayOfObject(this, bExtValue, bAppend, arrObj, ref fldInError)) {{\r\n{0}        throw new System.ApplicationException(\"Error in deserialization. Field in error is '\" + fldInError.Group.Name + \".\" + fldInError.Name + \"'\");\r\n{0}    }}\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveLineToObject:                  Save the specified line to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"iLineIndex\">           Index of the line to save</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual {1} {2}SaveLineToObject(int iLineIndex) {{\r\n{0}    return({2}SaveLineToObject(iLineIndex, false));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveLineToObject:                  Save the specified line to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"iLineIndex\">           Index of the line to save</param>\r\n{0}/// <param name=\"bExtValue\">            true to use external value</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual {1} {2}SaveLineToObject(int iLineIndex, bool bExtValue) {{\r\n{0}    return(DalteRia.WebServicesUtil.SaveLineToObject(this, bExtValue, iLineIndex, typeof({1})) as {1});\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveLineToObject:                  Save the specified line to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"iLineIndex\">           Index of the line to save</param>\r\n{0}/// <param name=\"type\">                 Type of object to return</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual object {2}SaveLineToObject(int iLineIndex, Type type) {{\r\n{0}    return(DalteRia.WebServicesUtil.SaveLineToObject(this, false, iLineIndex, type));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}SaveLineToObject:                  Save the specified line to the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"iLineIndex\">           Index of the line to save</param>\r\n{0}/// <param name=\"bExtValue\">            true to use external value</param>\r\n{0}/// <param name=\"type\">                 Type of object to return</param>\r\n{0}/// <return>\r\n{0}/// The adapter object\r\n{0}/// </return>\r\n{0}public virtual object {2}SaveLineToObject(int iLineIndex, bool bExtValue, Type type) {{\r\n{0}    return(DalteRia.WebServicesUtil.SaveLineToObject(this, bExtValue, iLineIndex, type));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}LoadLineFromObject:                Load the current line with the value of the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"obj\">                  Array of Web Services adapter objects</param>\r\n{0}/// <param name=\"iLineIndex\">           Index of the line to save</param>\r\n{0}/// <return>\r\n{0}/// Line state\r\n{0}/// </return>\r\n{0}public virtual DalteRia.LineState {2}LoadLineFromObject(object obj, int iLineIndex) {{\r\n{0}    return({2}LoadLineFromObject(obj, iLineIndex, false));\r\n{0}}}\r\n\r\n{0}///<summary>\r\n{0}/// {2}LoadLineFromObject:                Load the current line with the value of the Web Services adapter object\r\n{0}///</summary>\r\n{0}/// <param name=\"obj\">                  Array of Web Services adapter objects</param>\r\n{0}/// <param name=\"iLineIndex\">           Index of the line to save</param>\r\n{0}/// <param name=\"bExtValue\">            true to use external value</param>\r\n{0}/// <return>\r\n{0}/// Line state\r\n{0}/// </return>\r\n{0}public virtual DalteRia.LineState {2}LoadLineFromObject(object obj, int iLineIndex, bool bExtValue) {{\r\n{0}    return(DalteRia.WebServicesUtil.LoadLineFromObject(this, bExtValue, iLineIndex, obj));\r\n{0}}}\r\n";

        public WebServicesGenForCS() {
        }

        /// <summary>
        /// The returned name is used both for the private field and for its property, so the two
        /// always agree in type. When AllPropertiesAsString is set, every field becomes "string"
        /// whatever its model type.
        /// </summary>
        protected virtual string GetTypeFromField(Field fld) {
            string str;
            if (AllPropertiesAsString) {
                return "string";
            }
            // Each model type listed here maps to exactly one C# name. SignedInt is the only case
            // whose result depends on the field's size.
            switch (fld.Type) {
                case FieldType.SqlDate:
                case FieldType.IdoDate:
                case FieldType.ProgressDatetime:
                    return "DateTime";

                case FieldType.Character:
                case FieldType.LogicalDate:
                case FieldType.Time:
                case FieldType.UnicodeChar:
                case FieldType.TimeStamp:
                case FieldType.COBOLDateTime:
                case FieldType.Memo:
                case FieldType.DataSetName:
                    return "string";

                case FieldType.SignedBinary:
                case FieldType.BinaryUInt8:
                    return "int";

                case FieldType.SignedInt:
                    // Thresholds follow the digit capacity of the C# types: int holds every
                    // 9-digit value and long every 18-digit value. For example, MaxSize 9 gives
                    // int, MaxSize 12 gives long and MaxSize 20 gives decimal.
                    if (fld.MaxSize < 10) {
                        str = "int";
                    } else if (fld.MaxSize < 19) {
                        str = "long";
                    } else {
                        str = "decimal";
                    }
                    return str;

                case FieldType.SignedAsciiFloat:
                case FieldType.UnsignedAsciiFloat:
                case FieldType.SignedCOBOLFloat:
                case FieldType.UnsignedCOBOLFloat:
                    return "decimal";

                // Any model type not listed here stops the whole generation, so a new field type
                // must be added to this switch before it can appear in a generated class.
                default:
                    throw new ApplicationException("Unknown Rep++ type " + fld.Type.ToString());
            }
        }

        /// <summary>
        /// Emits a doc comment line and a private field line, both indented by strIndent plus four
        /// spaces. The type is padded to 40 characters so field names line up in a column. For
        /// example, "int" is followed by 37 spaces and then the name.
        /// </summary>
        protected virtual string GenerateField(string strFieldType, string strFieldName, string strIndent, string strRem) {
            return (strIndent + "    ///<summary>" + this.PurifyRemark(strRem) + "</summary>\r\n" + strIndent + "    private " + strFieldType.PadRight(40, ' ') + strFieldName + ";\r\n");
        }

        /// <summary>
        /// The "m_fld" prefix must match the one used in the field-based GenerateProperty, because
        /// the property body refers to this field by name. The field's Prompt becomes its summary
        /// text.
        /// </summary>
        protected virtual string GenerateField(Field fld, string strIndent) {
            return this.GenerateField(this.GetTypeFromField(fld), "m_fld" + fld.Name, strIndent, fld.Prompt);
        }

        /// <summary>
        /// A child group is held as an array of its generated class, named "m_grp" plus the group
        /// name.
        /// </summary>
        protected virtual string GenerateField(CardGroup cgrp, string strIndent) {
            return this.GenerateField(this.GenerateGroupClassName(cgrp, cgrp.Group) + "[]", "m_grp" + cgrp.Group.Name, strIndent, "Group " + cgrp.Group.Name);
        }

        /// <summary>
        /// Emits a public property whose getter and setter read and write strFieldName on one line.
        /// strFieldName must be the name that GenerateField produced for the backing field.
        /// </summary>
        protected virtual string GenerateProperty(string strPropType, string strPropName, string strFieldName, string strIndent, string strRem) {
            return (strIndent + "    ///<summary>" + this.PurifyRemark(strRem) + "</summary>\r\n" + strIndent + "    public " + strPropType + " " + strPropName + " {\r\n" + strIndent + "        get { return(" + strFieldName + "); } set { " + strFieldName + " = value; }\r\n" + strIndent + "    }\r\n");
        }

        /// <summary>
        /// The type comes from the same GetTypeFromField call as the field, and the backing field
        /// name is built the same way, so the pair stays consistent.
        /// </summary>
        protected virtual string GenerateProperty(Field fld, string strIndent) {
            return this.GenerateProperty(this.GetTypeFromField(fld), this.GenerateFieldPropName(fld), "m_fld" + fld.Name, strIndent, fld.Prompt);
        }

        /// <summary>
        /// Pairs with the CardGroup overload of GenerateField: the same array type and the same
        /// "m_grp" field name.
        /// </summary>
        protected virtual string GenerateProperty(CardGroup cgrp, string strIndent) {
            return this.GenerateProperty(this.GenerateGroupClassName(cgrp, cgrp.Group) + "[]", this.GenerateCardGroupPropName(cgrp), "m_grp" + cgrp.Group.Name, strIndent, "Group " + cgrp.Group.Name);
        }

        /// <summary>
        /// With a card group, only array fields for its child card groups are emitted, and
        /// grp.Fields is not read. Without one, the output holds the optional line state field
        /// followed by one field per model field. The 0x1000 capacity is only an initial size, and
        /// the builder grows past 4096 characters as needed.
        /// </summary>
        protected virtual string GenerateGroupFields(CardGroup cgrp, Group grp, string strIndent) {
            StringBuilder builder = new StringBuilder("", 0x1000);
            if (cgrp != null) {
                foreach (CardGroup group in cgrp.ChildCardGroups) {
                    builder.Append(this.GenerateField(group, strIndent));
                }
                return builder.ToString();
            }
            if (this.AddLineState) {
                builder.Append(this.GenerateField("int", "m_iLineState", strIndent, "Line state"));
            }
            foreach (Field field in grp.Fields) {
                builder.Append(this.GenerateField(field, strIndent));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Mirrors GenerateGroupFields branch for branch, so each emitted field gets a property in
        /// the same order. A line break goes before every property except the first, which leaves
        /// one blank line between properties and none at either end.
        /// </summary>
        protected virtual string GenerateGroupProperties(CardGroup cgrp, Group grp, string strIndent) {
            StringBuilder builder = new StringBuilder("", 0x1000);
            if (cgrp != null) {
                foreach (CardGroup group in cgrp.ChildCardGroups) {
                    if (builder.Length != 0) {
                        builder.Append("\r\n");
                    }
                    builder.Append(this.GenerateProperty(group, strIndent));
                }
                return builder.ToString();
            }
            if (this.AddLineState) {
                if (builder.Length != 0) {
                    builder.Append("\r\n");
                }
                // The line state property is named WSLineState and wraps the m_iLineState field
                // added by GenerateGroupFields under the same AddLineState flag.
                builder.Append(this.GenerateProperty("int", "WSLineState", "m_iLineState", strIndent, "Line state"));
            }
            foreach (Field field in grp.Fields) {
                if (builder.Length != 0) {
                    builder.Append("\r\n");
                }
                builder.Append(this.GenerateProperty(field, strIndent));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Layout is: summary, class header, fields, a blank line, properties, then a closing brace
        /// marked with the class name. Child group classes are appended after the closing brace, so
        /// they come out as sibling classes at the same indent rather than nested ones. Each
        /// child's base class name is derived from strTypedInstGrpClassPrefix. Recursion stops at
        /// card groups with no children.
        /// </summary>
        protected virtual string GenerateGroupClass(CardGroup cgrp, Group grp, int iIndent, string strBaseClass, string strTypedInstGrpClassPrefix) {
            string str = "".PadRight(iIndent, ' ');
            string str2 = this.GenerateGroupClassName(cgrp, grp);
            StringBuilder builder = new StringBuilder("", 0x1000);
            builder.Append("\r\n");
            builder.Append(str);
            builder.Append("///<summary>Web Services adapter class for a group</summary>\r\n");
            builder.Append(str);
            builder.Append("public class ");
            builder.Append(str2);
            // A null or empty base class name leaves out the inheritance clause, giving a plain
            // "public class Name {".
            builder.Append((strBaseClass == null) || (strBaseClass == string.Empty) ? "" : (" : " + strBaseClass));
            builder.Append(" {\r\n");
            builder.Append(this.GenerateGroupFields(cgrp, grp, str));
            builder.Append("\r\n");
            builder.Append(this.GenerateGroupProperties(cgrp, grp, str));
            builder.Append(str);
            builder.Append("} // Class ");
            builder.Append(str2);
            builder.Append("\r\n");
            if (cgrp != null) {
                foreach (CardGroup group in cgrp.ChildCardGroups) {
                    // The same iIndent is passed down unchanged, so every class in the hierarchy
                    // shares one indentation level.
                    builder.Append(this.GenerateGroupClass(group, group.Group, iIndent, this.GenerateGroupBaseClassName(group, strTypedInstGrpClassPrefix), strTypedInstGrpClassPrefix));
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// A bare group has no card group, so the null argument selects the branch that emits its
        /// line state and Field members.
        /// </summary>
        public override string GenerateGroupClass(Group grp, int iIndent, string strBaseClass, string strTypedInstGrpClassPrefix) {
            return this.GenerateGroupClass(null, grp, iIndent, strBaseClass, strTypedInstGrpClassPrefix);
        }

        /// <summary>
        /// Only ChildCardGroups[0] is read, so the card needs at least one child card group, and
        /// any others are not generated. The output starts with the card class, which holds one
        /// array of the root group class. The full group class hierarchy follows, and its root's
        /// base class comes from GenerateGroupBaseClassName.
        /// </summary>
        public override string GenerateCardClass(Card crd, int iIndent, string strCardBaseClass, string strGroupBaseClass, string strTypedInstGrpClassPrefix) {
            string str = "".PadRight(iIndent, ' ');
            string str2 = this.GenerateCardClassName(crd);
            // The root card group serves twice: as the element type of the card's array member and
            // as the start of the group class recursion below.
            CardGroup cgrp = crd.ChildCardGroups[0];
            StringBuilder builder = new StringBuilder("", 0x1000);
            builder.Append(str);
            builder.Append("///<summary>Web Services adapter class for a card</summary>\r\n");
            builder.Append(str);
            builder.Append("public class ");
            builder.Append(str2);
            builder.Append((strCardBaseClass == null) || (strCardBaseClass == string.Empty) ? "" : (" : " + strCardBaseClass));
            builder.Append(" {\r\n");
            builder.Append(this.GenerateField(cgrp, str));
            builder.Append("\r\n");
            builder.Append(this.GenerateProperty(cgrp, str));
            builder.Append(str);
            builder.Append("} // Class ");
            builder.Append(str2);
            builder.Append("\r\n");
            builder.Append(this.GenerateGroupClass(cgrp, cgrp.Group, iIndent, this.GenerateGroupBaseClassName(cgrp, strTypedInstGrpClassPrefix), strTypedInstGrpClassPrefix));
            return builder.ToString();
        }

        /// <summary>
        /// The class name is qualified with the container class so the emitted helpers can refer to
        /// the adapter class from outside it. For example, iIndent 4 and container "Svc" with card
        /// class "X" fill {0} with four spaces and {1} with "Svc.X".
        /// </summary>
        public override string GenerateCardSerializationFunctions(string strContainerClassName, Card crd, int iIndent) {
            string str = "".PadRight(iIndent, ' ');
            string str3 = strContainerClassName + "." + this.GenerateCardClassName(crd);
            // The argument order must match the template placeholders: indent, qualified class
            // name, then the method prefix that starts every emitted method name.
            return string.Format(m_strCardFunc, new object[] { str, str3, WEB_SERV_METHOD_PREFIX });
        }

        /// <summary>
        /// Works the same way as the card version, except that the class name comes from
        /// GenerateGroupClassName with both the card group and the group, so it names the same
        /// class that GenerateGroupClass emitted.
        /// </summary>
        public override string GenerateGroupSerializationFunctions(string strContainerClassName, CardGroup cgrp, Group grp, int iIndent) {
            string str = "".PadRight(iIndent, ' ');
            string str3 = strContainerClassName + "." + this.GenerateGroupClassName(cgrp, grp);
            return string.Format(m_strGroupFunc, new object[] { str, str3, WEB_SERV_METHOD_PREFIX });
        }
    }
}
