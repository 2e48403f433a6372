/*
 * Generates C# source text for typed wrapper classes over groups and cards, and returns each
 * generated file as a string. The public Generate methods write the signature, using directive and
 * optional namespace, then hand off to private builders that walk the group or card-group tree
 * recursively. Each generated member is indented by nesting level. The generated classes use an
 * "I_" prefixed name, while the matching user classes use the plain prefixed name and derive from
 * it. The two RegenerateTypedInstance overloads pass the ".cs" extension on to the base-class
 * overload.
 */
using System;
using System.IO;
using System.Text;

namespace DalteRia.Toolkit {
	/// <summary>
	/// Instance generator class for CSharp
	/// </summary>
	public class TypedInstanceGenForCS : TypedInstanceGenBase {

		/// <summary>
		/// Supplies the base class with the C# web-service generator, so that the WSGenerator reads
		/// in the builders below produce C# serialization code.
		/// </summary>
		public TypedInstanceGenForCS() : base(new DalteRia.Toolkit.Web.WebServicesGenForCS()) {
		}

		/// <summary>
		/// Builds one generated class, and when cgrp is given, its nested child classes too. With
		/// cgrp null the group is emitted standalone: a constructor that passes the field names,
		/// Create factories, one property per field and optional web-service code. With cgrp set it
		/// emits a property per child card group and recurses for each child. iLevel sets the
		/// indent, and each recursion adds one level.
		/// </summary>
		private string IntGenerateTypedGroupInstance(
                  CardGroup cgrp, Group grp,
					   string strCrdClassPrefix, string strGrpClassPrefix, 
					   string strGrpPropertyPrefix, 
						string strFldPropertyPrefix,
					   string strNameSpace,string strBaseClassName, int iLevel,
					   bool bGenWS) {
			StringBuilder	sbRetVal;
			DalteRia.Toolkit.Web.WebServicesGenBase	wsGen = WSGenerator;
			string			strFldPropName,strGrpName, strGrpPropName, strGrpCrdPropName;
			string			strGrpCrdClassName, strCrdClassName, strBaseClass;
         string         strIndent;
			int				iFieldsCount = grp.Fields.Count;
			int				iCur;

         // The indent is four spaces per level, so level 1 gives 4 spaces and a nested child at
         // level 2 gives 8.
         strIndent = "".PadRight(iLevel * 4, ' ');

         sbRetVal = new StringBuilder(null, 4096);
         // The "I_" name is the generated class itself; strGrpName1 below is the plain user class
         // name that the Create methods return.
         strGrpCrdClassName = DecorateGroupClassName("I_" + strGrpClassPrefix, (cgrp != null) ? GetCardGroupName(cgrp) : GetGroupName(grp));
         // An empty base class name falls back to the library's typed group base class.
         strBaseClass = (strBaseClassName != string.Empty) ? strBaseClassName : "DalteRia.TypedGroupInstanceBase";

         string strGrpName1;

         strGrpName1 = DecorateGroupClassName(strGrpClassPrefix, (cgrp != null) ? GetCardGroupName(cgrp) : GetGroupName(grp));

         // HEADER //
			sbRetVal.Append(
				strIndent + "/// <summary>\r\n" +
				strIndent + "/// Typed Instance of group " + grp.Name + "\r\n" +
				strIndent + "/// </summary>\r\n");
			// Only standalone group classes get the TypedInstanceClass attribute, with 100 as its
			// second argument; user classes generated by GenerateUserTypedGroupInstance use 200
			// for the same group name.
			if (cgrp == null) {
            sbRetVal.Append(
               strIndent + "[DalteRia.TypedInstanceClass(\"" + grp.Name + "\", 100)]\r\n");
         }
			sbRetVal.Append(
				strIndent + "public class " + strGrpCrdClassName + " : " +
				strBaseClass + " {\r\n" +
				strIndent + "    /// <summary>\r\n" +
				strIndent + "    /// Class constructor.\r\n" +
				strIndent + "    /// </summary>\r\n" +
				strIndent + "    /// <param name=\"pobj\">    Reference to the internal object</param>\r\n" +
				strIndent + "    public " + strGrpCrdClassName + "(Int32 pobj) : \r\n");
			// A standalone group passes its field names to the base constructor as a string array.
			// A card-group class passes only pobj.
			if (cgrp == null) {
				sbRetVal.Append(
					strIndent + "                             base(pobj,\r\n" +
					strIndent + "                                  new string[] {\r\n");
				// Array inizialization
				iCur = 0;
				foreach (Field fld in grp.Fields) {
					iCur++;
					// A comma follows each name except the last: with 3 fields, iCur is 1 and 2
					// for the first two (comma), then 3, which equals iFieldsCount (no comma).
					sbRetVal.Append(strIndent + "                                                \"" + fld.Name + "\"" + ((iCur != iFieldsCount) ? "," : "") + "\r\n");
				}
				// Group constructor //
				sbRetVal.Append(
					strIndent + "                                               }) {\r\n");
			} else {
				sbRetVal.Append(
					strIndent + "                             base(pobj) {\r\n");
			}
			sbRetVal.Append(
				strIndent + "    }\r\n");
			// The generated Create creates a horizontal group instance by group name and casts it
			// with "as" to the user class. The result is null if the factory does not produce that
			// type.
			if (cgrp == null) {
            sbRetVal.Append("\r\n" +
               strIndent + "    /// <summary>\r\n" + 
               strIndent + "    /// Create:               Create a new instance.\r\n" + 
               strIndent + "    /// </summary>\r\n" + 
               strIndent + "    /// <param name=\"app\">    Rep++ application object</param>\r\n" +
               strIndent + "    /// <returns>\r\n" +
               strIndent + "    /// New instance\r\n" +
               strIndent + "    /// </returns>\r\n" + 
               strIndent + "    public static " + strGrpName1 + " Create(DalteRia.Application app) {\r\n" + 
               strIndent + "        return(app.Groups[\"" + grp.Name + "\"].GroupInstances.Create(DalteRia.GroupType.sdHorizontal) as " + strGrpName1 + ");\r\n" + 
               strIndent + "    }\r\n");
            // The generated overload temporarily maps the group to the given type in the typed
            // instance factory, creates the instance, and restores the previous mapping in
            // finally, so the factory is back to its old state even when creation throws.
            sbRetVal.Append("\r\n" + 
               strIndent + "    /// <summary>\r\n" +
               strIndent + "    /// Create:               Create a new instance of the specified type.\r\n" +
               strIndent + "    /// </summary>\r\n" +
               strIndent + "    /// <param name=\"app\">    Rep++ application object</param>\r\n" +
               strIndent + "    /// <param name=\"type\">   Type of the wrapper class to create</param>\r\n" + 
               strIndent + "    /// <returns>\r\n" +
               strIndent + "    /// New instance\r\n" +
               strIndent + "    /// </returns>\r\n" +
               strIndent + "    protected static " + strGrpName1 + " Create(DalteRia.Application app, Type type) {\r\n" +
               strIndent + "        DalteRia.GroupInstance         giRetVal;\r\n" +
               strIndent + "        DalteRia.Group                 grp;\r\n" +
               strIndent + "        Type                        typeOld;\r\n" +
               strIndent + "        DalteRia.TypedInstanceFactory  typedInstFact;\r\n" +
               strIndent + "\r\n" +
               strIndent + "        grp             = app.Groups[\"" + grp.Name + "\"];\r\n" +
               strIndent + "        typedInstFact   = app.GetObjFactory(typeof(DalteRia.GroupInstance)) as DalteRia.TypedInstanceFactory;\r\n" +
               strIndent + "        typeOld         = typedInstFact.GetTypeAssociateWithGroup(grp);\r\n" +
               strIndent + "        typedInstFact.AddGroup(grp, type);\r\n" +
               strIndent + "        try {\r\n" +
               strIndent + "            giRetVal = grp.GroupInstances.Create(DalteRia.GroupType.sdHorizontal);\r\n" +
               strIndent + "        } finally {\r\n" +
               strIndent + "            typedInstFact.AddGroup(grp, typeOld);\r\n" +
               strIndent + "        }\r\n" +
               strIndent + "        return(giRetVal as " + strGrpName1 + ");\r\n" +
               strIndent + "    }\r\n");
            // Each field of the group becomes a read-only property whose type name is built from
            // the field object's runtime class name.
            foreach (Field fld in grp.Fields) {
					string	strFldInstName;

					// String.Replace swaps every "Field" in the runtime type name, so a class
					// named XField yields XFieldInstance, which the property casts to.
					strFldInstName = ((object)fld).GetType().Name.Replace("Field", "FieldInstance");
					// Get name
					strFldPropName = DecorateFieldPropertyName(strFldPropertyPrefix, GetFieldName(fld));
					// The emitted getter looks the instance up by the field's name and casts with
					// "as", so a mismatched instance type yields null rather than an exception.
					sbRetVal.Append(
						"\r\n" +
						strIndent + "    /// <summary>\r\n" +
						strIndent + "    /// " + fld.Prompt + "\r\n" +
						strIndent + "    /// </summary>\r\n" +
						strIndent + "    public DalteRia." + strFldInstName + " " + strFldPropName + " {\r\n" +
						strIndent + "        get {\r\n" +
						strIndent + "            return(FieldInstances[\"" + fld.Name + "\"] as DalteRia." + strFldInstName + ");\r\n" +
						strIndent + "        }\r\n" +
						strIndent + "    }\r\n");
				}
				// Serialization functions are indented one level past the class, so at iLevel 1
				// they get 4 + 4 = 8 spaces, matching the class members.
				if (bGenWS) {
					// Serialization fuction to a stringbuilder
               string strCardClassName;
               strCardClassName = (cgrp == null) ? strGrpCrdClassName : DecorateCardClassName(strCrdClassPrefix, GetCardName(cgrp.Card));
					sbRetVal.Append(
						"\r\n" + 
						wsGen.GenerateGroupSerializationFunctions(strCardClassName, cgrp, grp, iLevel * 4 + 4));
				}
				// The web-service group class is emitted inside the wrapper class, at the same
				// member indent as the serialization code.
				if (bGenWS) {
					sbRetVal.Append(
						"\r\n" +
						wsGen.GenerateGroupClass(grp, iLevel * 4 + 4, "", strGrpClassPrefix));
				}
			} else {
				// Cycle for all child group instances
				foreach (CardGroup cglocal in cgrp.ChildCardGroups) {
					string	strChildClassName;

					// The property name comes from the child card group, the type name from the
					// child's card-group name, and the index key into ChildGroupInstances is the
					// raw group name.
					strGrpName = cglocal.Group.Name;
					strGrpCrdPropName = DecorateGroupPropertyName(strGrpPropertyPrefix, GetCardGroupName(cglocal));
               strChildClassName = DecorateGroupClassName(strGrpClassPrefix, GetCardGroupName(cglocal));
					// The emitted getter returns null when CurrentLine is -1, so the child is only
					// read while the parent has a current line.
					sbRetVal.Append(
						"\r\n" +
						strIndent + "    /// <summary>\r\n" +
						strIndent + "    /// Gets the wrapper for the instance of group " + strGrpName + "\r\n" +
						strIndent + "    /// </summary>\r\n" +
						strIndent + "    public " + strChildClassName + " " + strGrpCrdPropName + " {\r\n" +
						strIndent + "        get {\r\n" +
						strIndent + "            DalteRia.GroupInstance  ginstChild;\r\n" +
						"\r\n" +
                  strIndent + "            ginstChild = (CurrentLine != -1) ? ChildGroupInstances[\"" + strGrpName + "\"] : null;\r\n" +
						strIndent + "            return(ginstChild as " + strChildClassName + ");\r\n" +
						strIndent + "        }\r\n" +
						strIndent + "    }\r\n");
				}
				// Child classes are emitted after all the properties and before the closing brace
				// appended below, so each one ends up nested inside its parent. Each child's base
				// class is the namespace plus the child group's plain class name.
				foreach (CardGroup cglocal in cgrp.ChildCardGroups) {
					sbRetVal.Append(
								IntGenerateTypedGroupInstance(cglocal, cglocal.Group, 
															  strCrdClassPrefix, strGrpClassPrefix,
					                                          strGrpPropertyPrefix, strFldPropertyPrefix,
					                                          strNameSpace, 
                                                          strNameSpace + "." + DecorateGroupClassName(strGrpClassPrefix, GetGroupName(cglocal.Group)),
                                                          iLevel + 1, bGenWS));
				}
			}
			// Closes the class. Because recursion returns first, the closing lines of nested
			// classes come out innermost first.
			sbRetVal.Append(
				strIndent + "} // Class " + strGrpCrdClassName + "\r\n");
		   // The returned text has no trailing namespace; callers wrap it.
		   return(sbRetVal.ToString());
		}

