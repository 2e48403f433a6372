/*
 * Generates Visual Basic source text for typed wrapper classes over the groups and cards of a
 * DalteRia application model. The public overrides write a signature, an Imports line and an
 * optional Namespace block. They then call private builders that walk the card-group tree
 * recursively and append class text to StringBuilders. Generated classes carry an "I_" prefix and
 * the TypedInstanceClass attribute with 100. The "user" variants emit thin subclasses of them with
 * 200. When bGenWS is set, serialization members come from WSGenerator. Regeneration is forwarded
 * to the base with the ".vb" extension.
 */
using System;
using System.Text;

using DalteRia;
using DalteRia.Toolkit.Web;

namespace DalteRia.Toolkit {
    public class TypedInstanceGenForVB : TypedInstanceGenBase {
        const string m_strRem = "'''";
        #region constructor/destructor
        /// <summary>
        /// Builds the base with a new WebServicesGenForVB, so each generator instance gets its own
        /// web-service generator.
        /// </summary>
        public TypedInstanceGenForVB() : base(new WebServicesGenForVB()) {}
        #endregion
        #region generate code for class definition
        /// <summary>
        /// Returns the text of one generated group class, and works in two modes. With cgrp null it
        /// emits a standalone group: field-name constructor, Create functions, field properties and
        /// optional web-service code. With cgrp set it emits a group nested in a card: a plain
        /// constructor, one property per child card group, then a nested class for each child by
        /// recursion. All nested text is appended before "End Class", so child classes become
        /// nested types.
        /// </summary>
        string IntGenerateTypedGroupInstance(CardGroup cgrp, Group grp, string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix, string strNameSpace, string strBaseClassName, int iLevel, bool bGenWS) {
            var sb = new StringBuilder(null, 4096);
            WebServicesGenBase gen = WSGenerator;
            string       strCrdName, strGrpClassName, strGrpPropertyName, strFldPropertyName, strFldInstanceTypeName, strBaseClass, strIndent;

            // Indent is four spaces per level. The standalone call passes level 1 (4 spaces), and
            // each recursion adds 4 more, so a child of that class is indented 8.
            strIndent = "".PadRight((iLevel) * 4, ' ');
            sb = new StringBuilder(null, 4096);

            int iTotal          = grp.Fields.Count;
            // The "I_" prefix names the generated class. The unprefixed wrapper name below is the
            // type that Create returns and that properties are declared as. Nested groups take
            // their name from the card group, standalone ones from the group.
            strGrpClassName     = DecorateGroupClassName("I_" + strGrpClassPrefix, cgrp != null ? GetCardGroupName(cgrp) : GetGroupName(grp));
            // An empty base name falls back to DalteRia.TypedGroupInstanceBase. Recursive calls
            // always pass a non-empty, namespace-qualified base.
            strBaseClass        = strBaseClassName != string.Empty ?  strBaseClassName : "DalteRia.TypedGroupInstanceBase";
            // Counts the field names written so far, so that the last entry of the array literal
            // can be told apart from the others.
            int iLeft = 0;

            string strWrapGrpClassName = DecorateGroupClassName(strGrpClassPrefix, cgrp != null ? GetCardGroupName(cgrp) : GetGroupName(grp));
            sb.Append(strIndent + "''' <summary>\r\n");
            sb.Append(strIndent + "''' Typed Instance of group " + grp.Name + "\r\n");
            sb.Append(strIndent + "''' </summary>\r\n");
            if (cgrp == null) {
                // Only standalone groups get the TypedInstanceClass attribute; classes nested in a
                // card class are emitted without it.
                sb.Append(strIndent + "<DalteRia.TypedInstanceClass(\"" + grp.Name + "\", 100)> _\r\n");
            }
            sb.Append(strIndent + "Public Class " + strGrpClassName + "\r\n");
            sb.Append(strIndent + "    Inherits " + strBaseClass + "\r\n");
            sb.Append(strIndent + "    ''' <summary>\r\n");
            sb.Append(strIndent + "    ''' Class constructor.\r\n");
            sb.Append(strIndent + "    ''' </summary>\r\n");
            sb.Append(strIndent + "    ''' <param name=\"pobj\">    Reference to the internal object</param>\r\n");
            sb.Append(strIndent + "    Public Sub New(pobj As Int32)\r\n");
            if (cgrp == null) {
                // The generated constructor hands the base the names of all fields in declaration
                // order, one per line, as VB line-continued arguments.
                sb.Append(strIndent + "        MyBase.New(pobj, _\r\n");
                sb.Append(strIndent + "               New string() { _\r\n");
                foreach (Field fld in grp.Fields) {
                    iLeft++;
                    // Every entry but the last ends with ", _". The last ends with " _" so the
                    // closing brace line can follow. With three fields: "a", _ / "b", _ / "c" _.
                    // With no fields the loop writes nothing and the array is empty.
                    sb.Append(strIndent + "                                                \"" + fld.Name + "\"" + ((iLeft != iTotal) ? ", _" : " _") + "\r\n");
                }
                sb.Append(strIndent + "                                               })\r\n");
            }
            else {
                sb.Append(strIndent + "        MyBase.New(pobj)\r\n");
            }
            sb.Append(strIndent + "    End Sub\r\n");
            if (cgrp == null) {
                sb.Append("\r\n");
                sb.Append(strIndent + "    ''' <summary>\r\n");
                sb.Append(strIndent + "    ''' Create:               Create a new instance.\r\n");
                sb.Append(strIndent + "    ''' </summary>\r\n");
                sb.Append(strIndent + "    ''' <param name=\"app\">    Rep++ application object</param>\r\n");
                sb.Append(strIndent + "    ''' <returns>\r\n");
                sb.Append(strIndent + "    ''' New instance\r\n");
                sb.Append(strIndent + "    ''' </returns>\r\n");
                // Wrapper returned by the public Create is the unprefixed class name, not the I_
                // class being generated.
                sb.Append(strIndent + "    Public Shared Function Create(app As DalteRia.Application) As " + strWrapGrpClassName + "\r\n");
                sb.Append(strIndent + "        Return CType(app.Groups(\"" + grp.Name + "\").GroupInstances.Create(DalteRia.GroupType.sdHorizontal), " + strWrapGrpClassName + ")\r\n");
                sb.Append(strIndent + "    End Function\r\n");
                sb.Append("\r\n");
                sb.Append(strIndent + "    ''' <summary>\r\n");
                sb.Append(strIndent + "    ''' Create:               Create a new instance of the specified type.\r\n");
                sb.Append(strIndent + "    ''' </summary>\r\n");
                sb.Append(strIndent + "    ''' <param name=\"app\">    Rep++ application object</param>\r\n");
                sb.Append(strIndent + "    ''' <param name=\"type\">   Type of the wrapper class to create</param>\r\n");
                sb.Append(strIndent + "    ''' <returns>\r\n");
                sb.Append(strIndent + "    ''' New instance\r\n");
                sb.Append(strIndent + "    ''' </returns>\r\n");
                // The second Create overload lets a caller build an instance of a chosen wrapper
                // type rather than the default.
                sb.Append(strIndent + "    Protected Shared Function Create(ByVal app As DalteRia.Application, type As Type) As " + strWrapGrpClassName + "\r\n");
                sb.Append(strIndent + "        Dim giRetVal        As DalteRia.GroupInstance\r\n");
                sb.Append(strIndent + "        Dim grp             As DalteRia.Group\r\n");
                sb.Append(strIndent + "        Dim typeOld         As Type\r\n");
                sb.Append(strIndent + "        Dim typedInstFact   As DalteRia.TypedInstanceFactory\r\n");
                sb.Append("\r\n");
                sb.Append(strIndent + "        grp             = app.Groups(\"" + grp.Name + "\")\r\n");
                sb.Append(strIndent + "        typedInstFact   = CType(app.GetObjFactory(GetType(DalteRia.GroupInstance)), DalteRia.TypedInstanceFactory)\r\n");
                // The generated code saves the type currently associated with the group and
                // registers the requested type for one Create call. It then restores the saved
                // type in Finally, so the association is put back even if Create throws.
                sb.Append(strIndent + "        typeOld         = typedInstFact.GetTypeAssociateWithGroup(grp)\r\n");
                sb.Append(strIndent + "        typedInstFact.AddGroup(grp, type)\r\n");
                sb.Append(strIndent + "        Try\r\n");
                sb.Append(strIndent + "            giRetVal = grp.GroupInstances.Create(DalteRia.GroupType.sdHorizontal)\r\n");
                sb.Append(strIndent + "        Finally\r\n");
                sb.Append(strIndent + "            typedInstFact.AddGroup(grp, typeOld)\r\n");
                sb.Append(strIndent + "        End Try\r\n");
                sb.Append(strIndent + "        Return CType(giRetVal, " + strWrapGrpClassName + ")\r\n");
                sb.Append(strIndent + "    End Function\r\n");

                // One read-only property per field, in field order, each fetching the field
                // instance by its name and casting it.
                foreach (Field fld in grp.Fields) {
                    strFldPropertyName      = DecorateFieldPropertyName(    strFldPropertyPrefix, GetFieldName(fld));
                    // Derives the VB field-instance type from the runtime type name of the field
                    // object. For example, a class named TextField becomes TextFieldInstance.
                    // Replace acts on every occurrence of "Field" in the name.
                    strFldInstanceTypeName  = fld.GetType().Name.Replace("Field", "FieldInstance");
                    sb.Append("\r\n");
                    sb.Append(strIndent +  "    ''' <summary>\r\n");
                    // The field prompt is copied verbatim into the generated summary line.
                    sb.Append(strIndent +  "    ''' " + fld.Prompt + "\r\n");
                    sb.Append(strIndent +  "    ''' </summary>\r\n");
                    sb.Append(strIndent +  "    Public ReadOnly Property " + strFldPropertyName + " As DalteRia." + strFldInstanceTypeName + "\r\n");
                    sb.Append(strIndent +  "        Get\r\n");
                    sb.Append(strIndent +  "            Return(CType(FieldInstances(\"" + fld.Name + "\"), DalteRia." + strFldInstanceTypeName + "))\r\n");
                    sb.Append(strIndent +  "        End Get\r\n");
                    sb.Append(strIndent +  "    End Property\r\n");
                }
                if (bGenWS) {
                    // Inside this branch cgrp is null, so strCrdName takes the generated group
                    // class name.
                    strCrdName = cgrp == null ? strGrpClassName : DecorateCardClassName(strCrdClassPrefix, GetCardName(cgrp.Card));
                    sb.Append("\r\n");
                    // Web-service members are indented iLevel*4+4 spaces, one level deeper than
                    // the class header, so they sit at member level; at level 1 that is 8 spaces.
                    sb.Append(gen.GenerateGroupSerializationFunctions(strCrdName, cgrp, grp, iLevel * 4 + 4));
                    sb.Append("\r\n");
                    sb.Append(gen.GenerateGroupClass(grp, iLevel * 4 + 4, "", strGrpClassPrefix));
                }
            }
            else {
                string strChildGrpName;
                string strChildGrpClassName;

                // First pass emits one accessor per child card group. The second pass below emits
                // the child classes, so all properties come before all nested classes in the
                // output.
                foreach (CardGroup cgrpChild in cgrp.ChildCardGroups) {
                    strChildGrpName         = cgrpChild.Group.Name;
                    strChildGrpClassName    = DecorateGroupClassName(strGrpClassPrefix, GetCardGroupName(cgrpChild));
                    strGrpPropertyName      = DecorateGroupPropertyName(strGrpPropertyPrefix, GetCardGroupName(cgrpChild));
                    sb.Append("\r\n");
                    sb.Append(strIndent +  "    ''' <summary>\r\n");
                    sb.Append(strIndent +  "    ''' Gets the wrapper for the instance of group " + strChildGrpName + "\r\n");
                    sb.Append(strIndent +  "    ''' </summary>\r\n");
                    sb.Append(strIndent +  "    Public ReadOnly Property " + strGrpPropertyName + " As " + strChildGrpClassName + "\r\n");
                    sb.Append(strIndent +  "        Get \r\n");
                    sb.Append(strIndent +  "            Dim ginstChild As DalteRia.GroupInstance\r\n");
                    sb.Append("\r\n");
                    // The generated getter yields Nothing when CurrentLine is -1; otherwise it
                    // returns the child group instance looked up by the child group's name.
                    sb.Append(strIndent +  "            ginstChild = CType(IIf(CurrentLine <> -1, ChildGroupInstances(\"" + strChildGrpName + "\"), Nothing), DalteRia.GroupInstance)\r\n");
                    sb.Append(strIndent +  "            Return(CType(ginstChild, " + strChildGrpClassName + "))\r\n");
                    sb.Append(strIndent +  "        End Get\r\n");
                    sb.Append(strIndent +  "    End Property\r\n");
                }
                foreach (CardGroup cgrpChild in cgrp.ChildCardGroups) {
                    // Each child class is generated one level deeper, with its base set to
                    // strNameSpace plus "." plus the child group's unprefixed wrapper name. A
                    // nested card-group class therefore inherits from the standalone group's
                    // wrapper class in that namespace.
                    sb.Append(IntGenerateTypedGroupInstance(cgrpChild, cgrpChild.Group, strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix, strNameSpace, strNameSpace + "." + DecorateGroupClassName(strGrpClassPrefix, GetGroupName(cgrpChild.Group)), iLevel + 1, bGenWS));
                }
            }
            // The trailing VB comment repeats the generated class name to mark which class is
            // closed.
            sb.Append(strIndent + "End Class ' class " + strGrpClassName + "\r\n");
            return sb.ToString();
        }

