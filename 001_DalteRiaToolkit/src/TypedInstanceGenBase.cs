/*
 * Generates source files for typed wrapper classes, one per card and one per group of an
 * Application, and keeps them in sync with a project folder. RegenerateTypedInstance first reads
 * the naming prefixes, namespaces and base classes from an XML config file in the folder,
 * optionally checks the planned member names against the runtime base classes through ILog, and
 * then writes the card files and the group files. Each entity gets a generated file, named with
 * the I_ prefix and rewritten only when its text changes, and a user file that is created only
 * once. A full sync also deletes signed generated files whose card or group no longer exists.
 * Derived classes supply the actual text of the generated files and decide how names are
 * decorated.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DalteRia.Toolkit.Web;

namespace DalteRia.Toolkit
{
    public abstract class TypedInstanceGenBase
    {
        /// <summary>
        /// Put in front of the card class prefix to name the generated card file; the same name
        /// without it is the user file.
        /// </summary>
        public const string TYPED_CARD_INST_PREFIX = "I_";
        /// <summary>
        /// Has the same value as the card prefix, so in the folder only the class prefixes tell
        /// generated card files from generated group files.
        /// </summary>
        public const string TYPED_GROUP_INST_PREFIX = "I_";

        /// <summary>
        /// Found by name in the project folder; SaveConfigInfo writes it and ExtractConfigInfo
        /// reads it, and regeneration cannot start without it.
        /// </summary>
        const string m_strConfigFileName = "TypedConfig.xml";
        /// <summary>
        /// Marker text that identifies generated files; GenerateSignature adds it to a remark, and
        /// CleanObsoleteTypeFiles deletes a file only if the file contains this exact text.
        /// </summary>
        const string m_strSignature = " Rep++ Generated file. Do not modify\r\n" +
                                      "\r\n";
        /// <summary>
        /// Optional web-service generator that derived classes reach through WSGenerator; it is
        /// null when the parameterless constructor is used.
        /// </summary>
        WebServicesGenBase m_wsGen;

        /// <summary>
        /// Abstracts file access so the generator can work against any project host; "in folder"
        /// and "in project" are separate checks, because user files are tested against the project
        /// and generated files against the folder.
        /// </summary>
        public interface IProjectFolder
        {
            StreamWriter CreateFile(string strFileName);
            StreamReader OpenForReading(string strFileName);
            StreamWriter OpenForWriting(string strFileName);
            void DeleteFile(string strFileName);
            bool IsFileExistInFolder(string strFileName);
            bool IsFileExistInProject(string strFileName);
            string[] GetFileList();
        }

        /// <summary>
        /// Kinds of member that can collide; the Base kinds come from reflecting over a runtime
        /// base class, Group and Field are names the generator would emit, and Unknown marks
        /// reflected members that are ignored.
        /// </summary>
        public enum ClashObjectType
        {
            Unknown,
            BaseField,
            BaseProperty,
            BaseMethod,
            BaseCtor,
            BaseEvent,
            Group,
            Field,
        }

        /// <summary>
        /// Receives each clash found by CheckForNameClash; when RegenerateTypedInstance gets a null
        /// log, the whole clash check is skipped.
        /// </summary>
        public interface ILog
        {
            void LogClashBetweenGrpAndCrdName(Card crd, Group grp, string strName);
            void LogClashError(string strName, ClashObjectType eBaseMemberType, ClashObjectType ePropType);
        }

        /// <summary>
        /// Derived generators return the full source text of a group's generated file; the prefixes
        /// control how class and property names are decorated.
        /// </summary>
        public abstract string   GenerateTypedGroupInstance(Group grp, string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix,
                                                            string strNameSpace, string strRootNameSpace, string strBaseClassName, bool bGenWS);
        /// <summary>
        /// Uses the default prefixes CC, GC, gi and fld, the same defaults that ExtractConfigInfo
        /// falls back to when the config omits them.
        /// </summary>
        public string   GenerateTypedGroupInstance(Group grp, string strNameSpace, string strRootNameSpace, string strBaseClassName, bool bGenWS)
        {
            return GenerateTypedGroupInstance(grp, "CC", "GC", "gi", "fld", 
                                              strNameSpace, strRootNameSpace, strBaseClassName, bGenWS);
        }
        public abstract string   GenerateTypedCardInstance(Card crd, string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix,
                                                           string strNameSpace, string strRootNamespace, string strCrdBaseClassName, string strGrpBaseClassName, bool bGenWS);
        /// <summary>
        /// Uses the same default prefixes as the group overload above.
        /// </summary>
        public string   GenerateTypedCardInstance(Card crd, string strNameSpace, string strRootNamespace, string strCrdBaseClassName, string strGrpBaseClassName, bool bGenWS)
        {
            return GenerateTypedCardInstance(crd, "CC", "GC", "gi", "fld", 
                                             strNameSpace, strRootNamespace, strCrdBaseClassName, strGrpBaseClassName, bGenWS);
        }

        /// <summary>
        /// Returns the text of the user file that sits beside a generated file; RegenerateGroups
        /// and RegenerateCards call these two only when the user file does not yet exist in the
        /// project.
        /// </summary>
        public abstract string   GenerateUserTypedGroupInstance(Group grp, string strGrpClassPrefix, string strNameSpace, string strRootNameSpace);
        public abstract string   GenerateUserTypedCardInstance(Card crd, string strCrdClassPrefix, string strNameSpace, string strRootNameSpace);

        /// <summary>
        /// A null card gives just prefix plus extension, which CleanObsoleteTypeFiles uses as a
        /// file-name prefix; for example, prefix "I_CC", class "Cust$Order" and extension ".cs"
        /// give "I_CCCustOrder.cs".
        /// </summary>
        public virtual string   BuildCardFileName(string strCrdClassPrefix, Card crd, string strFileExt)
        {
            return DecorateCardClassName(strCrdClassPrefix, (crd == null) ? "" : GetCardName(crd)) + strFileExt;
        }
        /// <summary>
        /// Works like BuildCardFileName: a null group yields only prefix plus extension, which is
        /// how the group file-name prefix is derived.
        /// </summary>
        public virtual string   BuildGroupFileName(string strGrpClassPrefix, Group grp, string strFileExt)
        {
            return DecorateGroupClassName(strGrpClassPrefix, (grp == null) ? "" : GetGroupName(grp)) + strFileExt;
        }

        /// <summary>
        /// Public entry points that derived classes implement, most likely by calling the protected
        /// overload below with their file extension.
        /// </summary>
        public abstract void    RegenerateTypedInstance(Application app, ILog log, IProjectFolder projFolder, bool bFullSync);
        public abstract void    RegenerateTypedInstance(ILog log, IProjectFolder projFolder, bool bFullSync);

        /// <summary>
        /// wsGen may be null; nothing in this class reads it except the WSGenerator accessor.
        /// </summary>
        protected TypedInstanceGenBase(WebServicesGenBase wsGen)
        {
            m_wsGen = wsGen;
        }
        protected TypedInstanceGenBase() : this(null)
        {
        }

        /// <summary>
        /// Null when the parameterless constructor is used, so derived code must allow for that.
        /// </summary>
        protected WebServicesGenBase   WSGenerator { get { return m_wsGen; } }

        /// <summary>
        /// The four Get*Name methods return the raw name before decoration; overriding them changes
        /// generated identifiers, file names and clash checks all together, because all three use
        /// these methods.
        /// </summary>
        public virtual string   GetFieldName(Field fld)
        {
            return fld.PropertyName;
        }
        /// <summary>
        /// Every Decorate method strips all "$" characters and puts the prefix first, for example
        /// ("fld", "Cust$Id") becomes "fldCustId"; CheckForNameClash compares names decorated the
        /// same way.
        /// </summary>
        protected virtual string   DecorateFieldPropertyName(string strPrefix, string strFldName)
        {
            return strPrefix + strFldName.Replace("$", "");
        }

        public virtual string   GetGroupName(Group grp)
        {
            return grp.ClassName;
        }
        public virtual string   GetCardGroupName(CardGroup cgrp)
        {
            return cgrp.ClassName;
        }
        /// <summary>
        /// Used both for class names and, through BuildGroupFileName, for file names, so an
        /// override also renames the files.
        /// </summary>
        protected virtual string   DecorateGroupClassName(string strPrefix, string strGrpName)
        {
            return strPrefix + strGrpName.Replace("$", "");
        }
        protected virtual string   DecorateGroupPropertyName(string strPrefix, string strGrpName)
        {
            return strPrefix + strGrpName.Replace("$", "");
        }

        public virtual string   GetCardName(Card crd)
        {
            return crd.ClassName;
        }
        protected virtual string   DecorateCardClassName(string strPrefix, string strCrdName)
        {
            return strPrefix + strCrdName.Replace("$", "");
        }

        /// <summary>
        /// Collects the names of the non-private members of a type into hashName, mapping each name
        /// to its ClashObjectType; existing keys are left as they are, so hashName can be shared
        /// with other checks.
        /// </summary>
        void FillHashWithName(Hashtable hashName, Type type)
        {
            // Asks for both instance and static members, public and non-public, so that protected
            // and internal members also count as possible clashes.
            MemberInfo[] arrMem = type.GetMembers(System.Reflection.BindingFlags.Public |
                                                  System.Reflection.BindingFlags.NonPublic |
                                                  System.Reflection.BindingFlags.Instance |
                                                  System.Reflection.BindingFlags.Static);
            string           strName;
            ClashObjectType  eMemberType;
            bool             bPrivate;
            MethodInfo       methGet, methSet;
            // Overloads and different kinds of member can share one name; only the first one met
            // is recorded, and later ones are skipped by the ContainsKey test.
            foreach (MemberInfo mem in arrMem)
            {
                bPrivate = false;
                strName = mem.Name;
                switch (mem.MemberType)
                {
                    case System.Reflection.MemberTypes.Event:
                        eMemberType = ClashObjectType.BaseEvent;
                        break;
                    case System.Reflection.MemberTypes.Field:
                        bPrivate = ((FieldInfo)mem).IsPrivate;
                        eMemberType = ClashObjectType.BaseField;
                        break;
                    case System.Reflection.MemberTypes.Constructor:
                        bPrivate = ((ConstructorInfo)mem).IsPrivate;
                        eMemberType = ClashObjectType.BaseCtor;
                        break;
                    case System.Reflection.MemberTypes.Method:
                        bPrivate = ((MethodInfo)mem).IsPrivate;
                        eMemberType = ClashObjectType.BaseMethod;
                        break;
                    case System.Reflection.MemberTypes.Property:
                        // Passing true returns non-public accessors too, so the visibility of each
                        // accessor can be checked.
                        methGet = ((PropertyInfo)mem).GetGetMethod(true);
                        methSet = ((PropertyInfo)mem).GetSetMethod(true);
                        // A property counts as private only if each accessor is missing or
                        // private; for example, a public getter with a private setter is recorded.
                        bPrivate = (methGet == null || methGet.IsPrivate) && 
                                   (methSet == null || methSet.IsPrivate);
                        eMemberType = ClashObjectType.BaseProperty;
                        break;
                    default:
                        eMemberType = ClashObjectType.Unknown;
                        break;
                }
                // Private members and members of other kinds, such as nested types, which fall
                // into Unknown, are never recorded.
                if (!bPrivate && 
                    eMemberType != ClashObjectType.Unknown && 
                    !hashName.ContainsKey(strName))
                {
                    hashName.Add(strName, eMemberType);
                }
            }
        }

        /// <summary>
        /// Checks the decorated field property names of one group against the members of the group
        /// base class and against each other; every clash is logged, not only the first, and a
        /// fresh table is used per call.
        /// </summary>
        bool CheckGroupNameClash(ILog log, Type typeGroupBaseClass, string strFldPropPrefix, Group grp)
        {
            bool        bSuccess = true;
            Hashtable   hashField = new Hashtable(100);
            FillHashWithName(hashField, typeGroupBaseClass);
            string  strPropName;
            foreach (Field fld in grp.Fields)
            {
                strPropName = DecorateFieldPropertyName(strFldPropPrefix, GetFieldName(fld));
                // A second field that decorates to the same name hits this branch too, because
                // each field name is added once it passes, and is logged with Field as both kinds.
                if (hashField.ContainsKey(strPropName))
                {
                    bSuccess = false;
                    log.LogClashError(strPropName, 
                                      (ClashObjectType)hashField[strPropName], 
                                      ClashObjectType.Field);
                }
                else
                {
                    hashField.Add(strPropName, ClashObjectType.Field);
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// Walks the card group tree depth first, checking each node's group on its own, and
        /// returns false if any node in the subtree has a clash.
        /// </summary>
        bool CheckCardGroupNameClash(ILog log, Type typeGroupBaseClass, string strFldPropPrefix, CardGroup cgrp)
        {
            bool         bSuccess  = CheckGroupNameClash(log, typeGroupBaseClass, strFldPropPrefix, cgrp.Group);

            // Keeps going after a failure so that every clash in the tree reaches the log.
            foreach (CardGroup childGrp in cgrp.ChildCardGroups)
            {
                if (!CheckCardGroupNameClash(log, typeGroupBaseClass, strFldPropPrefix, childGrp))
                    bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Flattens the tree in pre-order, with the parent before its children, into arrCGrp.
        /// </summary>
        void FillCardGroupList(CardGroup cgrp, ArrayList arrCGrp)
        {
            arrCGrp.Add(cgrp);

            foreach (CardGroup childGrp in cgrp.ChildCardGroups)
                FillCardGroupList(childGrp, arrCGrp);
        }

        /// <summary>
        /// Checks in two stages: first, that no decorated group class name equals a decorated card
        /// class name; only if none do, it checks each card's group property names against the card
        /// base class and each group's field names against the group base class. Returns false if
        /// any clash was logged.
        /// </summary>
        public bool CheckForNameClash(ILog log, Card[] arrCards, Group[] arrGrps, 
                                      Type typeBaseCardClass, Type typeBaseGroupClass,
                                      string strCrdClsPrefix, string strGrpClsPrefix, string strGrpPropPrefix, string strFldPropPrefix)
        {
            bool  bSuccess = true;

            // Hashtable.Add throws on a duplicate key, so two cards that decorate to the same
            // class name raise ArgumentException instead of being logged.
            Hashtable   hashName = new Hashtable(arrCards.Length);
            foreach (Card crd in arrCards)
            {
                hashName.Add(DecorateCardClassName(strCrdClsPrefix, GetCardName(crd)), crd);
            }
            // Group names are only looked up, never added, so two groups with the same name are
            // not reported here.
            foreach (Group grp in arrGrps)
            {
                string strName = DecorateGroupClassName(strGrpClsPrefix, GetGroupName(grp));
                if (hashName.ContainsKey(strName))
                {
                    bSuccess = false;
                    log.LogClashBetweenGrpAndCrdName((Card)hashName[strName], grp, strName);
                }
            }

            // The second stage runs only when no card and group class names collide.
            if (bSuccess)
            {
                // for now, card class nesting is always at most 2 levels deep, just get 2nd-level group
                foreach (Card crd in arrCards)
                {
                    string      strName;
                    CardGroup   cgrp;

                    // The table is refilled for each card, so property names are compared only
                    // within one card.
                    hashName.Clear();
                    // Only the first child card group of each card, and the subtree under it, is
                    // examined.
                    cgrp = crd.ChildCardGroups[0];      // The 2nd level group
                    // For the 2nd level group, we need to capture the entire list of card group and group
                    if (cgrp != null)
                    {
                        ArrayList arrCGrp = new ArrayList(32);
                        FillCardGroupList(cgrp, arrCGrp);

                        // The card base class members go in after the reuse Clear, so each card is
                        // compared against the full set of base members.
                        FillHashWithName(hashName, typeBaseCardClass);

                        //Check for card group name clash 
                        foreach (CardGroup arrCardGrp in arrCGrp)
                        {
                            // Every card group in the flattened subtree becomes a property on the
                            // card, so a name that repeats anywhere in the subtree, or matches a
                            // base member, is logged as a Group clash.
                            strName = DecorateGroupPropertyName(strGrpPropPrefix, GetCardGroupName(arrCardGrp));
                            if (hashName.ContainsKey(strName))
                            {
                                    log.LogClashError(strName, (ClashObjectType)hashName[strName], ClashObjectType.Group);
                                    bSuccess = false;
                            }
                            else
                            {
                                hashName.Add(strName, ClashObjectType.Group);
                            }
                        }
                        //check for name clash between field in the card group and property group name       
                        if (!CheckCardGroupNameClash(log, typeBaseGroupClass, strFldPropPrefix, cgrp))
                            bSuccess = false;
                    }
                }
                // Stand-alone groups are checked against the group base class in the same way as
                // the groups inside cards.
                foreach (Group grp in arrGrps)
                {
                    if (!CheckGroupNameClash(log, typeBaseGroupClass, strFldPropPrefix, grp))
                        bSuccess = false;
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// For each group: builds the generated file name with the I_ prefix, regenerates the text
        /// if the file exists or on full sync, writes only when the text differs, and then creates
        /// the user file if the project lacks it.
        /// </summary>
        void RegenerateGroups(Application app, IProjectFolder projFolder, string strFileExt,
                              string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix,
                              string strNameSpace, string strRootNameSpace, string strGroupBaseClass, bool bGenWS, bool bFullSync)
        {
            bool          bContentChanged, bFileExist;
            string        strFileName, strContent, strOriginalContent;
            StreamReader  reader;
            StreamWriter  writer;

            string        strUsrFileName;

            foreach (Group grp in app.Groups)
            {
                // For example, class prefix "GC", group "Address" and extension ".cs" give the
                // generated file "I_GCAddress.cs" and the user file "GCAddress.cs".
                strFileName = BuildGroupFileName(TYPED_GROUP_INST_PREFIX + strGrpClassPrefix, grp, strFileExt);
                  
                bFileExist = projFolder.IsFileExistInFolder(strFileName);
                // Without a full sync, only groups whose generated file already exists are
                // touched, and no new files appear.
                if (bFileExist || bFullSync)
                {
                    strContent = GenerateTypedGroupInstance(grp, strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix,
                                                            strNameSpace, strRootNameSpace, strGroupBaseClass, bGenWS);

                    // Skipping the write when nothing changed leaves the file as it is whenever
                    // the generated text comes out the same.
                    if (bFileExist) 
                    {
                        using (reader = projFolder.OpenForReading(strFileName))
                        {
                            strOriginalContent = reader.ReadToEnd();
                        }
                        bContentChanged = (strOriginalContent != strContent);
                    }
                    else
                    {
                        // This branch runs only when bFullSync is true, because the outer test
                        // required either it or the file, so a missing file is always created.
                        bContentChanged = bFullSync;
                    }
                    if (bContentChanged)
                    {
                        // An existing file is reopened for writing and a missing one is created
                        // through the folder interface.
                        writer = bFileExist ? projFolder.OpenForWriting(strFileName) : projFolder.CreateFile(strFileName);
                        using (writer)
                        {
                            writer.Write(strContent);
                        }
                    }
                    // The user file has no I_ prefix and is checked against the project, not the
                    // folder; once it exists it is never overwritten.
                    strUsrFileName = BuildGroupFileName(strGrpClassPrefix, grp, strFileExt);
                    if (!projFolder.IsFileExistInProject(strUsrFileName))
                    {
                        strContent = GenerateUserTypedGroupInstance(grp, strGrpClassPrefix, strNameSpace, strRootNameSpace);
                        writer = projFolder.CreateFile(strUsrFileName);
                        using (writer)
                        {
                            writer.Write(strContent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the marker text after strRemark; a generated file that contains the result passes
        /// the IsSignaturePresent test during cleanup.
        /// </summary>
        protected string    GenerateSignature(string strRemark)
        {
            return strRemark + m_strSignature;
        }

        /// <summary>
        /// Reads the whole file into memory and searches it for the exact signature text anywhere
        /// in it.
        /// </summary>
        bool IsSignaturePresent(IProjectFolder projFolder, string strFileName)
        {
            string      strContent;
            StreamReader reader = projFolder.OpenForReading(strFileName);
            using (reader)
            {
                strContent = reader.ReadToEnd();
            }
            return strContent.IndexOf(m_strSignature) != -1;
        }

        /// <summary>
        /// Follows the same steps as RegenerateGroups, but for cards, and also passes the card base
        /// class to the text generator.
        /// </summary>
        void RegenerateCards(Application app, IProjectFolder projFolder, string strFileExt,
                             string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix,
                             string strNameSpace, string strRootNameSpace,
                             string strCardBaseClass, string strGroupBaseClass, bool bGenWS, bool bFullSync)
        {
            bool          bContentChanged, bFileExist;
            string        strFileName, strContent, strOriginalContent;
            StreamReader  reader;
            StreamWriter  writer;

            string        strUsrFileName;

            Card[] arrCard = new Card[1];
            Group[] arrGrp = new Group[0];
            foreach (Card crd in app.Cards)
            {
                // Card files use TYPED_CARD_INST_PREFIX plus the card class prefix, for example
                // "I_CCOrder.cs" for card Order with "CC" and ".cs".
                strFileName = BuildCardFileName(TYPED_CARD_INST_PREFIX + strCrdClassPrefix, crd, strFileExt);
                bFileExist = projFolder.IsFileExistInFolder(strFileName);

                // Same rule as for groups: only existing generated files are refreshed unless a
                // full sync is requested.
                if (bFileExist || bFullSync)
                {
                    strContent = GenerateTypedCardInstance(crd, strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix,
                                                           strNameSpace, strRootNameSpace, strCardBaseClass, strGroupBaseClass, bGenWS);

                    if (bFileExist) 
                    {
                        using (reader = projFolder.OpenForReading(strFileName))
                        {
                            strOriginalContent = reader.ReadToEnd();
                        }
                        bContentChanged = (strOriginalContent != strContent);
                    }
                    else
                    {
                        bContentChanged = bFullSync;
                    }

                    if (bContentChanged)
                    {
                        writer = bFileExist ? projFolder.OpenForWriting(strFileName) : projFolder.CreateFile(strFileName);
                        using (writer)
                        {
                            writer.Write(strContent);
                        }
                    }
                    // The user card file is created once, with GenerateUserTypedCardInstance, and
                    // is then left to the user.
                    strUsrFileName = BuildCardFileName(strCrdClassPrefix, crd, strFileExt);
                    if (!projFolder.IsFileExistInProject(strUsrFileName))
                    {
                        strContent = GenerateUserTypedCardInstance(crd, strCrdClassPrefix, strNameSpace, strRootNameSpace);
                        writer = projFolder.CreateFile(strUsrFileName);
                        using (writer)
                        {
                            writer.Write(strContent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the cards and groups that regeneration may touch and runs CheckForNameClash on
        /// them against TypedCardInstanceBase and TypedGroupInstanceBase.
        /// </summary>
        bool CheckRegenerateForNameClash(Application app, ILog log, IProjectFolder projFolder, string strFileExt,
                                         string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix,
                                         bool bFullSync)
        {
            bool  bSuccess;
            ArrayList arrCard = new ArrayList(app.Cards.Count);
            ArrayList arrGrp  = new ArrayList(app.Groups.Count);

            string    strFileName;
            foreach (Card crd in app.Cards)
            {
                // Selects entities by the file name without the I_ prefix, that is, the user file,
                // checked against the folder; a full sync includes every entity.
                strFileName = BuildCardFileName(strCrdClassPrefix, crd, strFileExt);
                if (projFolder.IsFileExistInFolder(strFileName) || bFullSync)
                {
                    arrCard.Add(crd);
                }
            }
            foreach (Group grp in app.Groups)
            {
                strFileName = BuildGroupFileName(strGrpClassPrefix, grp, strFileExt);
                if (projFolder.IsFileExistInFolder(strFileName) || bFullSync)
                {
                    arrGrp.Add(grp);
                }
            }

            // ArrayList.ToArray with an element type gives typed arrays for the public check.
            bSuccess = CheckForNameClash(log,
                                         (Card[])arrCard.ToArray(typeof(Card)), 
                                         (Group[])arrGrp.ToArray(typeof(Group)),
                                          typeof(TypedCardInstanceBase), typeof(TypedGroupInstanceBase), 
                                          strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix);

            return bSuccess;
        }

        /// <summary>
        /// Stores each setting as an attribute on the given element; AddInfo and GetInfo are the
        /// only way the config values are written and read here.
        /// </summary>
        static void AddInfo(XmlNode xmlNode, string strInfo, string strVal)
        {
            XmlAttribute xmlAttr = xmlNode.OwnerDocument.CreateAttribute(strInfo);
            xmlAttr.Value = strVal;
            xmlNode.Attributes.Append(xmlAttr);
        }
        /// <summary>
        /// Looks the attribute up with an empty namespace URI and returns strDefVal when the
        /// attribute is missing.
        /// </summary>
        static string GetInfo(XmlNode xmlNode, string strInfo, string strDefVal)
        {
            string        strVal;
            XmlNode       info = xmlNode.Attributes.GetNamedItem(strInfo,"");
            strVal = (info == null) ? strDefVal : info.Value;
            return strVal;
        }
        static string GetInfo(XmlNode xmlNode, string strInfo)
        {
            return GetInfo(xmlNode, strInfo, "");
        }

        /// <summary>
        /// Writes all generation settings as attributes of one GenInfo root element in the config
        /// file, creating the file if it is missing. Returns false if building or saving the XML
        /// throws.
        /// </summary>
        public static bool  SaveConfigInfo(IProjectFolder projFolder, string strSysName, string strAppName, string strConName, string strUsrName, LanguageCode eLangCode, 
                                           string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix, 
                                           string strNameSpace, string strRootNameSpace, string strCardBaseClass, string strGroupBaseClass, bool bGenWS)
        {
            // Null base class names become empty strings, which ExtractConfigInfo reads back as
            // "".
            if (strCardBaseClass == null)
                strCardBaseClass = string.Empty;
            if (strGroupBaseClass == null)
                strGroupBaseClass = string.Empty;
            bool    bSuccess;

            // The writer is obtained before the try block, so a failure to open or create the file
            // propagates instead of returning false.
            StreamWriter writer = 
                    (projFolder.IsFileExistInFolder(m_strConfigFileName)) ? projFolder.OpenForWriting(m_strConfigFileName) : projFolder.CreateFile(m_strConfigFileName);
            try
            {
                using (writer)
                {
                    XmlDocument xmlDoc = new XmlDocument();

                    XmlNode    root = xmlDoc.CreateNode(XmlNodeType.Element, "GenInfo", "");
                    xmlDoc.AppendChild(root);
                    AddInfo(root, "SystemName",      strSysName);
                    AddInfo(root, "ApplicationName", strAppName);
                    AddInfo(root, "ConnectionName",  strConName);
                    AddInfo(root, "UserName",        strUsrName);
                    // The language is stored as its integer value; ExtractConfigInfo parses it
                    // back with Int32.Parse.
                    AddInfo(root, "LanguageCode",    ((int)eLangCode).ToString());
                    AddInfo(root, "CardClassPrefix", strCrdClassPrefix);
                    AddInfo(root, "GroupClassPrefix",strGrpClassPrefix);
                    AddInfo(root, "GroupPropPrefix", strGrpPropertyPrefix);
                    AddInfo(root, "FieldPropPrefix", strFldPropertyPrefix);
                    AddInfo(root, "NameSpace",       strNameSpace);
                    AddInfo(root, "RootNameSpace",   strRootNameSpace);
                    AddInfo(root, "CardBaseClass",   strCardBaseClass);
                    AddInfo(root, "GroupBaseClass",  strGroupBaseClass);
                    // bool.ToString writes "True" or "False"; the reader compares without regard
                    // to case.
                    AddInfo(root, "GenerateWSStruct",bGenWS.ToString());

                    xmlDoc.Save(writer);

                    bSuccess = true;
                }
            }
            catch
            {
                // Any exception during writing gives false; the caller gets no details.
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Reads the settings written by SaveConfigInfo; if the config file is missing it throws
        /// ApplicationException, otherwise every out value is set.
        /// </summary>
        public static void ExtractConfigInfo(IProjectFolder projFolder, out string strSysName, out string strAppName, out string strConName, out string strUsrName, out LanguageCode eLangCode,
                                             out string strCrdClassPrefix, out string strGrpClassPrefix, out string strGrpPropertyPrefix, out string strFldPropertyPrefix, 
                                             out string strNameSpace, out string strRootNameSpace, out string strCardBaseClass, out string strGroupBaseClass, out bool bGenWS)
        {
            // The prefix outputs are not given defaults here because the else branch throws; the
            // compiler accepts this because every completed path assigns them.
            strSysName      = "";
            strAppName      = "";
            strConName      = "";
            strUsrName      = "";
            eLangCode       = LanguageCode.Neutral;
            strRootNameSpace= "";
            strNameSpace    = "";
            strCardBaseClass= "";
            strGroupBaseClass= "";
            bGenWS          = false;
            if (projFolder.IsFileExistInFolder(m_strConfigFileName))
            {
                using (StreamReader reader = projFolder.OpenForReading(m_strConfigFileName))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With a null resolver, external DTDs and entities are not fetched while
                    // loading.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(reader);

                    XmlNode    root = xmlDoc.DocumentElement;
                    strSysName          = GetInfo(root, "SystemName");
                    strAppName          = GetInfo(root, "ApplicationName");
                    strConName          = GetInfo(root, "ConnectionName");
                    strUsrName          = GetInfo(root, "UserName");
                    // A missing LanguageCode attribute gives "", which makes Int32.Parse throw
                    // FormatException.
                    eLangCode           = (LanguageCode)Int32.Parse(GetInfo(root, "LanguageCode"));

                    // Missing prefix attributes fall back to the same defaults as the public
                    // overloads: CC, GC, gi, fld.
                    strCrdClassPrefix   = GetInfo(root, "CardClassPrefix",  "CC");
                    strGrpClassPrefix   = GetInfo(root, "GroupClassPrefix", "GC");
                    strGrpPropertyPrefix= GetInfo(root, "GroupPropPrefix",  "gi");
                    strFldPropertyPrefix= GetInfo(root, "FieldPropPrefix",  "fld");
                    strNameSpace        = GetInfo(root, "NameSpace");
                    strRootNameSpace    = GetInfo(root, "RootNameSpace");
                    strCardBaseClass    = GetInfo(root, "CardBaseClass");
                    strGroupBaseClass   = GetInfo(root, "GroupBaseClass");
                    // Only the value "false", in any case, gives false; a missing attribute gives
                    // "" and so gives true.
                    bGenWS              = (string.Compare(GetInfo(root, "GenerateWSStruct"), "false", true) != 0);
                }
            }
            else
            {
                throw new ApplicationException("Unable to find the configuration file - " + m_strConfigFileName);
            }
        }

        /// <summary>
        /// Deletes files whose names match the generated card or group pattern and the extension,
        /// that contain the signature, and that match no current card or group. All comparisons are
        /// done in upper case, so they ignore case.
        /// </summary>
        void CleanObsoleteTypeFiles(Application app, IProjectFolder projFolder, string strFileExt, string strCrdClassPrefix, string strGrpClassPrefix)
        {
            // Generated files are named I_<prefix><name><ext>.
            string    strCardPrefix  = this.BuildCardFileName(TYPED_CARD_INST_PREFIX + strCrdClassPrefix, null, "").ToUpper();
            // With a null group the name part is empty, so this is just the prefix, for example
            // "I_GC".
            string    strGroupPrefix = this.BuildGroupFileName(TYPED_GROUP_INST_PREFIX + strGrpClassPrefix, null, "").ToUpper();
            string    strExt      = strFileExt.ToUpper();
            // Each entry is used both as a name to match and as the argument for reading and
            // deleting.
            string[]  arrFiles    = projFolder.GetFileList();
            // The names the generator gives the files of the cards and groups there are.
            ArrayList arrNames    = new ArrayList();
            // One list holds the expected names of both cards and groups, upper-cased the same way
            // as the folder entries.
            foreach (Card crd in app.Cards)
                arrNames.Add(this.BuildCardFileName(TYPED_CARD_INST_PREFIX + strCrdClassPrefix, crd, strFileExt).ToUpper());
            foreach (Group grp in app.Groups)
                arrNames.Add(this.BuildGroupFileName(TYPED_GROUP_INST_PREFIX + strGrpClassPrefix, grp, strFileExt).ToUpper());

            string strFileNameUpper;
            foreach (string strPath in arrFiles)
            {
                // Upper-casing here matches the upper-cased prefixes, extension and expected names
                // built above.
                strFileNameUpper = strPath.ToUpper();

                // The card test runs first, so a file that matches both prefixes is handled only
                // as a card file.
                if (strFileNameUpper.StartsWith(strCardPrefix) && strFileNameUpper.EndsWith(strExt))
                {
                    if (IsSignaturePresent(projFolder, strPath))
                    {
                        // If it's an authoritative card file remaining and does not have a matching 
                        // document/card in Rep++, delete it.
                        if (!arrNames.Contains(strFileNameUpper))
                        {
                            projFolder.DeleteFile(strPath);
                        }
                    }
                }
                else if (strFileNameUpper.StartsWith(strGroupPrefix) && strFileNameUpper.EndsWith(strExt))
                {
                    // The signature check keeps hand-written files that happen to match the prefix
                    // and extension.
                    if (IsSignaturePresent(projFolder, strPath))
                    {
                        // If it's an authoritative group file remaining and does not have a matching 
                        // group/group in Rep++, delete it.
                        if (!arrNames.Contains(strFileNameUpper))
                        {
                            projFolder.DeleteFile(strPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs a whole regeneration: it reads the config, makes sure a namespace is available,
        /// loads the Application if none was given, checks for clashes if a log is given, then
        /// writes the cards, then the groups, and on full sync removes obsolete files. Returns
        /// false only when the clash check fails.
        /// </summary>
        protected virtual bool RegenerateTypedInstance(Application app, ILog log, IProjectFolder projFolder, string strFileExt, bool bFullSync)
        {
            bool      bNameClashFree = true;
            string    strSysName, strAppName, strConName, strUsrName;
            LanguageCode eLangCode;
            string    strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix;
            string    strNameSpace, strRootNameSpace, strCardBaseClass, strGroupBaseClass;
            bool      bGenWS;

            // Throws if the config file is missing, before any file is touched.
            ExtractConfigInfo(projFolder, out strSysName, out strAppName, out strConName, out strUsrName, out eLangCode,
                              out strCrdClassPrefix, out strGrpClassPrefix, out strGrpPropertyPrefix, out strFldPropertyPrefix,
                              out strNameSpace, out strRootNameSpace, out strCardBaseClass, out strGroupBaseClass, out bGenWS);
            // Both namespaces empty means there is nowhere to place the classes; the user is shown
            // an error and no file is generated or deleted.
            if (strRootNameSpace == string.Empty && strNameSpace == string.Empty)
            {
                MessageBox.Show("The project does not have a root or a default namespace and no namespace is specified for the typed instances. " +
                                "\r\nPlease specify a namespace for the typed instances.",
                                "Rep++ Typed Instances Add-In", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Without an Application, the current one is reset if there is one, and a
                // design-time Application is created instead; if that fails an exception is
                // thrown.
                if (app == null)
                {
                    app = Application.GetApplication();
                    if (app != null)
                    {
                        Application.Reset(null);
                    }
                    app = Application.GetApplicationForDesign(null);
                    if (app == null)
                        throw new ApplicationException("Unable to initialize Rep++");
                }
                // A null log skips the clash check, and generation goes ahead with bNameClashFree
                // still true.
                if (log != null)
                {
                    bNameClashFree = CheckRegenerateForNameClash(app, 
                                                                 log, projFolder, strFileExt,
                                                                 strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix,
                                                                 bFullSync);
                }
                // When any clash is found, no file is written or deleted.
                if (bNameClashFree)
                {
                    RegenerateCards(app, projFolder, strFileExt,
                                    strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix,
                                    strNameSpace, strRootNameSpace, strCardBaseClass, strGroupBaseClass, bGenWS, bFullSync);

                    RegenerateGroups(app, projFolder, strFileExt,
                                     strCrdClassPrefix, strGrpClassPrefix, strGrpPropertyPrefix, strFldPropertyPrefix,
                                     strNameSpace, strRootNameSpace, strGroupBaseClass, bGenWS, bFullSync);
                    // Cleanup runs after regeneration and only on a full sync, when every current
                    // card and group has just been written.
                    if (bFullSync)
                    {
                        CleanObsoleteTypeFiles(app, projFolder, strFileExt, strCrdClassPrefix, strGrpClassPrefix);
                    }
                }
            }
            // Reports only the result of the clash check; a run stopped by the namespace check
            // still returns true.
            return bNameClashFree;
        }
    }
}