		/// <summary>
		/// Emits a property for this card group and then, recursively, for every descendant, all at
		/// the same fixed 8-space indent. This flattens the whole card-group tree onto the card
		/// class. The property name uses the card-group name, while its type uses the group's own
		/// class name.
		/// </summary>
		private string GenerateGroupInstanceProperty(CardGroup cgrp,
													string strGrpClassPrefix,
													string strGrpPropertyPrefix) {
			StringBuilder		sbRetVal;
			string				strGrpName, strGrpCrdClassName;
			string				strGrpCrdPropName;

			sbRetVal = new StringBuilder(null, 4096);

			// The raw group name is the key the emitted getter passes to FindCardGroup for
			// non-root groups.
			strGrpName = cgrp.Group.Name;
			strGrpCrdPropName = DecorateGroupPropertyName(strGrpPropertyPrefix, GetCardGroupName(cgrp));

			strGrpCrdClassName = DecorateGroupClassName(strGrpClassPrefix, GetGroupName(cgrp.Group));
			sbRetVal.Append(
				"\r\n" +
				"        /// <summary>\r\n" +
				"        /// Gets the wrapper for the instance of group " + strGrpName + "\r\n" +
				"        /// </summary>\r\n" +
				"        public " + strGrpCrdClassName + " " + strGrpCrdPropName + " {\r\n" +
				"            get {\r\n");
			// A card group without a parent is read through RootGroupInstance. Any deeper group
			// goes through GetCurrentGroupInstance for its card group, so its value follows the
			// current selection of its ancestors.
			if (cgrp.Parent == null) {
				sbRetVal.Append(
				    "                return(RootGroupInstance as " + strGrpCrdClassName + ");\r\n");
			} else {
			sbRetVal.Append(
				"                return(GetCurrentGroupInstance(Card.FindCardGroup(\"" + strGrpName + "\")) as " + strGrpCrdClassName + ");\r\n");
			}
			sbRetVal.Append(
				"            }\r\n" +
				"        }\r\n");
			// Cycle for all child group instances
			foreach (CardGroup cglocal in cgrp.ChildCardGroups) {
				// The recursion is depth-first, so a child's property is followed by those of its
				// own children before its next sibling.
				sbRetVal.Append(
					GenerateGroupInstanceProperty(cglocal, 
												 strGrpClassPrefix, 
												 strGrpPropertyPrefix));
			}
			return(sbRetVal.ToString());
		}

