/*
 * Builds an ASP.NET web project inside Visual Studio from an XML template description and the
 * cards and groups of an application model. The constructor loads the template's references and
 * file entries into two hashtables, reading the text of files marked for parsing at that point,
 * and works out which .aspx templates serve as child editors. GenerateApplication,
 * GenerateCardItem and GenerateGroupItem then prepare the project (references, Web.config,
 * folders) and write one .aspx page plus code-behind per group instance through the nested page
 * generator. They then copy or parse the remaining template files into the project and set its
 * start page. Subclasses supply project creation, the code-behind extension and typed-instance
 * generation.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Xml;
using EnvDTE;
using VSLangProj;

namespace DalteRia.VSNetWizard.ASPNet
{
	/// <summary>
	/// Base for the wizard's page generators; a subclass must implement CreateProject,
	/// CodeBehindExtension and the two typed-instance hooks before any Generate method can run.
	/// </summary>
	abstract internal class GeneratorBase
	{
		//=========================================================
		// internal classes/types
		//
		private class GenASPNet : sdfwwebcsnet.SCGenHTML
		{
			/// <summary>
			/// Placeholder tags replaced in template text after form rendering; FIELD_LABEL,
			/// FIELD_CONTROL and FIELD_NAME are matched as literals inside ProcessFieldTag rather
			/// than through constants.
			/// </summary>
			protected const string TAG_CODE_BEHIND_FILE_NAME = "$$DALTERIA:CODE_BEHIND_FILE_NAME$$";
			protected const string TAG_CLASS_NAME = "$$DALTERIA:CLASS_NAME$$";
			protected const string TAG_NAMESPACE = "$$DALTERIA:NAMESPACE$$";
			protected const string TAG_FIELD_CONTROL_TYPE = "$$DALTERIA:FIELD_CONTROL_TYPE$$";
			protected const string TAG_MAIN_ROOT_GROUP_NAME = "$$DALTERIA:MAIN_ROOT_GROUP_NAME$$";
			protected const string TAG_SB_ROOT_GROUP_NAME = "$$DALTERIA:SB_ROOT_GROUP_NAME$$";
			protected const string TAG_VERSION = "$$DALTERIA:VERSION$$";
			protected const string TAG_MAIN_CARD_NAME = "$$DALTERIA:MAIN_CARD_NAME$$";
			protected const string TAG_SB_CARD_NAME = "$$DALTERIA:SB_CARD_NAME$$";
			/// <summary>
			/// Replaced with the running top position left after the last field control, optionally
			/// plus an offset given in brackets.
			/// </summary>
			protected const string TAG_TOPPOS_AFTER_FIELDS = "$$DALTERIA:TOPPOS_AFTER_FIELDS$$";
			/// <summary>
			/// Begin and end markers delimit a template region that is kept, without the markers,
			/// only when a data connection name is known.
			/// </summary>
			protected const string TAG_BEGIN_SET_DATA_CONNECTION = "$$DALTERIA:BEGIN_SET_DATA_CONNECTION$$";
			protected const string TAG_END_SET_DATA_CONNECTION = "$$DALTERIA:END_SET_DATA_CONNECTION$$";
			protected const string TAG_DATA_CONNECTION = "$$DALTERIA:DATA_CONNECTION$$";

			/// <summary>
			/// Appended to "&lt;class&gt;.aspx" to form the code-behind file name written into the
			/// page.
			/// </summary>
			string m_strCodeExt;
			string m_strDalteRiaVersion;
			/// <summary>
			/// Vertical position for the next field control; -1 means no positioned control has
			/// been emitted yet in the current field block, so template coordinates are used as
			/// written.
			/// </summary>
			int	m_iNextCtlTop = -1;
		
			public GenASPNet(sdfwwebcsnet.SCDispatch disp, 
				string strCodeExt, string strVersion) : 
				base(disp)
			{
				this.m_strCodeExt = strCodeExt;
				this.m_strDalteRiaVersion = strVersion;
			}

			public override void Dispose()
			{
				base.Dispose();
			}
			
			/// <summary>
			/// Resets the running top before each field block so stacking starts again from the
			/// template's own Y coordinate in every block.
			/// </summary>
			protected override string ProcessForEachFieldBlock(string strText, GroupInstance ginst)
			{
				this.m_iNextCtlTop = -1;
				return base.ProcessForEachFieldBlock (strText, ginst);
			}

			/// <summary>
			/// Parses an "x,y" parameter string into the ref arguments; any other number of parts
			/// leaves both untouched. With m_iNextCtlTop at -1, "10,40" gives x=10, y=40; once a
			/// control has set it to 70, the same string gives x=10, y=70, so fields stack
			/// downward.
			/// </summary>
			void ExtractFieldPosition(string strParams, ref int iXPos, ref int iYPos)
			{
				string strText = strParams;
				string[] arr = strText.Split (',');
				
				if (arr.Length == 2)
				{
					iXPos = Convert.ToInt32 (arr[0]);
					if (this.m_iNextCtlTop != -1)
						iYPos = this.m_iNextCtlTop;
					else
						iYPos = Convert.ToInt32 (arr[1]);
				}
			}

			/// <summary>
			/// Expands the label and control tags for one field, then substitutes the field name
			/// and control type name. The label is handled first and does not move m_iNextCtlTop,
			/// so a label and its control share the same Y; only the control advances the running
			/// top.
			/// </summary>
			protected override string ProcessFieldTag(
				string strText,
				GroupInstance ginst,
				Field fld)
			{
				string strCtlCode;
				
				// label process
				int iLead = strText.IndexOf ("$$DALTERIA:FIELD_LABEL$$");
				if (iLead != -1)
				{
					// Position right after the label tag; a '[' there marks a bracketed position
					// parameter.
					int iLabelTrail = iLead + "$$DALTERIA:FIELD_LABEL$$".Length;
					// label has position param
					if (strText[iLabelTrail] == '[') // has parameter remaining
					{
						int iHeight;
						int iXpos = -1, iYpos = -1;
						
						// The index is passed by ref, so whatever position ExtractString leaves in
						// iLabelTrail is where the kept remainder of the text starts, dropping the
						// parameter from the output.
						string strLabelParams = ExtractString (strText, ref iLabelTrail);
						ExtractFieldPosition (strLabelParams, ref iXpos, ref iYpos);

						iHeight = ASPNetFieldGenerator.GetFieldControlHeight (fld, 
							ASPNetFieldGenerator.ASPNetFldCtlTypeE.sdFldLabel);
						strCtlCode = ASPNetFieldGenerator.GenASPNetFldCtlText (fld, 
							ASPNetFieldGenerator.ASPNetFldCtlTypeE.sdFldLabel, "reptk", iHeight, -1, iXpos, iYpos);
					}
					else
						strCtlCode = ASPNetFieldGenerator.GenASPNetFldCtlText (fld, 
							ASPNetFieldGenerator.ASPNetFldCtlTypeE.sdFldLabel, "reptk", -1, -1, -1, -1);

					// Only the first label tag in the text is replaced; further occurrences stay
					// as literal tags.
					strText = strText.Substring (0, iLead) + strCtlCode +
						strText.Substring (iLabelTrail);
				}

				// Control type is taken once and reused both for the control markup and for the
				// FIELD_CONTROL_TYPE substitution below.
				ASPNetFieldGenerator.ASPNetFldCtlTypeE ctlType = ASPNetFieldGenerator.GetASPNetFldCtlType (fld);

				// field control
				iLead = strText.IndexOf ("$$DALTERIA:FIELD_CONTROL$$");
				if (iLead != -1)
				{
					int iCtlTrail = iLead + "$$DALTERIA:FIELD_CONTROL$$".Length;
					if (strText[iCtlTrail] == '[') // has parameter remaining
					{
						string strCtlParams = ExtractString (strText, ref iCtlTrail);
						int iXpos = -1, iYpos = -1;
						int iHeight;
						
						ExtractFieldPosition (strCtlParams, ref iXpos, ref iYpos);
						iHeight = ASPNetFieldGenerator.GetFieldControlHeight (fld, ctlType);
						// Next control goes below this one with a 10-unit gap: for a control at Y
						// 40 with height 20 the next field starts at 70.
						// ProcessTopPosAfterFieldsTag later reads this value.
						this.m_iNextCtlTop = iHeight + iYpos + 10;
						strCtlCode = ASPNetFieldGenerator.GenASPNetFldCtlText (fld, ctlType, "reptk", iHeight, -1, iXpos, iYpos);
					}
					else
					{
						// Without a position parameter -1 is passed for size, except memo fields,
						// which get a fixed 60 by 400 box; m_iNextCtlTop is not changed in this
						// branch.
						int iHeight = -1, iWidth = -1;

						if (fld.Type == FieldType.Memo)
						{
							iHeight = 60;
							iWidth = 400;
						}
						strCtlCode = ASPNetFieldGenerator.GenASPNetFldCtlText (fld, ctlType, "reptk", iHeight, iWidth, -1, -1);
					}

					strText = strText.Substring (0, iLead) + strCtlCode + strText.Substring (iCtlTrail);
				}
				
				// remove FIEDL_NAME TAG and so on
				strText = strText.Replace ("$$DALTERIA:FIELD_NAME$$", fld.Name);
				strText = strText.Replace (TAG_FIELD_CONTROL_TYPE, 
					ASPNetFieldGenerator.GetASPNetFldCtlName (ctlType));

				return strText;
			}

			/// <summary>
			/// Replaces only the first TOPPOS_AFTER_FIELDS tag with m_iNextCtlTop plus an optional
			/// bracketed offset. With the running top at 70 and an offset parameter of 15 the tag
			/// becomes 85; if no positioned control was emitted the base is -1.
			/// </summary>
			string ProcessTopPosAfterFieldsTag (string strText)
			{
				string strRetText;
				int iLead = strText.IndexOf (TAG_TOPPOS_AFTER_FIELDS);

				if (iLead != -1)
				{
					// Read after field rendering has finished, so this is the position below the
					// last positioned control of the last field block.
					int topPosAfterFields = this.m_iNextCtlTop;

					int iTrail = iLead + TAG_TOPPOS_AFTER_FIELDS.Length;

					if (strText[iTrail] == '[')
					{
						string strParam = ExtractString (strText, ref iTrail);
						// Convert.ToInt32 throws a FormatException if the bracketed text is not an
						// integer.
						topPosAfterFields += Convert.ToInt32 (strParam);
					}

					strRetText = strText.Substring (0, iLead) + topPosAfterFields.ToString () +
						strText.Substring (iTrail);
				}
				else
					strRetText = strText;

				return strRetText;
			}
			/// <summary>
			/// With a connection name, the name is substituted and only the markers are dropped,
			/// keeping the region's content; without one, the text around the markers is cut out.
			/// </summary>
			protected virtual string ProcessDataConnectionTag (string strText, string strDataConnName)
			{
				if (strDataConnName != string.Empty)
				{
					strText = strText.Replace (TAG_DATA_CONNECTION, strDataConnName);
					strText = strText.Replace (TAG_BEGIN_SET_DATA_CONNECTION, "");
					strText = strText.Replace (TAG_END_SET_DATA_CONNECTION, "");
				}
				else
				{
					int iBegin = strText.IndexOf (TAG_BEGIN_SET_DATA_CONNECTION);
					if (iBegin != -1)
					{
						int iEnd = strText.IndexOf (TAG_END_SET_DATA_CONNECTION);
						if (iEnd != -1)
						{
							iEnd += TAG_BEGIN_SET_DATA_CONNECTION.Length;
							// String.Replace removes every occurrence of the cut substring
							// anywhere in the text, not only the one at iBegin.
							strText = strText.Replace (strText.Substring (iBegin, iEnd - iBegin + 1), "");
						}
					}
				}

				return strText;
			}	
			
			/// <summary>
			/// Substitutes the page-level tags after form rendering; the code-behind name is built
			/// from the class name, so class "Orders" with extension ".cs" gives "Orders.aspx.cs".
			/// </summary>
			protected virtual string ProcessASPNetTag(
				string strText,
				string strClassName,
				string strNamespace,
				string strMainCardName,
				string strMainRootGroupName,
				string strSBCardName,
				string strSBRootGroupName,
				string strDataConnName)
			{
				strText = strText.Replace (TAG_CODE_BEHIND_FILE_NAME, 
					strClassName + ".aspx" + this.m_strCodeExt);
				strText = strText.Replace (TAG_CLASS_NAME, 
					strClassName);
				strText = strText.Replace (TAG_NAMESPACE, 
					strNamespace);
				strText = strText.Replace (TAG_MAIN_ROOT_GROUP_NAME, 
					strMainRootGroupName);
				strText = strText.Replace (TAG_SB_ROOT_GROUP_NAME, 
					strSBRootGroupName);
				strText = strText.Replace (TAG_VERSION, 
					this.m_strDalteRiaVersion);
				strText = strText.Replace (TAG_MAIN_CARD_NAME, 
					strMainCardName);

				strText = strText.Replace (TAG_SB_CARD_NAME, 
					strSBCardName);

				// tag replacements using regular expression
				strText = ProcessTopPosAfterFieldsTag (strText);
				strText = ProcessDataConnectionTag (strText, strDataConnName);

				return strText;
			}

			/// <summary>
			/// Returns the text unchanged, so any dirty-state handling of the base generator is
			/// skipped for these pages.
			/// </summary>
			protected override string ProcessIsDirty (string strText)
			{
				return strText;
			}
			/// <summary>
			/// Renders the template through the base ShowForm when a group instance is given, then
			/// replaces the page-level tags; with a null instance the template only gets the tag
			/// substitution.
			/// </summary>
			public string ParseText(
				string strTemplateText,
				GroupInstance ginst,
				string strClassName,
				string strNamespace,
				string strMainCardName,
				string strMainRootGroupName,
				string strSBCardName,
				string strSBRootGroupName,
				string strDataConnName)
			{
				string strRetText;

				if (ginst != null)
				{
					// Adds a blank line when the group instance has none, so the form is rendered
					// with at least one line.
					if (ginst.LineCount == 0)
						ginst.AddBlankLine ();
					
					strRetText = this.ShowForm (new sdfwwebcsnet.SCParameters (m_disp.Trace, m_disp),
						ginst,
						sdwebtoolkit.SCCommonUtil.SCFldSelState.SelStateE.sdStateDefault,
						false,
						true,
						"",
						null, null, "", null,
						strTemplateText,
						"");
				}
				else
					strRetText = strTemplateText;
				
				strRetText = ProcessASPNetTag (
					strRetText,
					strClassName,
					strNamespace,
					strMainCardName,
					strMainRootGroupName,
					strSBCardName,
					strSBRootGroupName,
					strDataConnName);
				return strRetText;
			}
			
			/// <summary>
			/// Page generation for a specific group instance; the main card and main root group
			/// names are taken from the instance's own card instance rather than passed in.
			/// </summary>
			public string GenGinstASPNetPage(
				string strTemplateText,
				GroupInstance ginst,
				string strClassName,
				string strNamespace,
				string strSBCardName,
				string strSBRootGroupName,
				string strDataConnName)
			{
				return ParseText(
					strTemplateText,
					ginst,
					strClassName,
					strNamespace,
					ginst.CardInstance.Card.Name,
					ginst.CardInstance.RootGroupInstance.Group.Name,
					strSBCardName,
					strSBRootGroupName,
					strDataConnName);
			}

			/// <summary>
			/// Used for non-editor template files. A temporary instance of the first card in the
			/// model is created only to feed the renderer and is deleted in finally even if parsing
			/// throws; with no cards, the template is processed without a group instance.
			/// </summary>
			public string GenASPNetPage(
				string strTemplateText,
				IApplication app,
				string strClassName,
				string strNamespace,
				string strMainCardName,
				string strMainRootGroupName,
				string strSBCardName,
				string strSBRootGroupName,
				string strDataConnName)
			{
				string strRetText;
				CardInstance cardInst = null;
				if (app.Cards.Count > 0)
					cardInst = app.Cards[0].CardInstances.Add ();
				try
				{
					strRetText = ParseText(
						strTemplateText,
						cardInst != null ? cardInst.RootGroupInstance : null,
						strClassName,
						strNamespace,
						strMainCardName,
						strMainRootGroupName,
						strSBCardName,
						strSBRootGroupName,
						strDataConnName);
				}
				finally
				{
					if (cardInst != null)
						cardInst.Delete ();
				}
				return strRetText;
			}
		}

		/// <summary>
		/// Which editor role an .aspx template plays, set from the "childeditor" attribute values
		/// none, root, child and all.
		/// </summary>
		protected enum ChildEditorGroupLevelE
		{
			None,
			RootOnly,
			ChildOnly,
			All
		}

		/// <summary>
		/// Settings for one template file read from the XML description; defaults are: not
		/// suffixed, not parsed, no editor role, not a start page, build action Content, no
		/// subdirectory and empty text.
		/// </summary>
		private class TemplateFileInfo
		{
			string m_strFileFullName;
			bool m_bSuffixName;
			bool m_bParseText;
			ChildEditorGroupLevelE m_eChildEditor;
			bool m_bStartPage;
			prjBuildAction m_eBuildAction;
			string m_strDestSubDir;
			string m_strText;

			public TemplateFileInfo (string strFileFullName)
			{
				m_strFileFullName = strFileFullName;
				m_bSuffixName = false;
				m_bParseText = false;
				m_eChildEditor = ChildEditorGroupLevelE.None;
				m_bStartPage = false;
				m_eBuildAction = prjBuildAction.prjBuildActionContent;
				m_strDestSubDir = String.Empty;
				m_strText = string.Empty;
			}

			public TemplateFileInfo () : this (string.Empty)
			{
			}
			
			public string FileFullName
			{
				set {m_strFileFullName = value;}
				get {return m_strFileFullName;}
			}
			
			public bool SuffixName
			{
				set {m_bSuffixName = value;}
				get {return m_bSuffixName;}
			}

			public bool ParseText
			{
				set {m_bParseText = value;}
				get {return m_bParseText;}
			}

			public ChildEditorGroupLevelE ChildEditorGroupLevel
			{
				set {m_eChildEditor = value;}
				get {return m_eChildEditor;}
			}

			public bool IsStartPage
			{
				set {m_bStartPage = value;}
				get {return m_bStartPage;}
			}

			public prjBuildAction BuildAction
			{
				set {m_eBuildAction = value;}
				get {return m_eBuildAction;}
			}

			public string DestinationSubDirectory
			{
				set {m_strDestSubDir = value;}
				get {return m_strDestSubDir;}
			}

			/// <summary>
			/// Holds the file contents only when ParseText was set at load time; otherwise it stays
			/// empty.
			/// </summary>
			public string Text
			{
				set {m_strText = value;}
				get {return m_strText;}
			}
		}

		//=========================================================
		// abstract and virtual methods
		//
		abstract protected EnvDTE.Project CreateProject (
			ref string strPrjName,
			ref string strPrjFullName);

		abstract protected string CodeBehindExtension
		{
			get;
		}

		abstract protected void GenCardTypedInstance(
			string strPrjName, 
			string strCardName);
		
		abstract protected void GenGroupTypedInstance(
			string strPrjName,
			string strGroupName);

		//=========================================================
		// data members
		//
		protected EnvDTE.DTE m_vsApp;
		/// <summary>
		/// Application model whose cards and groups drive every generated page and whose connection
		/// name gives m_strDataConnName.
		/// </summary>
		protected IApplication m_app;

		// build related infos
		protected Utility.GenTypedInstParam m_genTypedInstParam;
		
		/// <summary>
		/// Other template file paths are resolved relative to this file's directory.
		/// </summary>
		protected string m_strXmlTemplFileName;		// xml template file name
		/// <summary>
		/// Full paths of the .aspx templates for non-root groups and for root groups; the
		/// constructor guarantees both are set, each falling back to the other.
		/// </summary>
		protected string m_strEditorTemplFileName;
		protected string m_strRootEditorTemplFileName;
		protected string m_strStartPageName;

		/// <summary>
		/// Keys are full template file paths; the code-behind template of an editor page is looked
		/// up by the .aspx path plus CodeBehindExtension.
		/// </summary>
		protected Hashtable m_hashTemplFiles;		// filename and TemplateFileInfo object
		protected Hashtable m_hashTemplRefs;		// refname and reftype ("gac" or "local" or ...)

		protected Utility.ReplaceFileModeE	m_eReplaceFileMode;
		/// <summary>
		/// Empty when no connection name is derived, which makes ProcessDataConnectionTag cut the
		/// connection regions.
		/// </summary>
		protected string m_strDataConnName = string.Empty;

		//=========================================================
		// construction and destruction
		//
		public GeneratorBase(
			EnvDTE.DTE vsApp,
			IApplication app,
			Utility.GenTypedInstParam genTypedInstParam,
			string strXmlTemplFileName,
			Utility.ReplaceFileModeE eReplaceMode)
		{
			m_vsApp = vsApp;
			m_app = app;
			m_genTypedInstParam = genTypedInstParam;
			this.m_strXmlTemplFileName = strXmlTemplFileName;
			this.m_eReplaceFileMode = eReplaceMode;
			m_strEditorTemplFileName = string.Empty;
			m_strRootEditorTemplFileName = string.Empty;
			m_strStartPageName = string.Empty;

			this.m_hashTemplFiles = new Hashtable ();
			this.m_hashTemplRefs = new Hashtable ();

			m_strDataConnName = Utility.GetDataConnectionName(m_app.ConnectionName);
			// Template items must be loaded before the editor names are checked, since
			// LoadTemplateItems is what sets them.
			LoadTemplateItems ();

			// If only one editor template was declared it serves both roles; e.g. a single "root"
			// template is also used for child groups. Declaring neither aborts construction.
			if (this.m_strEditorTemplFileName == string.Empty &&
				this.m_strRootEditorTemplFileName != string.Empty)
			{
				this.m_strEditorTemplFileName = 
					this.m_strRootEditorTemplFileName;
			}
			else if (this.m_strEditorTemplFileName != string.Empty &&
				this.m_strRootEditorTemplFileName == string.Empty)
			{
				this.m_strRootEditorTemplFileName = 
					this.m_strEditorTemplFileName;
			}
			else if (this.m_strEditorTemplFileName == string.Empty &&
				this.m_strRootEditorTemplFileName == string.Empty)
			{
				throw new Exception ("Cann't find the child editor template page");
			}
		}

		//=========================================================

		//
		// there might be no files that match a given file name
		// (the file name may contain wildcards)
		//
		private string[] ResolveFileNames (string strFileFullName)
		{
			// Expands a path whose file part may contain wildcards into the matching files; no
			// match gives an empty array, and Directory.GetFiles throws if the directory does not
			// exist.
			string[] arr;
			string strFilter;
			string strDir = Path.GetDirectoryName (strFileFullName);
			strFilter = Path.GetFileName (strFileFullName);
			
			arr = Directory.GetFiles (strDir, strFilter);

			return arr;
		}
		
		/// <summary>
		/// Reads one file element. The directory of "fullname" is resolved against the XML
		/// template's directory, while the file name part is kept as written so wildcards survive
		/// for ResolveFileNames.
		/// </summary>
		TemplateFileInfo CreateFileInfoFromXmlNode (XmlNode nodeFile)
		{
			TemplateFileInfo tfi = new TemplateFileInfo ();
			
			// process full name (directory and filename with wildcards)
			string strAttributeValue = 
				Utility.GetXmlNodeAttributeValue (nodeFile, "fullname", "");
			string strFileName, strDirName;
			
			strDirName = Path.GetDirectoryName (strAttributeValue);
			strDirName = Utility.GetFullPath (Path.GetDirectoryName (this.m_strXmlTemplFileName), strDirName);
			strFileName = Path.GetFileName (strAttributeValue);
			tfi.FileFullName = Path.Combine (strDirName, strFileName);
			
			// get childeditor
			strAttributeValue =
				Utility.GetXmlNodeAttributeValue(nodeFile, "childeditor", "none");
			// Values are compared in lower case; an unrecognised value leaves the default of None.
			switch (strAttributeValue.ToLower ())
			{
				case "none":
					tfi.ChildEditorGroupLevel = ChildEditorGroupLevelE.None;
					break;
				case "all":
					tfi.ChildEditorGroupLevel = ChildEditorGroupLevelE.All;
					break;
				case "root":
					tfi.ChildEditorGroupLevel = ChildEditorGroupLevelE.RootOnly;
					break;
				case "child":
					tfi.ChildEditorGroupLevel = ChildEditorGroupLevelE.ChildOnly;
					break;
			}

			// is start page?
			strAttributeValue = Utility.GetXmlNodeAttributeValue (nodeFile, "startpage", "false");
			// Only a case-insensitive "true" sets the flag; any other value gives false.
			tfi.IsStartPage = strAttributeValue.ToLower () == "true" ? true: false;

			// is suffixname page?
			strAttributeValue = Utility.GetXmlNodeAttributeValue (nodeFile, "suffixname", "false");
			tfi.SuffixName = strAttributeValue.ToLower () == "true" ? true: false;

			// is parsetext page?
			strAttributeValue = Utility.GetXmlNodeAttributeValue (nodeFile, "parsetext", "false");
			tfi.ParseText = strAttributeValue.ToLower () == "true" ? true: false;

			// whether destination sub directory
			tfi.DestinationSubDirectory = Utility.GetXmlNodeAttributeValue (nodeFile, "destinationdir", "");
			
			// get buildaction
			strAttributeValue =
				Utility.GetXmlNodeAttributeValue(nodeFile, "buildaction", "content");

			// Unrecognised values keep the default Content action; the value spelled "embeded"
			// maps to embedded resource.
			switch (strAttributeValue.ToLower ())
			{
				case "none":
					tfi.BuildAction = prjBuildAction.prjBuildActionNone;
					break;
				case "content":
					tfi.BuildAction = prjBuildAction.prjBuildActionContent;
					break;
				case "compile":
					tfi.BuildAction = prjBuildAction.prjBuildActionCompile;
					break;
				case "embeded":
					tfi.BuildAction = prjBuildAction.prjBuildActionEmbeddedResource;
					break;
			}

			return tfi;
		}
		
		/// <summary>
		/// The resolver is set to null so no external DTDs or entities are fetched while loading
		/// the template description. References are read before files, but each section is read
		/// independently.
		/// </summary>
		private void LoadTemplateItems()
		{
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load (this.m_strXmlTemplFileName);

			XmlNode nodeRoot = Utility.FindXmlNode (xmlDoc, null, "Template");
			XmlNode nodeRefs = Utility.FindXmlNode (xmlDoc, nodeRoot, "References");
			XmlNode nodeFiles = Utility.FindXmlNode (xmlDoc, nodeRoot, "Files");
			
			this.LoadTemplateReferences (nodeRefs);
			this.LoadTemplateFiles (nodeFiles);

		}

		/// <summary>
		/// Each child node contributes a name and a type that defaults to "local"; Hashtable.Add
		/// throws on a repeated name, so reference names must be unique.
		/// </summary>
		private void LoadTemplateReferences (XmlNode nodeRefs)
		{
			string strName;
			string strType;

			foreach (XmlNode nodeRef in nodeRefs.ChildNodes)
			{
				strName = Utility.GetXmlNodeAttributeValue (nodeRef, "name", "");
				strType = Utility.GetXmlNodeAttributeValue (nodeRef, "type", "local");
				m_hashTemplRefs.Add (strName, strType);
			}
		}
		
		/// <summary>
		/// Expands every file entry through its wildcard and gives each matching file a copy of the
		/// entry's settings. Parsed files are read now with ISO-8859-1 encoding, so later edits to
		/// templates on disk are not seen by this generator.
		/// </summary>
		private void LoadTemplateFiles(XmlNode nodeFiles)
		{
			TemplateFileInfo tfi, tfiForWildCard;
			string[] arrFiles;
			StreamReader rd;
			
			foreach (XmlNode nodeFile in nodeFiles.ChildNodes)
			{
				tfi = CreateFileInfoFromXmlNode (nodeFile);
				arrFiles = this.ResolveFileNames (tfi.FileFullName);
				foreach (string strFile in arrFiles)
				{
					tfiForWildCard = new TemplateFileInfo (strFile);
					tfiForWildCard.ChildEditorGroupLevel = tfi.ChildEditorGroupLevel;
					tfiForWildCard.IsStartPage = tfi.IsStartPage;
					tfiForWildCard.ParseText = tfi.ParseText;
					tfiForWildCard.SuffixName = tfi.SuffixName;
					tfiForWildCard.BuildAction = tfi.BuildAction;
					tfiForWildCard.DestinationSubDirectory = tfi.DestinationSubDirectory;

					if (tfiForWildCard.ParseText)
					{
						using (rd = new StreamReader (tfiForWildCard.FileFullName, System.Text.Encoding.GetEncoding ("iso-8859-1")))
							tfiForWildCard.Text = rd.ReadToEnd ();
					}

					if (tfiForWildCard.IsStartPage)
					{
						// If several files are marked as start page, the last one processed wins.
						this.m_strStartPageName = tfiForWildCard.FileFullName;
					}

					// Only files with the exact lowercase extension ".aspx" can become editor
					// templates; the matching code-behind is found later by name, not through this
					// flag.
					if (tfiForWildCard.ChildEditorGroupLevel != ChildEditorGroupLevelE.None &&
						Path.GetExtension (tfiForWildCard.FileFullName) == ".aspx")
					{
						switch (tfiForWildCard.ChildEditorGroupLevel)
						{
							case ChildEditorGroupLevelE.All:
								this.m_strEditorTemplFileName = tfiForWildCard.FileFullName;
								this.m_strRootEditorTemplFileName = tfiForWildCard.FileFullName;
								break;
							case ChildEditorGroupLevelE.RootOnly:
								this.m_strRootEditorTemplFileName = tfiForWildCard.FileFullName;
								break;
							case ChildEditorGroupLevelE.ChildOnly:
								this.m_strEditorTemplFileName = tfiForWildCard.FileFullName;
								break;
						}
					}

					// A path matched by more than one entry keeps the first entry's settings,
					// although the start page and editor assignments above already ran for the
					// later entry.
					if (this.m_hashTemplFiles[tfiForWildCard.FileFullName] == null)
						this.m_hashTemplFiles.Add (
							tfiForWildCard.FileFullName, tfiForWildCard);
				}
			}
		}

		/// <summary>
		/// Writes the code-behind and .aspx for one group instance, then optionally recurses into
		/// its child instances with the same generator. Template choice: a card instance's root (no
		/// card group) and the first child card group of a card use the root editor template, every
		/// other group uses the child editor template.
		/// </summary>
		private void InternalGenGinstASPNetPage(
			EnvDTE.Project project,
			GroupInstance ginst,
			string strSBCardName,
			string strSBRootGroupName,
			GenASPNet generator,
			bool bGenChild)
		{
			string strFileName = Utility.GetProjectDirectoryName (project);
			strFileName = Path.Combine (strFileName, ginst.Group.Name + ".aspx");
		
			string strAspxTemplFileName, strAspxText, strCodeText;
			CardGroup cg = ginst.CardGroup;

			if (cg != null) // not root
			{
				if (cg.Card.ChildCardGroups[0] == cg) // root of child card
					strAspxTemplFileName = this.m_strRootEditorTemplFileName;
				else
					strAspxTemplFileName = this.m_strEditorTemplFileName;
			}
			else	// is card instance
			{
				strAspxTemplFileName = this.m_strRootEditorTemplFileName;
			}

			strAspxText = (m_hashTemplFiles[strAspxTemplFileName] as TemplateFileInfo).Text;
			// Requires the code-behind template to be listed in the XML with parsing enabled;
			// otherwise its Text is empty and an empty code-behind is written.
			strCodeText = ((m_hashTemplFiles[strAspxTemplFileName + this.CodeBehindExtension]) as TemplateFileInfo).Text;

			// .cs
			this.GenGroupCodeFile (
				project.Name, 
				ginst, 
				strSBCardName, 
				strSBRootGroupName, 
				generator, 
				strCodeText);
			// .aspx
			this.GenGroupASPXFile (
				project.Name, 
				ginst, 
				strSBCardName, 
				strSBRootGroupName, 
				generator, 
				strAspxText);

			if (bGenChild)
			{
				foreach (GroupInstance ginstChild in ginst.ChildGroupInstances)
					InternalGenGinstASPNetPage(
						project, 
						ginstChild,
						strSBCardName,
						strSBRootGroupName,
						generator,
						bGenChild);
			}
		}
		
		/// <summary>
		/// Creates one dispatch and generator per call, rooted at the project directory, and shares
		/// them through the whole recursion.
		/// </summary>
		private void GenerateChildEditorPage(EnvDTE.Project project, 
			GroupInstance ginst,
			string strSBCardName,
			string strSBRootGroupName,
			bool bGenForChild)
		{
			GenASPNet generator;
			UserDispatch disp = new UserDispatch (this.m_app, Utility.GetProjectDirectoryName(project));
			generator = new GenASPNet (disp, this.CodeBehindExtension, Utility.GetAssemblyVersion());
			InternalGenGinstASPNetPage (
				project, 
				ginst,
				strSBCardName,
				strSBRootGroupName,
				generator,
				bGenForChild);
		}
		
		/// <summary>
		/// Does nothing if no start page was declared. When the start page template has the same
		/// file name as the root editor template, the start page becomes the page generated for the
		/// main card's first child group, e.g. "Customer.aspx"; otherwise the template name is
		/// used, suffixed with the card name when SuffixName is set.
		/// </summary>
		void SetStartPage (string strPrjName,
			string strMainCardName)
		{
			if (this.m_strStartPageName != string.Empty)
			{
				string strStartPageName;

				strStartPageName = Path.GetFileName (this.m_strStartPageName);
				// check if this page is rootchildeditorpage
				if (strStartPageName == Path.GetFileName (this.m_strRootEditorTemplFileName))
					strStartPageName = 
                        this.m_app.Cards[strMainCardName].ChildCardGroups[0].Group.Name + ".aspx";
				else
				{
					TemplateFileInfo tfi = m_hashTemplFiles[this.m_strStartPageName] as TemplateFileInfo;
					if (tfi.SuffixName)
						strStartPageName = Utility.SuffixFileName (strStartPageName, strMainCardName);
				}
				Utility.SetProjectStartPage (m_vsApp, strPrjName, strStartPageName);
			}
		}

		/// <summary>
		/// The output file is named after the group and the group name doubles as the page class
		/// name. A null writer from CreateTextFile means nothing is written and the file is not
		/// added to the project.
		/// </summary>
		private void GenGroupASPXFile(
			string strPrjName,
			GroupInstance ginst,
			string strSBCardName,
			string strSBRootGroupName,
			GenASPNet generator,
			string strTemplateText)
		{
			EnvDTE.Project project = Utility.GetProject (m_vsApp, strPrjName);

			string strFileName = Utility.GetProjectDirectoryName (project);
			strFileName = Path.Combine (strFileName, ginst.Group.Name + ".aspx");
			
			StreamWriter sw = Utility.CreateTextFile (strFileName, this.m_eReplaceFileMode);
			if (sw != null)
			{
				using (sw)
				{
					string strGenText = generator.GenGinstASPNetPage (
						strTemplateText, 
						ginst,
						ginst.Group.Name,
						this.GetNamespace (strPrjName), 
						strSBCardName, 
						strSBRootGroupName,
						this.m_strDataConnName);

					sw.Write (strGenText);
				}
				project.ProjectItems.AddFromFile (strFileName);
			}
		}

		/// <summary>
		/// Uses the last folder of the project directory as namespace; trailing separators are
		/// trimmed first because GetFileName of "...\\Shop\\" would otherwise return an empty
		/// string instead of "Shop".
		/// </summary>
		private string GetNamespace (string strPrjName)
		{
			string strProjectDir = Utility.GetProjectDirectoryName (this.m_vsApp, strPrjName);
			strProjectDir = Path.GetFileName (strProjectDir.TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
			
			string strNamespace = strProjectDir;
			return strNamespace;
		}

		/// <summary>
		/// Same flow as GenGroupASPXFile but targets "&lt;group&gt;.aspx" plus the code-behind
		/// extension and renders the code-behind template.
		/// </summary>
		private void GenGroupCodeFile(
			string strPrjName,
			GroupInstance ginst,
			string strSBCardName,
			string strSBRootGroupName,
			GenASPNet generator,
			string strTemplateText)
		{
			EnvDTE.Project project = Utility.GetProject (m_vsApp, strPrjName);

			string strFileName = Utility.GetProjectDirectoryName (project);
			strFileName = Path.Combine (
				strFileName,
				ginst.Group.Name + ".aspx" + this.CodeBehindExtension);
			
			StreamWriter sw = Utility.CreateTextFile (strFileName, this.m_eReplaceFileMode);
			if (sw != null)
			{
				using (sw)
				{
					string strGenText = generator.GenGinstASPNetPage (
						strTemplateText, 
						ginst,
						ginst.Group.Name,
						this.GetNamespace (strPrjName), 
						strSBCardName, 
						strSBRootGroupName,
						this.m_strDataConnName);
					sw.Write (strGenText);
				}
				project.ProjectItems.AddFromFile (strFileName);
			}
		}

		/// <summary>
		/// Generates pages for a single group by wrapping it in a temporary card under a generated
		/// name. Only the root group page is produced (no recursion) and there is no second card,
		/// so both second-card names are empty.
		/// </summary>
		public void GenerateGroupItem (
			string strPrjName,
			string strGroupName)
		{
			EnvDTE.Project project = Utility.GetProject (m_vsApp, strPrjName);
			string strPrjDir = Utility.GetProjectDirectoryName (project);
			
			InitProject (strPrjName);

			string strCardName = Utility.GetNotDefinedCardName (this.m_app);
			Card card = this.m_app.Cards.Add (strCardName);

			try
			{
				// The indexer lookup of the group by name is passed straight to Add; the group
				// must exist in the model.
				card.ChildCardGroups.Add (this.m_app.Groups[strGroupName]);
				using (CardInstance cardInstance = card.CardInstances.Add())
				{
					this.GenerateChildEditorPage (
						project, 
						cardInstance.RootGroupInstance,
						"",
						"", false);
				}
			}
			finally
			{
				if (card != null)
					card.Dispose ();
			}

			GenFilesFromTemplate (strPrjName, 
				strCardName,
				"");

			// The typed-instance hook only runs when a generation type other than None was
			// requested.
			if (this.m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
				GenGroupTypedInstance (strPrjName, strGroupName);

			Utility.UpdateInfoResxFile (m_vsApp, strPrjName, m_app, true);
			
		}

		/// <summary>
		/// Renders one non-editor template with a fresh generator and writes it under the project
		/// directory; files with build action None are still written but not added to the project.
		/// </summary>
		private void GenASPNetFileUsingTemplate (
			string strPrjName,
			string strFileName,
			string strClassName,
			string strMainCardName,
			string strMainRootGrpName,
			string strSBCardName,
			string strSBGrpName,
			string strTemplateText,
			prjBuildAction eBuildAction)
		{
			EnvDTE.Project project = Utility.GetProject (m_vsApp, strPrjName);

			UserDispatch disp = new UserDispatch (this.m_app, Utility.GetProjectDirectoryName(project));
			GenASPNet generator = new GenASPNet (disp, this.CodeBehindExtension, Utility.GetAssemblyVersion());
			
			strFileName = Path.Combine (Utility.GetProjectDirectoryName (project), strFileName);
			
			StreamWriter sw = Utility.CreateTextFile (strFileName, this.m_eReplaceFileMode);
			if (sw != null)
			{
				using (sw)
				{
					string strGenText = generator.GenASPNetPage(strTemplateText, this.m_app, strClassName, GetNamespace (strPrjName), strMainCardName, strMainRootGrpName, strSBCardName, strSBGrpName, this.m_strDataConnName);
					sw.Write (strGenText);
				}
				if (eBuildAction != prjBuildAction.prjBuildActionNone)
					project.ProjectItems.AddFromFile (strFileName);
			}
		}

		/// <summary>
		/// Emits every template file except the editor templates and their code-behind files, which
		/// are produced per group elsewhere. Each file is renamed with the card name when suffixed,
		/// placed under its destination subdirectory, then either parsed into a new file or copied
		/// as is.
		/// </summary>
		private void GenFilesFromTemplate(
			string strPrjName,
			string strCardName,
			string strSBCardName)
		{
			string strCardGrpName, strSBGrpName, strClassName;
			ArrayList list;
			string strPath, strCurPath;
			TemplateFileInfo tfi;
			EnvDTE.Project project;

			project = Utility.GetProject (m_vsApp, strPrjName);

			// dictionary에는 파일명순으로 정렬할 수 없으므로 list에 넣고
			list = new ArrayList (this.m_hashTemplFiles.Keys);
			// 정렬한다
			list.Sort ();
			// 이 순서로 집어 넣는다.. 그러면 Solution Explorer 밑에 보여지는 순서는 파일명순이 된다
			for (int i = list.Count - 1 ; i >= 0 ; i--)
			{
				strPath = (string)list[i];
				if (strPath == this.m_strEditorTemplFileName ||
					strPath == this.m_strEditorTemplFileName + this.CodeBehindExtension ||
					strPath == this.m_strRootEditorTemplFileName ||
					strPath == this.m_strRootEditorTemplFileName + this.CodeBehindExtension)
				{
					continue;
				}

				strCurPath = Path.GetFileName (strPath);
				
				tfi = this.m_hashTemplFiles[strPath] as TemplateFileInfo;
				if (tfi.SuffixName)
					strCurPath = Utility.SuffixFileName (strCurPath, strCardName);
				if (tfi.DestinationSubDirectory != string.Empty)
					strCurPath = Path.Combine (tfi.DestinationSubDirectory, strCurPath);

				// 파일을 생성해야 하는가..
				if (tfi.ParseText)
				{
					// parse해서 반환된 텍스트를
					// 프로젝트내에 새로운 파일을 생성해서 쓴다.
					// 선택적으로 해당 파일을 프로젝트에 추가한다
					strCardGrpName = m_app.Cards[strCardName].ChildCardGroups[0].Group.Name;
					// The second-card root group name stays empty when no second card is given,
					// which avoids a lookup with an empty card name.
					strSBGrpName = (strSBCardName == null || strSBCardName == string.Empty) ? string.Empty : m_app.Cards[strSBCardName].ChildCardGroups[0].Group.Name;
					// The generated class is named after the output file without its extension, so
					// a suffixed file yields a suffixed class.
					strClassName = Utility.GetFileNameWithoutExtension (Path.GetFileName (strCurPath));
					this.GenASPNetFileUsingTemplate (
						strPrjName, 
						strCurPath, 
						strClassName,
						strCardName,
						strCardGrpName,
						strSBCardName,
						strSBGrpName,
						tfi.Text,
						tfi.BuildAction);
				}
				else
				{
					// The destination directory is created on demand because
					// DestinationSubDirectory may name a folder that does not yet exist in the
					// project.
					string strDir = Path.Combine (Utility.GetProjectDirectoryName (project), Path.GetDirectoryName (strCurPath));
					if (! Directory.Exists (strDir))
						Directory.CreateDirectory (strDir);

					string strFullPath = Path.Combine (strDir, Path.GetFileName(strCurPath));

					// 그냥 복사해준다
					Utility.CopyFile (tfi.FileFullName, strFullPath, this.m_eReplaceFileMode);
					if (tfi.BuildAction != prjBuildAction.prjBuildActionNone)
						project.ProjectItems.AddFromFile (strFullPath);
				}
			}
		}

		/// <summary>
		/// Prepares a project before pages are generated: adds the template references, creates the
		/// session folder, and marks the assembly with the code-behind extension when typed
		/// instances are requested.
		/// </summary>
		private void InitProject (string strPrjName)
		{
			EnvDTE.Project project;

			project = Utility.GetProject (m_vsApp, strPrjName);

			this.InitProjectRef (project);
			Utility.CreateSessionFolder (Utility.GetProjectDirectoryName (project));

			if (this.m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
			{
				Utility.AddAssemblyAttribute (project, "DalteRia.AssemblyIncludeTypes", this.CodeBehindExtension);
			}
		}

		/// <summary>
		/// Writes the Web.config bundled as the "WebConfig.xml" manifest resource, overwriting any
		/// existing file without asking, and adds it to the project.
		/// </summary>
		private void AddWebConfigFile (EnvDTE.Project project)
		{
			StreamReader srWebConfig;
			StreamWriter sw;
			string strWebConfig;

			// add web.config
			using (srWebConfig = new StreamReader (typeof (GeneratorBase).Assembly.GetManifestResourceStream ("WebConfig.xml")))
				strWebConfig = srWebConfig.ReadToEnd ();
			string strPath = Path.Combine (Utility.GetProjectDirectoryName (project), "Web.config");
			using (sw = Utility.CreateTextFile (strPath, Utility.ReplaceFileModeE.sdReplaceWithoutAsk))
				sw.Write (strWebConfig);
			project.ProjectItems.AddFromFile (strPath);
		}
		
		private void AddGACRefToWebSite (
			EnvDTE.Project project, 
			string strName,
			string strVersion,
			string strCulture,
			string strPublicToken)
		{
			string strPath = Path.Combine (Utility.GetProjectDirectoryName (project), "Web.config");
			if (! File.Exists (strPath))
				AddWebConfigFile (project);
			
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.Load (strPath);

			XmlNode nodeConfiguration = Utility.FindXmlNode (xmlDoc, null, "configuration");
			XmlNode nodeSystemWeb = Utility.FindXmlNode (xmlDoc, nodeConfiguration, "system.web");
			XmlNode nodeCompilation = Utility.FindXmlNode (xmlDoc, nodeSystemWeb, "compilation");
			XmlNode nodeAssemblies = Utility.FindXmlNode (xmlDoc, nodeCompilation, "assemblies");
			XmlNode nodeAdd = null;
			string strNewNodeValue;
			strNewNodeValue = strName + ", Version=" + strVersion + ", Culture=" + strCulture + ", PublicKeyToken=" + strPublicToken;

			nodeAdd = Utility.FindXmlNode(xmlDoc, nodeAssemblies, "add", "assembly", strNewNodeValue);
			Utility.AddXmlNodeAttribute (xmlDoc, nodeAdd, "assembly", strNewNodeValue);
			xmlDoc.Save (strPath);
		}
		
		/// <summary>
		/// Copies the assembly into the project's Bin folder and writes a ".refresh" file holding
		/// the source path next to it. The existing copy is deleted first because File.Copy without
		/// overwrite throws when the target exists.
		/// </summary>
		private void AddRefToWebSite (
			EnvDTE.Project project, 
			string strAssemblyName)
		{
			Utility.AddProjectFolder (project, "Bin");
			string strBinDir = Path.Combine (Utility.GetProjectDirectoryName (project), "Bin");

			string strBinAssemblyName = Path.Combine (strBinDir, Path.GetFileName (strAssemblyName));

			if (File.Exists (strBinAssemblyName))
				File.Delete (strBinAssemblyName);

			File.Copy (strAssemblyName, strBinAssemblyName);
			
			project.ProjectItems.AddFromFile (strBinAssemblyName);
			
			string strRefreshFileName = strBinAssemblyName + ".refresh";
			StreamWriter sw;
			using (sw = Utility.CreateTextFile (strRefreshFileName, Utility.ReplaceFileModeE.sdReplaceWithoutAsk))
				sw.Write (strAssemblyName);
			project.ProjectItems.AddFromFile (strRefreshFileName);
		}

		/// <summary>
		/// Each template reference whose type is "gac" in any letter case goes into Web.config; any
		/// other type is copied from the bin directory returned by Utility into the project's Bin
		/// folder.
		/// </summary>
		private void InitProjectRef (EnvDTE.Project project)
		{
			string strDalteRiaBinDir = Utility.GetDalteRiaBinDir ();
			
			string strAssemblyName;
			foreach (string strName in this.m_hashTemplRefs.Keys)
			{
				strAssemblyName = Path.Combine (strDalteRiaBinDir, strName);
				if (m_hashTemplRefs[strName].ToString ().ToUpper () == "GAC")
					AddGACRefToWebSite (project, "sddnet", "7.2.0.0", "neutral", "3A9438D1F064D367");
				else
					AddRefToWebSite (project, strAssemblyName);
			}
		}

		/// <summary>
		/// Generates a full card: prepares the project, updates the resx info, writes editor pages
		/// for the card's whole group tree, runs typed-instance generation for the main and
		/// optional second card, emits the remaining template files, and sets the start page last
		/// so it can refer to pages already created.
		/// </summary>
		public void GenerateCardItem (
			string strPrjName,
			string strCardName,
			string strSBCardName)
		{
			string strPrjDir, strSBRootGroupName = string.Empty;
			EnvDTE.Project project = Utility.GetProject (m_vsApp, strPrjName);
			strPrjDir = Utility.GetProjectDirectoryName (project);

			InitProject (strPrjName);
			Utility.UpdateInfoResxFile (m_vsApp, strPrjName, m_app, true);
			
			Card card = this.m_app.Cards[strCardName];

            // The card instance exists only for page generation and is disposed by the using block
            // before typed instances and template files are produced.
            CardInstance cardInst = card.CardInstances.Add();
			
			using (cardInst)
			{
				if (strSBCardName != null && strSBCardName != string.Empty)
					strSBRootGroupName = this.m_app.Cards[strSBCardName].ChildCardGroups[0].Group.Name;

                GenerateChildEditorPage(project, cardInst.RootGroupInstance, strSBCardName, strSBRootGroupName, true);
			}

			if (this.m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
			{
				GenCardTypedInstance (strPrjName, strCardName);
				if (strSBCardName != null && strSBCardName != string.Empty)
					GenCardTypedInstance (strPrjName, strSBCardName);
			}

			GenFilesFromTemplate (strPrjName, strCardName, strSBCardName);

			this.SetStartPage (strPrjName, strCardName);
		}

		public void GenerateApplication(
			ref string strPrjName,
			ref string strPrjFullName,
			string strCardName,
			string strSBCardName)
		{
			// CreateProject may change the project name through its ref parameter, and the updated
			// name is what GenerateCardItem receives.
			this.CreateProject (ref strPrjName, ref strPrjFullName);
			this.GenerateCardItem (
				strPrjName,
				strCardName,
				strSBCardName);
		}
	}
}
