using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using DalteRia;
using System.Runtime.InteropServices;

namespace DalteRia.Toolkit
{
	/// <summary>
   /// Base class for creating history loggers at database operatiopns (AtInsert, AtDelete, AtUpdate)
	/// </summary>
	/// <remarks>It will log all of the fields of a group. 
	/// The <see cref="HistoricBase.HistoricCardInstance">HistoricCardInstance</see> property returns the Historic <see cref="CardInstance">CardInstance</see></remarks>
	public abstract class HistoricBase : IDisposable
	{
      #region LogTypeE enumeration
      /// <summary>
      /// Types of historical loggings available
      /// </summary>
      public enum LogTypeE
      {
         /// <summary>
         /// No logging
         /// </summary>
         None = 0,
         /// <summary>
         /// Log at insert
         /// </summary>
         AtInsert = 0x01,
         /// <summary>
         /// Log at Update
         /// </summary>
         AtUpdate = 0x02,
         /// <summary>
         /// Log at delete
         /// </summary>
         AtDelete = 0x04,
         /// <summary>
         /// Log at all operations
         /// </summary>
         AtAll = 0x07
      }
      #endregion LogTypeE enumeration
      #region Protected variables

      /// <summary>
      /// DalteRia.<see cref="Application">Application</see>
      /// </summary>
      protected Application m_app;
      /// <summary>
      /// DalteRia.<see cref="Connection">Connection</see>
      /// </summary>
      protected Connection m_conn;
      /// <summary>
      /// DalteRia.<see cref="CardGroup">CardGroup</see>
      /// </summary>
      protected CardGroup m_cgrpTable;
      /// <summary>
      /// DalteRia.<see cref="Card">Card</see>
      /// </summary>
      protected Card m_crdHistoric;
      /// <summary>
      /// DalteRia.<see cref="CardInstance">CardInstance</see><P/>
      /// <see cref="Card.CardInstances">Card.CardInstances</see>.Item(0)
      /// </summary>
      protected CardInstance m_cinstHistoric;
      /// <summary>
      /// DalteRia.<see cref="Group">Group</see>
      /// </summary>
      protected Group m_grpHistoric;
      /// <summary>
      /// DalteRia.<see cref="GroupInstance">GroupInstance</see>
      /// </summary>
      protected GroupInstance m_ginstHistoric;
      /// <summary>
      /// DalteRia.<see cref="SqlCommand">SqlCommand</see> to insert into historical table (<see cref="m_strInsSqlCmd"/>).<P/>
      /// This command is automaticaly created at first insert (see InsertLogRecord method)<P/>
      /// It may be usefull to deal rollback
      /// </summary>
      protected SqlCommand m_sqlInsert;
      /// <summary>
      /// SQL command used to build the DalteRia.<see cref="SqlCommand">SqlCommand</see> to insert into historical table
      /// </summary>
      private string m_strInsSqlCmd;
      /// <summary>
      /// Type of loggings enabled
      /// </summary>
      protected LogTypeE m_eLogType;
      #endregion Protected variables
      #region Constructors
      /// <summary>
      /// Constructor of the class
      /// </summary>
      /// <param name="conn"><see cref="Connection">Connection</see> to be used</param>
      /// <param name="strHistTablePrefix">Historical table name prefix</param>
      /// <param name="strHistTableSuffix">Historical table name suffix</param>
      /// <param name="eLogType">Bitwise combination of <see cref="LogTypeE">LogTypeE</see> flags</param>
      /// <param name="cgrpTable">Group for which to create the historical log</param>
      /// <param name="grpInfo">Group to use for the information of the logging</param>
      /// <param name="arrFldName">Name of the fields to log. 
      /// If null, it will log all the linked fields of the group. If empty array, only the information fields will be logged</param>
      /// <param name="bInfoBefore">Just to put the information fields at the start of the temporal group or
      /// until LogPos = 500</param>      
      protected HistoricBase(Connection conn,
         string strHistTablePrefix,
         string strHistTableSuffix,
         LogTypeE eLogType,
         CardGroup cgrpTable,
         Group grpInfo,
         string[] arrFldName,
         bool bInfoBefore
         )
      {
         ArrayList arrPKNames;
         string strHistTableName, strTableName = null,
            strFld = "", strSaux = "";

         m_app = cgrpTable.Application;

         m_conn = conn == null ? m_app.DataConnection : conn;
         arrPKNames = arrFldName == null ? null : new ArrayList(arrFldName);

         foreach (Field fld in cgrpTable.Group.Fields)
         {
            if (fld.IsPrimaryKey)
            {
               strTableName = fld.TableName;
               break;
            }
         }
         if (strTableName == null)
         {
            throw new ApplicationException("The group " + cgrpTable.Group.Name +
               " must have a primary key and an attached table");
         }
         strHistTableName = BuildHistTableName(strTableName, strHistTablePrefix, strHistTableSuffix);

         m_eLogType = eLogType;
         m_cgrpTable = cgrpTable;
         m_grpHistoric = this.BuildNewGroup("$HIST" + (m_iCount++).ToString(),
            strHistTableName,
            cgrpTable,
            grpInfo,
            arrPKNames,
            bInfoBefore);

         m_crdHistoric = m_app.Cards.Add(m_grpHistoric.Name);
         m_crdHistoric.ChildCardGroups.Add(m_grpHistoric, GroupType.MasterChild,
            GroupInstFlag.Save | GroupInstFlag.Fill | GroupInstFlag.Delete | GroupInstFlag.Insert,
            false, 0, 0, m_conn, SqlOptimization.NoAutoKey);
         m_crdHistoric.BuildSqlCommand();
         m_cinstHistoric = m_crdHistoric.CardInstances.Add();
         m_ginstHistoric = m_grpHistoric.GroupInstances.Create(GroupType.Master);
         m_grpHistoric.BuildSqlCommand(strSaux, ref strFld, ref m_strInsSqlCmd, ref strFld, ref strFld);

         if ((eLogType & LogTypeE.AtInsert) != 0)
         {
            m_app.DbAfterInsLine += new DbAfterInsLineEventHandler(m_app_DbAfterInsLine);
         }
         
         if ((eLogType & LogTypeE.AtUpdate) != 0)
         {
            m_app.DbAfterUpdLine += new DbAfterUpdLineEventHandler(m_app_DbAfterUpdLine);
         }
         
         if ((eLogType & LogTypeE.AtDelete) != 0)
         {
            m_app.DbAfterDelLine += new DbAfterDelLineEventHandler(m_app_DbAfterDelLine);
         }
      }
      #endregion Constructors
      #region Destructor
      /// <summary>
      /// IDisposable
      /// </summary>
      public virtual void Dispose()
      {
         m_app.DbAfterInsLine -= new DbAfterInsLineEventHandler(m_app_DbAfterInsLine);
         m_app.DbAfterUpdLine -= new DbAfterUpdLineEventHandler(m_app_DbAfterUpdLine);
         m_app.DbAfterDelLine -= new DbAfterDelLineEventHandler(m_app_DbAfterDelLine);

         if (m_cinstHistoric != null)
         {
            m_cinstHistoric.Delete();
            m_cinstHistoric = null;
         }
         if (m_crdHistoric != null)
         {
            m_crdHistoric.Delete();
            m_crdHistoric = null;
         }
         if (m_sqlInsert != null)
         {
            m_sqlInsert.Dispose();
            m_sqlInsert = null;
         }
         if (m_ginstHistoric != null)
         {
            m_ginstHistoric.Delete();
            m_ginstHistoric = null;
         }
         if (m_grpHistoric != null)
         {
            m_grpHistoric.Delete();
            m_grpHistoric = null;
         }
      }
      #endregion Destructor
      #region Properties
      /// <summary>
      /// Historic <see cref="CardInstance">CardInstance</see> to which to add historical logs
      /// </summary>
      public CardInstance HistoricCardInstance
      {
         get
         {
            return m_cinstHistoric;
         }
      }
      /// <summary>
      /// Gets and sets the sql insert command to insert into the historical group/table . This command is automatically built using 
      /// DalteRia.<see cref="Group.BuildSqlCommand(string,ref string,ref string, ref string , ref string)">BuildSqlCommand</see> and de 
      /// DalteRia.<see cref="Group.GroupInstances">Group.GroupInstances</see>.<see cref="GroupInstances.Create">Create</see> 
      /// functions, but may need to be overrided for custom behaviours
      /// </summary>
      /// <remarks>Setting this property will force the creation of the DalteRia.<see cref="SqlCommand">m_sqlInsert</see> at the 
      /// first logging</remarks>
      public string InsertSqlCmd
      {
         get
         {
            return m_strInsSqlCmd;
         }
         set
         {
            m_strInsSqlCmd = value;
            if (m_sqlInsert != null)
            {
               m_sqlInsert.Dispose();
               m_sqlInsert = null;
            }
         }
      }
      #endregion Properties
      #region Protected functions
      /// <summary>
      /// Function for filling the fields of the historic Group for each log operation. 
      /// </summary>
      /// <param name="eType">Type of database operation performed</param>
      /// <param name="ginstSrc">Source <see cref="GroupInstance">GroupIntsance</see> for the
      /// logging (i.e. inserted, updated, or deleted record).</param>
      /// <param name="ginstLogRecord">The historic <see cref="GroupInstance">GroupInstance</see> to which 
      /// the logging will be to (it should be ginstHistoric)</param>
      /// <returns>True to continue, false to abort database operation</returns>
      protected abstract bool FillLogRecord(LogTypeE eType, GroupInstance ginstSrc, GroupInstance ginstLogRecord);