		/// <summary>
		/// Builds the "I_" card class: the attribute with 100, a constructor, two Create factories,
		/// and group properties for the first child card group tree. When web services are
		/// requested it also adds serialization code and a card class. The group base class name is
		/// not used here.
		/// </summary>
		private string IntGenerateTypedCardInstance(Card crd, string strCrdClassPrefix,
													string strGrpClassPrefix,
													string strGrpPropertyPrefix,
													string strFldPropertyPrefix,
													string strCrdBaseClassName, string strGrpBaseClassName,
													bool bGenWS) {
			StringBuilder		sbRetVal;
			string				strClassName;
			CardGroup			cgrp;
			DalteRia.Toolkit.Web.WebServicesGenBase	wsGen = WSGenerator;

			sbRetVal = new StringBuilder(null, 4096);
			// The "I_" name is the generated class. The Create methods return the unprefixed user
			// card class built by GenerateUserTypedCardInstance, which derives from this one.
			strClassName = DecorateCardClassName("I_" + strCrdClassPrefix, GetCardName(crd));

			// Class
			sbRetVal.Append(
				"    /// <summary>\r\n" +
				"    /// Typed Instance of card " + crd.Name + "\r\n" +
				"    /// </summary>\r\n" +
			    "    [DalteRia.TypedInstanceClass(\"" + crd.Name + "\", 100)]\r\n" +
				"    public class " + strClassName + " : " + 
				((strCrdBaseClassName != string.Empty) ? 
				    strCrdBaseClassName : "DalteRia.TypedCardInstanceBase") + " {\r\n");
			sbRetVal.Append("\r\n" + 
				"        /// <summary>\r\n" + 
				"        /// Class constructor.\r\n" + 
				"        /// </summary>\r\n" + 
				"        /// <param name=\"pobj\">    Reference to the internal object</param>\r\n" + 
				"        public " + strClassName + "(Int32 pobj) : base(pobj) {\r\n" +
				"        }\r\n");
 		   // The public Create adds a card instance by card name and casts it with "as" to the
 		   // user class, yielding null if the factory created another type.
 		   sbRetVal.Append("\r\n" + 
                           "        /// <summary>\r\n" + 
                           "        /// Create:               Create a new instance.\r\n" + 
                           "        /// </summary>\r\n" + 
                           "        /// <param name=\"app\">    Rep++ application object</param>\r\n" +
                           "        /// <returns>\r\n" +
                           "        /// New instance\r\n" +
                           "        /// </returns>\r\n" + 
                           "        public static " + DecorateCardClassName(strCrdClassPrefix, GetCardName(crd)) + " Create(DalteRia.Application app) {\r\n");
			sbRetVal.Append(
				"            return(app.Cards[\"" + crd.Name + "\"].CardInstances.Add() as " + DecorateCardClassName(strCrdClassPrefix, GetCardName(crd)) + ");\r\n" + 
				"        }\r\n");
			// Like the group version, it swaps the factory's card-to-type mapping only for the
			// duration of Add and restores it in finally.
			sbRetVal.Append("\r\n" + 
                           "        /// <summary>\r\n" +
                           "        /// Create:               Create a new instance of the specified type.\r\n" +
                           "        /// </summary>\r\n" +
                           "        /// <param name=\"app\">    Rep++ application object</param>\r\n" +
                           "        /// <param name=\"type\">   Type of the wrapper class to create</param>\r\n" + 
                           "        /// <returns>\r\n" +
                           "        /// New instance\r\n" +
                           "        /// </returns>\r\n" +
                           "        protected static " + DecorateCardClassName(strCrdClassPrefix, GetCardName(crd)) + " Create(DalteRia.Application app, Type type) {\r\n");
			sbRetVal.Append("            DalteRia.CardInstance          ciRetVal;\r\n" +
                           "            DalteRia.Card                  crd;\r\n" +
                           "            Type                        typeOld;\r\n" +
                           "            DalteRia.TypedInstanceFactory  typedInstFact;\r\n" +
                           "\r\n" +
                           "            crd             = app.Cards[\"" + crd.Name + "\"];\r\n" +
                           "            typedInstFact   = app.GetObjFactory(typeof(DalteRia.CardInstance)) as DalteRia.TypedInstanceFactory;\r\n" +
                           "            typeOld         = typedInstFact.GetTypeAssociateWithCard(crd);\r\n" +
                           "            typedInstFact.AddCard(crd, type);\r\n" +
                           "            try {\r\n" +
                           "                ciRetVal = crd.CardInstances.Add();\r\n" +
                           "            } finally {\r\n" +
                           "                typedInstFact.AddCard(crd, typeOld);\r\n" +
                           "            }\r\n" +
                           "            return(ciRetVal as " + DecorateCardClassName(strCrdClassPrefix, GetCardName(crd)) + ");\r\n" + 
                           "        }\r\n");

         // Only the first child card group is treated as the root; its descendants are reached
         // through GenerateGroupInstanceProperty's recursion.
         cgrp = crd.ChildCardGroups[0];
			// Values
			if (cgrp != null) {
				sbRetVal.Append(
					GenerateGroupInstanceProperty(cgrp, 
												  strGrpClassPrefix, 
												  strGrpPropertyPrefix));
				// Serialization members are indented 8 spaces, the member level inside the 4-space
				// card class.
				if (bGenWS) {
					sbRetVal.Append(
						"\r\n" +
						wsGen.GenerateCardSerializationFunctions(strClassName, crd, 8));
				}
				if (bGenWS) {
					sbRetVal.Append(
						"\r\n" +
						wsGen.GenerateCardClass(crd, 8, "", "", strGrpClassPrefix));
				}
			}
			// Close class
			sbRetVal.Append(
				"    } // class " + strClassName + "\r\n");
			return(sbRetVal.ToString());
		}

