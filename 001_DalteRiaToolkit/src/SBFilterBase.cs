/*
 * Builds a hidden parameter group from a template group, turns the values entered there into a SQL
 * WHERE condition and a readable filter string, and loads a card with that condition. Setting
 * TemplateGroup copies each qualifying database-linked field twice: a visible entry field and a
 * hidden partner that holds the upper bound of a range, kept at the same index in m_arrFld and
 * m_arrBetweenFld. BuildWhereClause walks those arrays with an operator array aligned by the same
 * index, asks BuildValue for each SQL literal and joins the per-field conditions. SetFilter
 * replaces the stored clauses, AddFilter appends to them, and ReadCardUsingFilterV applies the
 * stored WHERE text when reading.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Data.Common;
using System.IO;
using SilverDecisions;

namespace DalteRia.Toolkit
{
    /// <summary>
    /// Abstract class defining base properties and behaviors for generating a filter
    /// that can be used to narrow the scope of a SilverDecisions report.
    /// </summary>
    public abstract class SBFilterBase : ISBFilter, IDisposable
    {

        #region File members

        #region SBFilterBase members

        /// <summary>
        /// Global counter for unique param group names.
        /// </summary>
        private static int m_iGlobCounter = 0;

        /// <summary>
        /// Chooses the joiner placed between per-field conditions inside one call to
        /// BuildWhereClause.
        /// </summary>
        public enum AndOrE
        {
            AND = 1,
            OR = 2
        }

        #endregion

        #region SBFilter members

        /// <summary>
        /// Added as an extra choice to every copied choice list; a field set to it is left out of
        /// the filter, so it means no restriction.
        /// </summary>
        private const string m_strNoSelection = "*";

        protected IApplication m_app;
        /// <summary>
        /// Holds the values the user enters; it is deleted and recreated whenever the template
        /// group changes.
        /// </summary>
        protected GroupInstance m_ginstParam;

        protected Group m_grpTemplate;
        protected Group m_grpParam;
        protected string m_strWhereClause;
        protected string m_strFilterClause;
        protected char m_chrWildCharAny;
        protected char m_chrWildCharOne;
        /// <summary>
        /// Operator token that selects a range; an entry of the operator array equal to it makes
        /// the hidden partner field supply the upper bound.
        /// </summary>
        protected string m_strBetween;

        /// <summary>
        /// Same length as m_arrBetweenFld, and entry i of both arrays comes from the same template
        /// field.
        /// </summary>
        protected Field[] m_arrFld;
        protected Field[] m_arrBetweenFld;

        /// <summary>
        /// When false, template fields with the user flag on are not copied, so they can never be
        /// filtered on.
        /// </summary>
        protected bool m_bShowUserFlagField = true;

        #endregion

        #endregion file members

        #region private methods

        #endregion

        #region protected methods

        /// <summary>
        /// SetFilter and AddFilter go through this overload, so a derived class decides the
        /// operators and must return the WHERE text and set the filter text.
        /// </summary>
        protected abstract string BuildWhereClause(AndOrE eType, out string strFilterClause);

        #endregion

        #region public methods

        /// <summary>
        /// ShowUserFlagField is set before TemplateGroup because building the hidden group reads
        /// it; the wildcard and range defaults are only read later, so setting them afterwards is
        /// enough.
        /// </summary>
        public SBFilterBase(Group grpParam, bool bShowUserFlagField)
        {
            m_arrFld = null;
            m_arrBetweenFld = null;

            m_app = grpParam.Application;
            m_ginstParam = null;
            m_bShowUserFlagField = bShowUserFlagField;
            TemplateGroup = grpParam; // this will initialize m_grpParam as well as m_ginstParam

            // Initialize with default values
            m_strWhereClause = "";
            m_strFilterClause = "";
            m_chrWildCharAny = '%';
            m_chrWildCharOne = '_';
            m_strBetween = "between";
        }

        public SBFilterBase(Group grpParam)
            : this(grpParam, true)
        {
        }

        /// <summary>
        /// Assigning null through the setter deletes the instance and disposes the hidden group;
        /// the static name counter is not reset.
        /// </summary>
        public virtual void Dispose()
        {
            // Release the parameter group and its instance
            TemplateGroup = null;
        }

        /// <summary>
        /// Copies the definition of fldSrc into grp under a new name and logical position; of the
        /// source options only the password flag is carried over.
        /// </summary>
        protected virtual Field AddField(Group grp, Field fldSrc, string strFldName, bool bIsVisible, int iLogPos)
        {
            FieldOptions AFlags = fldSrc.IsPassword ? FieldOptions.FIELD_IS_PASSWORD : FieldOptions.FIELD_NO_FLAG;
            Field fld = grp.Fields.Add(strFldName, iLogPos, fldSrc.TableName, fldSrc.ColName,
                fldSrc.Type, AFlags, fldSrc.MinSize, fldSrc.MaxSize, fldSrc.Precision);
            fld.ControlType = fldSrc.ControlType;
            // In the new Fields, add "*" to the choice list for anything that is a type
            // with a non-null choice list
            if (fldSrc.IsChoiceAvailable && (fldSrc.ChoiceList.List != null))
            {
                fld.ChoiceList.List = fldSrc.ChoiceList.List;
                // The "*" choice has the same text in all three arguments, so comparing Value with
                // "*" detects it.
                fld.ChoiceList.AddChoice(m_strNoSelection, m_strNoSelection, m_strNoSelection, 0);
            }
            fld.InputMask = fldSrc.InputMask;
            fld.Prompt = fldSrc.Prompt;
            fld.OutputMask = fldSrc.OutputMask;
            fld.IsVisible = bIsVisible;
            fld.IsUserFlagOn = fldSrc.IsUserFlagOn;
            return fld;
        }

        /// <summary>
        /// Each qualifying field yields two fields at consecutive positions: template fields A and
        /// B give A at 1, "_0" at 2, B at 3 and "_1" at 4. As a side effect it replaces m_arrFld
        /// and m_arrBetweenFld with the new copies.
        /// </summary>
        protected virtual Group BuildNewGroup(string strNewGrpName, Group grpSrc)
        {
            Group grpNew;

            int iLogPosStart = 1;
            int numNonVisFlds = 0;
            ArrayList entriesFld = new ArrayList(grpSrc.Fields.Count);
            ArrayList entriesBetweenFld = new ArrayList(grpSrc.Fields.Count);
            grpNew = m_app.Groups.Add(strNewGrpName, "", true);
            foreach (Field nextFld in grpSrc.Fields)
            {
                // Fields without a database column, of type badmm, or carrying the user flag while
                // ShowUserFlagField is false are skipped, and skipped fields consume no position
                // or hidden name.
                if (nextFld.IsDatabaseLinked // do not include non-darabase linked fields
                    && nextFld.Type != FieldType.badmm // there is no need for a "badmm" field
                    && (!nextFld.IsUserFlagOn || ShowUserFlagField))
                {
                    entriesFld.Add(AddField(grpNew, nextFld, nextFld.Name, true, iLogPosStart++));
                    // Hidden partners are named "_0", "_1" and so on, counting only copied fields.
                    entriesBetweenFld.Add(AddField(grpNew, nextFld, "_" + numNonVisFlds++, false, iLogPosStart++));
                }
            }
            m_arrFld = new Field[entriesFld.Count];
            m_arrBetweenFld = new Field[entriesBetweenFld.Count];
            entriesFld.CopyTo(m_arrFld);
            entriesBetweenFld.CopyTo(m_arrBetweenFld);
            return grpNew;
        }

        public Group TemplateGroup
        {
            get
            {
                return m_grpTemplate;
            }
            set
            {
                // Assigning the current group again does nothing, so entered values survive.
                if (m_grpTemplate != value)
                {
                    // The instance is deleted before its group is disposed.
                    if (m_ginstParam != null)
                    {
                        m_ginstParam.Delete();
                        m_ginstParam = null;
                    }
                    if (m_grpParam != null)
                    {
                        m_grpParam.Dispose();
                        m_grpParam = null;
                    }
                    if (value != null)
                    {
                        // The counter is static, so every filter in the process gets a distinct
                        // group name: the first built is "$HIDE_FILT0", the next "$HIDE_FILT1".
                        m_grpParam = BuildNewGroup("$HIDE_FILT" + m_iGlobCounter++, value);
                        m_ginstParam = m_grpParam.GroupInstances.Create(GroupType.NORMAL_GROUP_TYPE);
                    }
                    else
                    {
                        m_grpParam = null;
                        m_ginstParam = null;
                    }
                    m_grpTemplate = value;
                }
            }
        }

        public string Between
        {
            get
            {
                return m_strBetween;
            }
            set
            {
                m_strBetween = value;
            }
        }

        public char WildCharAny
        {
            get
            {
                return m_chrWildCharAny;
            }
            set
            {
                m_chrWildCharAny = value;
            }
        }

        public char WildCharOne
        {
            get
            {
                return m_chrWildCharOne;
            }
            set
            {
                m_chrWildCharOne = value;
            }
        }

        /// <summary>
        /// The instance a form binds to so the user can enter values and operators' operands.
        /// </summary>
        public GroupInstance ParamGroupInstance
        {
            get
            {
                return m_ginstParam;
            }
        }

        /// <summary>
        /// A change only takes effect the next time a different template group is assigned, because
        /// only BuildNewGroup reads it.
        /// </summary>
        public bool ShowUserFlagField
        {
            get
            {
                return m_bShowUserFlagField;
            }
            set
            {
                m_bShowUserFlagField = value;
            }
        }

        /// <summary>
        /// Returns the value as a SQL literal, or null for types it does not handle, which makes
        /// BuildWhereClause leave the field out.
        /// </summary>
        protected virtual string BuildValue(Field fld)
        {
            string strValue;

            switch (fld.Type)
            {
                case FieldType.date:
                    // Quotes are doubled before wrapping, so O'Neil becomes 'O''Neil' inside the
                    // conversion call; a null value becomes an empty quoted string.
                    strValue = "SD_CHAR_TO_DATE('" + (fld.Value ?? string.Empty).Replace("'", "''") + "')";
                    break;
                case FieldType.timestamp:
                    strValue = "SD_CHAR_TO_TIMESTAMP('" + (fld.Value ?? string.Empty).Replace("'", "''") + "')";
                    break;
                case FieldType.time:
                    strValue = "SD_CHAR_TO_TIME('" + (fld.Value ?? string.Empty).Replace("'", "''") + "')";
                    break;

                case FieldType.decimal_type:
                case FieldType.int_type:
                case FieldType.real_type:
                case FieldType.smallint_type:
                case FieldType.tinyint_type:
                case FieldType.bit_type:
                case FieldType.money:
                    {
                        strValue = fld.Value;
                        // Plain numbers such as "12.5", "-3e2" or ".5" pass unquoted; "12abc"
                        // becomes '12abc'. A null value stays null, so the field is skipped.
                        if (strValue != null
                            && !Regex.IsMatch(strValue, @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$"))
                        {
                            // not a plain numeric literal: pass it as a quoted string
                            strValue = "'" + strValue.Replace("'", "''") + "'";
                        }
                        break;
                    }

                case FieldType.bigint_type:
                case FieldType.char_type:
                case FieldType.varchar:
                case FieldType.nchar_type:
                case FieldType.nvarchar:
                case FieldType.file_contents:
                case FieldType.badmm:
                    {
                        // replace the ' with '' (SQL Server specific)
                        strValue = "'" + fld.Value.Replace("'", "''") + "'";
                        break;
                    }

                default:
                    {
                        strValue = null;
                        break;
                    }
            }

            return strValue;
        }

        /// <summary>
        /// Plain concatenation with no spacing added, so the operator carries its own: "=" gives
        /// price=10, " BETWEEN " gives price BETWEEN 1 AND 5.
        /// </summary>
        protected virtual string BuildFieldWhereClause(Field fld, string strValue, string strOperator)
        {
            return fld.ColName + strOperator + strValue;
        }

        /// <summary>
        /// Uses the field name and quotes the display text; for ranges the caller passes a value
        /// containing "' AND '", so the result reads Name BETWEEN 'a' AND 'b'.
        /// </summary>
        protected virtual string BuildFieldFilterClause(Field fld, string strValue, string strOperator)
        {
            return fld.Name + strOperator + "'" + strValue + "'";
        }

        /// <summary>
        /// arrOp must have an entry for every element of m_arrFld; i advances for skipped fields
        /// too, so operator i always belongs to field i.
        /// </summary>
        protected virtual string BuildWhereClause(AndOrE eType, string[] arrOp, out string strFilterClause)
        {
            String strWhere;
            int i;
            string strV, strW, strOp;

            i = 0;
            strWhere = string.Empty;
            strFilterClause = string.Empty;
            foreach (Field fld in m_arrFld)
            {
                // Empty fields and fields set to the "*" choice add nothing.
                if (!fld.IsNull && !(fld.IsChoiceAvailable && (fld.Value == m_strNoSelection)))
                {
                    strV = BuildValue(fld);
                    if (strV != null)
                    {
                        if (strWhere != string.Empty)
                        {
                            // The joiner goes only before the second and later conditions, so a
                            // single condition has none.
                            strWhere += (eType == AndOrE.AND) ? " AND " : " OR ";
                            strFilterClause += (eType == AndOrE.AND) ? " AND " : " OR ";
                        }

                        strOp = arrOp[i];
                        // Exact, case-sensitive string comparison with Between; the hidden partner
                        // at the same index gives the upper bound.
                        if (strOp == m_strBetween && m_arrBetweenFld[i].IsNull)
                        {
                            // No upper bound entered: only the lower bound applies.
                            strWhere += BuildFieldWhereClause(fld, strV, " >= ");
                            strFilterClause += BuildFieldFilterClause(fld, fld.ExtValue, " >= ");
                        }
                        else if (strOp == m_strBetween)
                        {
                            strW = BuildValue(m_arrBetweenFld[i]);
                            strWhere += BuildFieldWhereClause(fld, strV + " AND " + strW, " BETWEEN ");
                            strFilterClause += BuildFieldFilterClause(fld, fld.ExtValue + "' AND '" +
                                m_arrBetweenFld[i].ExtValue, " BETWEEN ");
                        }
                        else
                        {
                            // Only = and <> on char and varchar fields become pattern matches. The
                            // check runs on the already quoted literal: with WildCharAny set to
                            // '*', 'Sm*' becomes LIKE 'Sm%'.
                            if ((strOp == "=") || (strOp == "<>"))
                            {
                                switch (fld.Type)
                                {
                                    case FieldType.char_type:
                                    case FieldType.varchar:
                                        {
                                            if ((strV.IndexOf(m_chrWildCharAny) != -1)
                                                || (strV.IndexOf(m_chrWildCharOne) != -1))
                                            {
                                                // The spaces are needed because
                                                // BuildFieldWhereClause adds none around the
                                                // operator.
                                                strOp = (strOp == "=") ? " LIKE " : " NOT LIKE ";
                                                if (m_chrWildCharAny != '%')
                                                {
                                                    strV = strV.Replace(m_chrWildCharAny.ToString(), "%");
                                                }
                                                if (m_chrWildCharOne != '_')
                                                {
                                                    strV = strV.Replace(m_chrWildCharOne.ToString(), "_");
                                                }
                                            }
                                            break;
                                        }
                                }
                            }
                            strWhere += BuildFieldWhereClause(fld, strV, strOp);
                            // The filter text shows the display value ExtValue but the same
                            // operator as the SQL text, including a LIKE substitution.
                            strFilterClause += BuildFieldFilterClause(fld, fld.ExtValue, strOp);
                        }
                    }
                }
                i++;
            }

            if (strWhere != string.Empty)
            {
                // Parentheses let callers join the result with AND without changing its OR
                // grouping; an empty result stays empty.
                strWhere = "(" + strWhere + ")";
            }

            return strWhere;
        }

        public virtual string WhereClause
        {
            get
            {
                return m_strWhereClause;
            }
            set
            {
                m_strWhereClause = value;
            }
        }

        public virtual string FilterClause
        {
            get
            {
                return m_strFilterClause;
            }
            set
            {
                m_strFilterClause = value;
            }
        }

        /// <summary>
        /// Both stored clauses are replaced by the new ones.
        /// </summary>
        public virtual void SetFilter(AndOrE eType)
        {
            m_strWhereClause = BuildWhereClause(eType, out m_strFilterClause);
        }

        /// <summary>
        /// The filter text is replaced, not appended; the WHERE text is appended with AND whatever
        /// eType is, eType only joins fields inside the new part. Existing (a=1) plus new (b=2 OR
        /// c=3) gives (a=1) AND (b=2 OR c=3).
        /// </summary>
        public virtual void AddFilter(AndOrE eType)
        {
            string str2 = BuildWhereClause(eType, out m_strFilterClause);

            if ((m_strWhereClause == null) || (m_strWhereClause == String.Empty)) // nothing to AND or OR with
            {
                m_strWhereClause = str2;
            }
            else if (str2 != string.Empty)
            {
                m_strWhereClause += " AND " + str2;
            }
        }

        /// <summary>
        /// With no data access object the card reads from the database directly.
        /// </summary>
        public virtual void ReadCardUsingFilterV(CardInstance cinst, string strAddWhere)
        {
            ReadCardUsingFilterV(cinst, strAddWhere, null);
        }

        /// <summary>
        /// A non-empty strAddWhere must already start with WHERE, because the keyword is only added
        /// when it is empty: "WHERE user_id = 20" plus (a=1) gives WHERE user_id = 20 AND ((a=1)).
        /// </summary>
        public virtual void ReadCardUsingFilterV(CardInstance cinst, string strAddWhere,
            ISBDataAccess dataAccess)
        {
            string strWhere = string.Empty;

            // Prefix with user defined string, if it is provided (e.g., "WHERE user_id = 20"
            if ((strAddWhere != null) && (strAddWhere != string.Empty))
            {
                strWhere = strAddWhere;
            }

            // Add rest of where clause, if one is provided
            if (WhereClause != string.Empty)
            {
                strWhere += (strWhere == string.Empty) ? "WHERE " + WhereClause : " AND (" + WhereClause + ")";
            }

            // Execute Query
            cinst.Card.ChildCardGroups[0].SetSelectSqlWhere(strWhere);
            // The same WHERE text is set on the first child card group before either loader runs.
            if (dataAccess != null)
            {
                dataAccess.LoadSelectionBufferData(cinst, strWhere);
            }
            else
            {
                cinst.ReadFromDb();
            }
        }

        /// <summary>
        /// Indicates whether the filter state is valid or if there were errors
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // Counts every field of the hidden group, hidden range partners included; any result
            // other than POSSIBLY_OK makes the filter invalid.
            int iErrors = 0;

            // Is the filter value of type supported?
            foreach (Field fld in m_grpParam.Fields)
            {
                if (fld.Validate() != FieldValidationErrorMask.POSSIBLY_OK) iErrors++;
            }

            return (iErrors == 0);
        }

        #endregion
    }
}