      /// <summary>
      /// Builds the new historical table name
      /// </summary>
      /// <param name="strTableName">Table name of the group to log</param>
      /// <param name="strHistTablePrefix">Prefix on the Historic table</param>
      /// <param name="strHistTableSuffix">Suffix on the Historic table</param>
      /// <returns>The name of the new historical table name</returns>
      protected virtual string BuildHistTableName(string strTableName, string strHistTablePrefix, string strHistTableSuffix)
      {
         string strRet = "";

         if (strHistTablePrefix != null)
         {
            strRet += strHistTablePrefix;
         }
         strRet += strTableName;

         if (strHistTableSuffix != null)
         {
            strRet += strHistTableSuffix;
         }
         return strRet;
      }

      private void AddField(Group grp, Field fldSrc, string strTableName, int iLogPos)
      {
         FieldOptions opt = (fldSrc.IsPrimaryKey ? FieldOptions.NotNull : FieldOptions.None);
         if (fldSrc.IsPassword)
         {
            opt |= FieldOptions.IsPassword;
         }

         Field fkeyPar = grp.Fields.Add(fldSrc.Name, iLogPos,
            strTableName, fldSrc.ColName, fldSrc.Type,
            opt, fldSrc.MinSize, fldSrc.MaxSize, fldSrc.Precision);
         if (fldSrc.IsChoiceAvailable && fldSrc.ChoiceList.List != null)
         {
            fkeyPar.ChoiceList.List = fldSrc.ChoiceList.List;
         }
         fkeyPar.InputMask = fldSrc.InputMask;
         fkeyPar.Prompt = fldSrc.Prompt;
         fkeyPar.OutputMask = fldSrc.OutputMask;
         fkeyPar.IsVisible = fldSrc.IsVisible;
      }