		/// <summary>
		/// Emits a complete file holding only the user-editable group class. It derives from the
		/// "I_" class, carries the attribute with 200 and has just a constructor that forwards
		/// pobj. The root namespace argument is not used.
		/// </summary>
		public override string GenerateUserTypedGroupInstance(DalteRia.Group grp, 
                                                            string strGrpClassPrefix,
                                                            string strNameSpace,
                                                            string strRootNameSpace) {
			StringBuilder		sbRetVal;
			bool				bHasNameSpace = true;
			string				strClassName;
			string				strGrpClassName;
         string            strIndent;
         
         // The class is indented 4 spaces even when no namespace is written.
         strIndent = "    ";
			// An empty namespace string skips both the opening line and the matching closing brace
			// below.
			bHasNameSpace = (strNameSpace != string.Empty) ? true : false;

			sbRetVal = new StringBuilder(null, 4096);
         // The signature is written with "//" as the comment marker, so it compiles as C#
         // comments.
         sbRetVal.Append(GenerateSignature("//"));
			sbRetVal.Append(
				"using System;\r\n" + 
				"\r\n");
			if (bHasNameSpace) {
				sbRetVal.Append(
					"namespace " + strNameSpace + " {\r\n");
			}
			// Same decoration as the generated class but without "I_", which yields the user class
			// that the generated Create methods cast to.
			strClassName = DecorateGroupClassName(strGrpClassPrefix, GetGroupName(grp));
			strGrpClassName = DecorateGroupClassName("I_" + strGrpClassPrefix, GetGroupName(grp));

			// Class
			sbRetVal.Append(
				strIndent + "/// <summary>\r\n" +
				strIndent + "/// User typed Instance of group " + grp.Name + "\r\n" +
				strIndent + "/// </summary>\r\n" +
			    strIndent + "[DalteRia.TypedInstanceClass(\"" + grp.Name + "\", 200)]\r\n" +
				strIndent + "public class " + strClassName + " : " + strGrpClassName + " {\r\n");
			// Constructor
			sbRetVal.Append(
				strIndent + "    /// <summary>\r\n" + 
				strIndent + "    /// Class constructor.\r\n" + 
				strIndent + "    /// </summary>\r\n" + 
				strIndent + "    /// <param name=\"pobj\">    Reference to the internal object</param>\r\n" + 
				strIndent + "    public " + strClassName + "(Int32 pobj) : base(pobj) {\r\n" +
				strIndent + "    }\r\n" +
				"\r\n" +
				strIndent + "} // Class " + strClassName + "\r\n");
			if (bHasNameSpace) {
				sbRetVal.Append(
					"} // namespace " + strNameSpace + "\r\n");
			}
			return(sbRetVal.ToString());
		}