        /// <summary>
        /// Emits one read-only property for this card group and then, depth-first, for every
        /// descendant, all at the same 8-space member indent. The card class thus gets a flat list
        /// of accessors covering the whole tree. Property names come from the card group, while the
        /// property type is the group's unprefixed wrapper class.
        /// </summary>
        string GenerateGroupInstanceProperty(CardGroup cgrp, string strGrpClassPrefix, string strGrpPropertyPrefix) {
            var sb = new StringBuilder(null, 4096);

            string strGrpClassName, strGrpPropertyName;
            string strGrpName = cgrp.Group.Name;


            strGrpPropertyName      = DecorateGroupPropertyName(strGrpPropertyPrefix, GetCardGroupName(cgrp));
            strGrpClassName         = DecorateGroupClassName(strGrpClassPrefix, GetGroupName(cgrp.Group));

            sb.Append("\r\n");
            sb.Append("        ''' <summary>\r\n");
            sb.Append("        ''' Gets the wrapper for the instance of group " + strGrpName + "\r\n");
            sb.Append("        ''' </summary>\r\n");
            sb.Append("        Public ReadOnly Property " + strGrpPropertyName + " As " + strGrpClassName + "\r\n");
            sb.Append("            Get\r\n");
            // Only the top card group has no parent and maps to RootGroupInstance. Every other
            // group is resolved through GetCurrentGroupInstance on the card group found by its
            // group name.
            if (cgrp.Parent == null) { 
                sb.Append("                Return(CType(RootGroupInstance, " + strGrpClassName + "))\r\n");
            } 
            else {
                sb.Append("                Return(CType(GetCurrentGroupInstance(Card.FindCardGroup(\"" + strGrpName + "\")), " + strGrpClassName + "))\r\n");
            }
            sb.Append("            End Get\r\n");
            sb.Append("        End Property\r\n");

            foreach (CardGroup cgrpChild in cgrp.ChildCardGroups) {
                sb.Append(GenerateGroupInstanceProperty(cgrpChild, strGrpClassPrefix, strGrpPropertyPrefix));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Returns the text of the generated card class. It has a constructor, a Create that adds a
        /// card instance, and a Create that temporarily swaps the factory's card type. It also
        /// includes accessor properties for the card-group tree and optional web-service members.
        /// The class itself sits at a fixed 4-space indent, members at 8.
        /// </summary>
        string IntGenerateTypedCardInstance(Card crd, string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix, string strCrdBaseClassName, string strGrpBaseClassName, bool bGenWS) {
            var sb = new StringBuilder(null, 4096);
            WebServicesGenBase gen = WSGenerator;

            sb = new StringBuilder(null, 4096);
            // Generated class gets the "I_" prefix. The unprefixed name on the next lines is the
            // wrapper type returned by both Create functions.
            string       strWrapCrdClassName = DecorateCardClassName("I_" + strCrdClassPrefix, GetCardName(crd));
            // An empty card base name falls back to DalteRia.TypedCardInstanceBase.
            string       strBaseClass        = strCrdBaseClassName != string.Empty ?  strCrdBaseClassName : "DalteRia.TypedCardInstanceBase";
            string       strWrapCardClassName = DecorateCardClassName(strCrdClassPrefix, GetCardName(crd));
            sb.Append("    ''' <summary>\r\n");
            sb.Append("    ''' Typed Instance of card " + crd.Name + "\r\n");
            sb.Append("    ''' </summary>\r\n");
            // Generated card classes are tagged with the card name and 100; user card subclasses
            // use 200.
            sb.Append("    <DalteRia.TypedInstanceClass(\"" + crd.Name + "\", 100)> _\r\n");
            sb.Append("    Public Class " + strWrapCrdClassName + "\r\n");
            sb.Append("        Inherits " + strBaseClass + "\r\n");
            sb.Append("\r\n");
            sb.Append("        ''' <summary>\r\n");
            sb.Append("        ''' Class constructor.\r\n");
            sb.Append("        ''' </summary>\r\n");
            sb.Append("        ''' <param name=\"pobj\">    Reference to the internal object</param>\r\n");
            sb.Append("        Public Sub New(pobj As Int32)\r\n");
            sb.Append("            MyBase.New(pobj)\r\n");
            sb.Append("        End Sub\r\n");
            sb.Append("\r\n");
            sb.Append("        ''' <summary>\r\n");
            sb.Append("        ''' Create:               Create a new instance.\r\n");
            sb.Append("        ''' </summary>\r\n");
            sb.Append("        ''' <param name=\"app\">    Rep++ application object</param>\r\n");
            sb.Append("        ''' <returns>\r\n");
            sb.Append("        ''' New instance\r\n");
            sb.Append("        ''' </returns>\r\n");
            sb.Append("        Public Shared Function Create(app As DalteRia.Application) As " + strWrapCardClassName + "\r\n");
            sb.Append("            Return CType(app.Cards(\"" + crd.Name + "\").CardInstances.Add(), " + strWrapCardClassName + ")\r\n");
            sb.Append("        End Function\r\n");
            sb.Append("\r\n");
            sb.Append("        ''' <summary>\r\n");
            sb.Append("        ''' Create:                     Create a new instance of the specified type.\r\n");
            sb.Append("        ''' </summary>\r\n");
            sb.Append("        ''' <param name=\"app\">          Rep++ application object</param>\r\n");
            sb.Append("        ''' <param name=\"typeWrapper\">  Type of the wrapper class to create</param>\r\n");
            sb.Append("        ''' <returns>\r\n");
            sb.Append("        ''' New instance\r\n");
            sb.Append("        ''' </returns>\r\n");
            sb.Append("        Public Shared Function Create(app As DalteRia.Application, typeWrapper As System.Type) As " + strWrapCardClassName + "\r\n");
            sb.Append("            Dim ciRetVal      As DalteRia.CardInstance\r\n");
            sb.Append("            Dim crd           As DalteRia.Card\r\n");
            sb.Append("            Dim typeOld       As System.Type\r\n");
            sb.Append("            Dim typedInstFact As DalteRia.TypedInstanceFactory\r\n");
            sb.Append("\r\n");
            sb.Append("            crd             = app.Cards(\"" + crd.Name + "\")\r\n");
            sb.Append("            typedInstFact   = CType(app.GetObjFactory(GetType(DalteRia.CardInstance)), DalteRia.TypedInstanceFactory)\r\n");
            // Same save, swap and restore pattern as the group version: the previous card type is
            // restored in Finally whether or not Add succeeds.
            sb.Append("            typeOld         = typedInstFact.GetTypeAssociateWithCard(crd)\r\n");
            sb.Append("            typedInstFact.AddCard(crd, typeWrapper)\r\n");
            sb.Append("            Try \r\n");
            sb.Append("                ciRetVal = crd.CardInstances.Add()\r\n");
            sb.Append("            Finally\r\n");
            sb.Append("                typedInstFact.AddCard(crd, typeOld)\r\n");
            sb.Append("            End Try\r\n");
            sb.Append("            Return CType(ciRetVal, " + strWrapCardClassName + ")\r\n");
            sb.Append("        End Function\r\n");

            // Only the first child card group is used; GenerateGroupInstanceProperty then recurses
            // through its descendants.
            CardGroup cgrp = crd.ChildCardGroups[0];
            if(cgrp != null) {
                sb.Append(GenerateGroupInstanceProperty(cgrp, strGrpClassPrefix, strGrpPropertyPrefix));
                if(bGenWS) {
                    sb.Append("\r\n");
                    // Indent 8 places the serialization members at member level inside the 4-space
                    // class declaration.
                    sb.Append(gen.GenerateCardSerializationFunctions(strWrapCrdClassName, crd, 8));
                    sb.Append("\r\n");
                    sb.Append(gen.GenerateCardClass(crd, 8, "", "", strGrpClassPrefix));
                }
            }
            sb.Append("    End Class ' class " + strWrapCrdClassName + "\r\n");
            return sb.ToString();
        }

        #endregion
        #region public functions
        /// <summary>
        /// Emits a small subclass of the "I_" group class that adds only a constructor passing pobj
        /// through. It is tagged with the group name and 200.
        /// </summary>
        public override string GenerateUserTypedGroupInstance(Group grp, string strGrpClassPrefix, string strNameSpace, string strRootNameSpace) {
            var sb = new StringBuilder(null, 4096);
            // Namespace lines are written only when a namespace is given; otherwise the class is
            // still emitted at a 4-space indent.
            bool bHasNameSpace = strNameSpace != string.Empty;
            string indent = "    ";
            sb = new StringBuilder(null, 4096);

            // The signature block is requested with VB's comment character.
            sb.Append(GenerateSignature("'"));
            sb.Append("Imports System\r\n");
            sb.Append("\r\n");
            if(bHasNameSpace) {
                sb.Append("Namespace " + strNameSpace + "\r\n");
            }
            string wrapperName = DecorateGroupClassName(strGrpClassPrefix, GetGroupName(grp));
            // The base name must match the class name produced by IntGenerateTypedGroupInstance
            // for the same prefix and group, or the subclass would not compile.
            string baseName = DecorateGroupClassName("I_" + strGrpClassPrefix, GetGroupName(grp));
            sb.Append(indent + "''' <summary>\r\n");
            sb.Append(indent + "''' Typed Instance of group " + grp.Name + "\r\n");
            sb.Append(indent + "''' </summary>\r\n");
            sb.Append(indent + "<DalteRia.TypedInstanceClass(\"" + grp.Name + "\", 200)> _\r\n");
            sb.Append(indent + "Public Class " + wrapperName + "\r\n");
            sb.Append(indent + "    Inherits " + baseName + "\r\n");

            sb.Append(indent + "    ''' <summary>\r\n");
            sb.Append(indent + "    ''' Class constructor.\r\n");
            sb.Append(indent + "    ''' </summary>\r\n");
            sb.Append(indent + "    ''' <param name=\"pobj\">    Reference to the internal object</param>\r\n");
            sb.Append(indent + "    Public Sub New(pobj As Int32)\r\n" );
            sb.Append(indent + "        MyBase.New(pobj)\r\n");
            sb.Append(indent + "    End Sub\r\n");

            sb.Append(indent + "End Class ' class " + wrapperName + "\r\n");
            if(bHasNameSpace) {
                sb.Append("End Namespace ' namespace " + strNameSpace + "\r\n");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Public entry for a standalone group: it wraps the output of
        /// IntGenerateTypedGroupInstance, called with a null card group and level 1, in a
        /// signature, imports and an optional namespace.
        /// </summary>
        public override string GenerateTypedGroupInstance(Group grp, string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix, string strNameSpace, string strRootNameSpace, string strBaseClassName, bool bGenWS) {
            var sb = new StringBuilder(null, 4096);
            bool bHasNameSpace = strNameSpace != string.Empty;
            sb = new StringBuilder(null, 4096);

            sb.Append(GenerateSignature("'"));
            sb.Append("Imports System\r\n");
            sb.Append("\r\n");
            if(bHasNameSpace) {
                sb.Append("Namespace " + strNameSpace + "\r\n");
            }
            sb.Append(IntGenerateTypedGroupInstance(null, grp, strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix, strNameSpace, strBaseClassName, 1, bGenWS));
            if(bHasNameSpace) {
                sb.Append("End Namespace ' namespace " + strNameSpace + "\r\n");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Emits the user card subclass deriving from the "I_" card class. It returns an empty
        /// string when the card has no child card groups, the same condition under which
        /// GenerateTypedCardInstance returns empty.
        /// </summary>
        public override string GenerateUserTypedCardInstance(Card crd, string strCrdClassPrefix,    string strNameSpace, string strRootNameSpace) {
            var sb = new StringBuilder(null, 4096);
            bool bHasNameSpace = strNameSpace != string.Empty;
            sb = new StringBuilder(null, 4096);
            if(crd.ChildCardGroups.Count == 0) { return string.Empty; }
            sb.Append(GenerateSignature("'"));
            sb.Append("Imports System\r\n");
            sb.Append("\r\n");
            if(bHasNameSpace) {
                sb.Append("Namespace " + strNameSpace + "\r\n");
            }
                string       strWrapCardClassName = DecorateCardClassName(strCrdClassPrefix, GetCardName(crd));
                // Must produce the same name as the class emitted by IntGenerateTypedCardInstance,
                // since the subclass inherits from it.
                string       strWrapCrdClassName = DecorateCardClassName("I_" + strCrdClassPrefix, GetCardName(crd));
                sb.Append("    ''' <summary>\r\n");
                sb.Append("    ''' Typed Instance of card " + crd.Name + "\r\n");
                sb.Append("    ''' </summary>\r\n");
                sb.Append("    <DalteRia.TypedInstanceClass(\"" + crd.Name + "\", 200)> _\r\n");
                sb.Append("    Public Class " + strWrapCardClassName + "\r\n");
                sb.Append("        Inherits " + strWrapCrdClassName + "\r\n");
                sb.Append("\r\n");
                sb.Append("        ''' <summary>\r\n");
                sb.Append("        ''' Class constructor.\r\n");
                sb.Append("        ''' </summary>\r\n");
                sb.Append("        ''' <param name=\"pobj\">    Reference to the internal object</param>\r\n");
                sb.Append("        Public Sub New(pobj As Int32)\r\n" );
                sb.Append("            MyBase.New(pobj)\r\n");
                sb.Append("        End Sub\r\n");
            sb.Append("    End Class ' class " + strWrapCardClassName + "\r\n");
            if(bHasNameSpace) {
                sb.Append("End Namespace ' namespace " + strNameSpace + "\r\n");
            }
            return sb.ToString();
        }
        public override string GenerateTypedCardInstance(Card crd, string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix, string strNameSpace,    string strRootNameSpace, string strCrdBaseClassName, string strGrpBaseClassName, bool bGenWS) {
            var sb = new StringBuilder(null, 4096);
            bool bHasNameSpace = strNameSpace != string.Empty;
            sb = new StringBuilder(null, 4096);
            // This guard ensures a first child card group exists before it is read here and inside
            // IntGenerateTypedCardInstance. Cards without groups produce no file text.
            if(crd.ChildCardGroups.Count == 0) { return string.Empty; }
            CardGroup cgrp = crd.ChildCardGroups[0];
            sb.Append(GenerateSignature("'"));
            sb.Append("Imports System\r\n");
            sb.Append("\r\n");
            if(bHasNameSpace) {
                sb.Append("Namespace " + strNameSpace + "\r\n");
            }
            // The group base class name is handed on, though the card builder uses only the card
            // base name.
            sb.Append(IntGenerateTypedCardInstance(crd, strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix, strCrdBaseClassName, strGrpBaseClassName, bGenWS));
            if(bHasNameSpace) {
                sb.Append("End Namespace ' namespace " + strNameSpace + "\r\n");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Forwards to the base overload, supplying ".vb" as the extension for the regenerated
        /// files.
        /// </summary>
        public override void RegenerateTypedInstance(DalteRia.Application app, ILog log, IProjectFolder projFolder, bool bFullSync) {
            RegenerateTypedInstance(app , log,    projFolder, ".vb", bFullSync);
        }
        /// <summary>
        /// Same forwarding without an application object; null is passed in its place.
        /// </summary>
        public override void RegenerateTypedInstance(ILog log,     IProjectFolder projFolder, bool bFullSync) {
            RegenerateTypedInstance(null, log,    projFolder, ".vb", bFullSync);
        }        
        #endregion

    }
}