      /// <summary>
      /// Adds the primary key fields of each father to the historic grp
      /// </summary>
      /// <param name="grp">Group to use</param>
      /// <param name="cgrpFather">Father group</param>
      private void AddFatherPKField(Group grp, string strNewTableName, CardGroup cgrpFather, ref int iLogPos)
      {
         if (cgrpFather != null)
         {
            AddFatherPKField(grp, strNewTableName, cgrpFather.Parent as CardGroup, ref iLogPos);
            foreach (Field fldSrc in cgrpFather.Group.Fields)
            {
               if (fldSrc.IsPrimaryKey)
               {
                  this.AddField(grp, fldSrc, strNewTableName, iLogPos++);
               }
            }
         }
      }

      private Group BuildNewGroup(string strNewGrpName,
         string strNewTableName,
         CardGroup cgrpTable,
         Group grpInfo,
         ArrayList arrFldName,
         bool bInfoBefore)
      {
         Group grpNew;
         int iLogPos = 1;

         grpNew = m_app.Groups.Add(strNewGrpName, "", true);
         if (bInfoBefore == true)
         {
            iLogPos = 500;
         }
         this.AddFatherPKField(grpNew, strNewTableName, cgrpTable.Parent as CardGroup, ref iLogPos);
         foreach (Field fldSrc in cgrpTable.Group.Fields)
         {
            if (fldSrc.IsDatabaseLinked)
            {
               if (arrFldName == null || arrFldName.IndexOf(fldSrc.Name) != -1)
               {
                  this.AddField(grpNew, fldSrc, strNewTableName, iLogPos++);
               }
            }
         }
         if (bInfoBefore == true)
         {
            iLogPos = 1;
         }
         foreach (Field fldSrc in grpInfo.Fields)
         {
            this.AddField(grpNew, fldSrc, strNewTableName, iLogPos++);
         }
         return grpNew;
      }