		/// <summary>
		/// Generate implementations for instance for the specified group. 
		/// </summary>
		/// <param name="grp">          Group to implement as an instance object</param>
		/// <param name="strCrdClassPrefix">    Class prefix for the card wrappers</param>
		/// <param name="strGrpClassPrefix">    Class prefix for the group wrappers</param>
		/// <param name="strGrpPropertyPrefix">   Prefix for all group wrapper properties</param>
		/// <param name="strFldPropertyPrefix">   Prefix for all field wrapper properties</param>
		/// <param name="strNameSpace">          Name space for generated classes</param>
      /// <param name="strBaseClassName">      Base class name for the card wrapper object</param>
	   /// <param name="bGenWS">        True if also web services should be generated</param>
		/// <returns>
		/// Returns generated file
		/// </returns>
		public override string GenerateTypedGroupInstance(
                              DalteRia.Group grp, 
						          string strCrdClassPrefix,
						          string strGrpClassPrefix, 
						          string strGrpPropertyPrefix,
						          string strFldPropertyPrefix,
						          string strNameSpace, 
                              string strRootNameSpace,
						          string strBaseClassName,
				           	  bool bGenWS) {
			// Wraps the level-1 group class in the file header and optional namespace; with a
			// namespace "N" the result opens "namespace N {" and ends "} // namespace N".
			StringBuilder		sbRetVal;
			bool				bHasNameSpace = true;

			// Test for strings
			bHasNameSpace = (strNameSpace != string.Empty) ? true : false;

			// HEADER //
			sbRetVal = new StringBuilder(null, 4096);
         sbRetVal.Append(GenerateSignature("//"));
			sbRetVal.Append(
				"using System;\r\n" + 
				"\r\n");
			if (bHasNameSpace) {
				sbRetVal.Append(
					"namespace " + strNameSpace + " {\r\n");
			}
			// cgrp is passed as null, so the standalone path runs and the group class gets its
			// fields, Create methods and attribute.
			sbRetVal.Append(
				IntGenerateTypedGroupInstance(null, grp, 
					                          strCrdClassPrefix, strGrpClassPrefix, 
										      strGrpPropertyPrefix,
										      strFldPropertyPrefix,
										      strNameSpace, 
										      strBaseClassName, 1, bGenWS));
			if (bHasNameSpace) {
				sbRetVal.Append(
					"} // namespace " + strNameSpace + "\r\n");
			}
			// Done
			return(sbRetVal.ToString());
		}

		/// <summary>
		/// Generate implementations for instance for the specified card. 
		/// </summary>
		/// <param name="crd">        Card to implement as an instance object</param>
		/// <param name="strCrdClassPrefix">    Class prefix for the card wrappers</param>
		/// <param name="strGrpClassPrefix">    Class prefix for the group wrappers</param>
		/// <param name="strGrpPropertyPrefix">   Prefix for all group wrapper properties</param>
		/// <param name="strFldPropertyPrefix">   Prefix for all field wrapper properties</param>
		/// <param name="strNameSpace">          Name space for generated classes</param>
      /// <param name="strCrdBaseClassName">   Base class name for the card wrapper object</param>
      /// <param name="strGrpBaseClassName">   Base class name for the group wrapper object</param>
	   /// <param name="bGenWS">        True if also web services should be generated</param>
		/// <returns>
		/// Returns generated file
		/// </returns>
		public override string GenerateTypedCardInstance(
                              DalteRia.Card crd, 
						            string strCrdClassPrefix,
						            string strGrpClassPrefix,
						            string strGrpPropertyPrefix,
						            string strFldPropertyPrefix,
						            string strNameSpace, 
                              string strRootNameSpace,
						            string strCrdBaseClassName,
					   		      string strGrpBaseClassName,
				    		      bool bGenWS) {
			// Produces the generated card file, or an empty string when the card has no child card
			// groups.
			StringBuilder		sbRetVal;
			CardGroup			cgrp;
			bool				bHasNameSpace = true;

			// Test for strings
			bHasNameSpace = (strNameSpace != string.Empty) ? true : false;

			sbRetVal = new StringBuilder(null, 4096);
			// A card with zero child card groups yields "" with no signature or namespace at all.
			if (crd.ChildCardGroups.Count != 0) {
				cgrp = crd.ChildCardGroups[0];

				// HEADER //
            sbRetVal.Append(GenerateSignature("//"));
				sbRetVal.Append(
					"using System;\r\n" +
					"\r\n");
				if (bHasNameSpace) {
					sbRetVal.Append(
						"namespace " + strNameSpace + " {\r\n");
				}
				// Card class implementation.
				sbRetVal.Append(
					IntGenerateTypedCardInstance(crd, 
												 strCrdClassPrefix, 
												 strGrpClassPrefix, 
												 strGrpPropertyPrefix,
												 strFldPropertyPrefix,
												 strCrdBaseClassName,
												 strGrpBaseClassName,
												 bGenWS));
				// Close namespace
				if (bHasNameSpace) {
					sbRetVal.Append(
						"} // namespace " + strNameSpace + "\r\n");
				}
			}
			// Done
			return(sbRetVal.ToString());
		}