      /// <summary>
      /// If <see cref="FillLogRecord">FillLogRecord</see> returns true, this function 
      /// first compiles and executes the <see cref="SqlCommand">SqlCommand</see> m_sqlInsert on the database to do the 
      /// database loggin
      /// </summary>
      /// <remarks>In case of error a call to DalteRia.<see cref="Connection.Rollback">Connection.Rollback</see> 
      /// will be performed, in this case the changes made to <see cref="GroupInstance">GroupInstances</see> will be 
      /// preserved. This could cause problems with references in reinserting rows.</remarks>
      /// <param name="eType">Type of database operation performed</param>
      /// <param name="ginstSrc">Source <see cref="GroupInstance">GroupInstance</see> for the
      /// logging (i.e. inserted, updated, or deleted record).</param>
      /// <param name="ginstLogRecord">The historic <see cref="GroupInstance">GroupInstance</see> to which 
      /// the logging will be to (it should be ginstHistoric)</param>
      /// <returns>True if logging was done, False if an error ocurred while logging</returns>
      protected virtual bool InsertLogRecord(LogTypeE eType,
         GroupInstance ginstSrc,
         GroupInstance ginstLogRecord
         )
      {
         bool bRet;
         m_ginstHistoric.Group.SaveActiveGroupInstance();
         try
         {
            GroupInstance ginst;
         	
            m_ginstHistoric.Select(false, false);
            m_ginstHistoric.Empty();
            ginst = ginstSrc.FatherGroupInstance;
            while (ginst != null)
            {
               m_grpHistoric.CopyFieldsFrom(ginst.Group, CopyFieldOpt.Data);
               ginst = ginst.FatherGroupInstance;
            }
            m_grpHistoric.CopyFieldsFrom(ginstSrc.Group, CopyFieldOpt.Data);
            bRet = this.FillLogRecord(eType, ginstSrc, ginstLogRecord);
            if (bRet == true)
            {
               if (m_sqlInsert == null)
               {
                  m_sqlInsert = m_conn.SqlCommands.Open(m_strInsSqlCmd, SqlOptimization.NoResultSet);
               }
               if (m_sqlInsert.Execute() != 0)
               {
                  m_app.Errors.Add(0, ErrorLevel.Error, m_conn.ErrorMessage, m_conn.Name,
                     ObjType.Application, ginstLogRecord);
                  bRet = false;
                  m_conn.Rollback();
               }
            }
         }
         finally
         {
            m_ginstHistoric.Group.RestoreActiveGroupInstance(false);
         }
         return bRet;
      }
      #endregion Protected functions
      #region DalteRia events
      void m_app_DbAfterInsLine(object sender, GroupInstanceEventArgs e)
      {
         if (e.GroupInstance.Group == m_cgrpTable.Group)
         {
            if (this.InsertLogRecord(LogTypeE.AtInsert, e.GroupInstance, m_ginstHistoric) == false)
            {
               e.EventState = EventState.Abort;
            }
         }
      }

      void m_app_DbAfterUpdLine(object sender, GroupInstanceEventArgs e)
      {
         if (e.GroupInstance.Group == m_cgrpTable.Group)
         {
            if (this.InsertLogRecord(LogTypeE.AtUpdate, e.GroupInstance, m_ginstHistoric) == false)
            {
               e.EventState = EventState.Abort;
            }
         }
      }

      void m_app_DbAfterDelLine(object sender, GroupInstanceEventArgs e)
      {
         if (e.GroupInstance.Group == m_cgrpTable.Group)
         {
            if (this.InsertLogRecord(LogTypeE.AtDelete, e.GroupInstance, m_ginstHistoric) == false)
            {
               e.EventState = EventState.Abort;
            }
         }
      }
      #endregion DalteRia events
      #region Private statics
      static private int m_iCount = 0;
      #endregion Private statics
   }
}