		/// <summary>
		/// Generate implementations for instance for the specified card. 
		/// </summary>
		/// <param name="crd">        Card to implement as an instance object</param>
		/// <param name="strCrdClassPrefix">    Class prefix for the card wrappers</param>
      /// <param name="strNameSpace">    Name space for generated classes</param>
		/// <returns>
		/// Returns generated file
		/// </returns>
		public override string GenerateUserTypedCardInstance(
                              DalteRia.Card crd, 
						            string strCrdClassPrefix,
						            string strNameSpace, 
                              string strRootNameSpace) {
			// Produces the user card class file deriving from the "I_" card class, and returns an
			// empty string when the card has no child card groups, just as the generated-card
			// method does.
			StringBuilder		sbRetVal;
			string				strClassName, strCrdClassName;
			bool				bHasNameSpace = true;

			// Test for strings
			bHasNameSpace = (strNameSpace != string.Empty) ? true : false;

			sbRetVal = new StringBuilder(null, 4096);
			if (crd.ChildCardGroups.Count != 0) {
				// HEADER //
            sbRetVal.Append(GenerateSignature("//"));
				sbRetVal.Append(
					"using System;\r\n" + 
					"\r\n");
				if (bHasNameSpace) {
					sbRetVal.Append(
						"namespace " + strNameSpace + " {\r\n");
				}
				// strClassName is the user class and strCrdClassName its "I_" base. Both use the
				// same prefix and card name, so they differ only by "I_".
				strClassName   = DecorateCardClassName(strCrdClassPrefix, GetCardName(crd));
				strCrdClassName = DecorateCardClassName("I_" + strCrdClassPrefix, GetCardName(crd));

				// Class
				sbRetVal.Append(
					"    /// <summary>\r\n" +
					"    /// User typed Instance of card " + crd.Name + "\r\n" +
					"    /// </summary>\r\n" +
					"    [DalteRia.TypedInstanceClass(\"" + crd.Name + "\", 200)]\r\n" +
					"    public class " + strClassName + " : " + strCrdClassName + " {\r\n");
				// Constructor
				sbRetVal.Append(
               "\r\n" +
					"        /// <summary>\r\n" + 
					"        /// Class constructor.\r\n" + 
					"        /// </summary>\r\n" + 
					"        /// <param name=\"pobj\">    Reference to the internal object</param>\r\n" + 
					"        public " + strClassName + "(Int32 pobj) : base(pobj) {\r\n" +
					"        }\r\n" +
               "\r\n" +
					"    } // class " + strClassName + "\r\n");
				// Close namespace
				if (bHasNameSpace) {
					sbRetVal.Append(
						"} // namespace " + strNameSpace + "\r\n");
				}
			}
			// Done
			return(sbRetVal.ToString());
		}

		/// <summary>
		/// Regenerate typed instance for the actual application. First generate
		/// all card and group classes and then the typed instance class for the
		/// whole application.
		/// </summary>
		/// <param name="app">      Current Rep++ application</param>
		/// <param name="log">      Log file</param>
		/// <param name="projFolder">Target project folder</param>
		/// <param name="bFullSync"> true if synchronization should be total
		///                          false otherwise.</param>
		public override void RegenerateTypedInstance(Application app,
			                                            ILog log, IProjectFolder projFolder,
														bool bFullSync) {
			// Forwards to the base-class overload with the ".cs" extension so the files it writes
			// are C# sources.
			RegenerateTypedInstance(app, log, projFolder, ".cs", bFullSync);
		}

		/// <summary>
		/// Regenerate typed instance for the actual application. First generate
		/// all card and group classes and then the typed instance class for the
		/// whole application.
		/// </summary>
		/// <param name="log">      Log file</param>
		/// <param name="projFolder">Target project folder</param>
		/// <param name="bFullSync"> true if synchronization should be total
		///                          false otherwise.</param>
		public override void RegenerateTypedInstance(ILog log, IProjectFolder projFolder,
														bool bFullSync) {
			// Same as above but with no application object, passing null in its place.
			RegenerateTypedInstance(null, log, projFolder, ".cs", bFullSync);
		}
	}
}
