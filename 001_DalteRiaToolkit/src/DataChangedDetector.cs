/*
 * Cancels a card save when a watched card group's stamp field in the database no longer matches
 * the value held in memory. The constructor subscribes to the application's DbBeforeUpdCard event.
 * When the watched CardInstance is saved, the handler walks its group-instance tree down to the
 * watched card group. For each updated line there, it reads the stamp with the stored SELECT … FOR
 * UPDATE query and compares it with the in-memory value. On a mismatch it cancels the save, rolls
 * back the connection and raises DataChanged. Dispose must be called to unsubscribe.
 */
using System;
using DalteRia;

namespace DalteRia.Toolkit
{
	public class DataChangedDetector : IDisposable
	{
		
		/// <summary>
		/// Raised after a cancelled save, with the same CardEventArgs the save passed in.
		/// </summary>
		public event DbBeforeUpdCardEventHandler DataChanged;

		#region constructor and destructor

		/// <summary>
		/// A null conn falls back to the application's DataConnection. A null cinst is allowed and
		/// can be set later through CardInstance.
		/// </summary>
		public DataChangedDetector(CardInstance cinst, CardGroup cgrp, Connection conn)	
		{
			// by default set the variables keep the references
			m_conn = conn == null ? cgrp.Application.DataConnection : conn;
			m_cgrp = cgrp;
			if (m_cgrp == null) 
				throw new ApplicationException ("The card " + cinst.Card.Name + " must have a root card group");
			this.CardInstance = cinst;

			m_fldLastUpdate = null;
			// The first field of the group whose Options has bit 2048 set becomes the stamp field.
			// With none, construction fails.
			foreach (Field pFld in m_cgrp.Group.Fields)
				if (((int)pFld.Options & 2048) != 0) {
					m_fldLastUpdate = pFld;
					break;
				}

			if (m_fldLastUpdate == null) 
				throw new ApplicationException ("The group " + m_cgrp.Group.Name + " must contains a field with automatic date stamping at update");


			// Built once here from the stamp column, the group's table and the where clause from
			// Util.BuildPKWhereClause. ReadForUpdateSqlCmd can replace it.
			m_strReadForUpdate = "SELECT " + m_fldLastUpdate.ColPhysName + " FROM "
				+ m_cgrp.Group.TableName + " " + Util.BuildPKWhereClause (m_cgrp, true) + " FOR UPDATE";

			// The application holds this subscription until Dispose. Until then, every card save
			// is inspected.
			m_cgrp.Application.DbBeforeUpdCard += new DbBeforeUpdCardEventHandler (Application_DbBeforeUpdCard);
		}

		public DataChangedDetector(CardGroup cgrp, Connection conn) : this ((CardInstance) null, cgrp, conn)
		{}

		public void Dispose()
		{
			if (m_cgrp != null) {
				// A fresh delegate still unsubscribes, because delegates compare equal by target
				// and method.
				m_cgrp.Application.DbBeforeUpdCard -= new DbBeforeUpdCardEventHandler (Application_DbBeforeUpdCard);
				m_cgrp = null;
			}
			m_cinst = null;
		}
		#endregion

		#region properties 
		public CardInstance CardInstance
		{
			get 
			{
				return m_cinst;
			}
			set 
			{
				// Rejects an instance of a different card than the one owning the watched group.
				if (value != null && value.Card != m_cgrp.Card)
					throw new ApplicationException ("The card group " + m_cgrp.Group.Name + " is not attached to the card " + value.Card.Name );
				m_cinst = value;
			}
		}

		public CardGroup CardGroup 
		{
			get 
			{
				return m_cgrp;
			}
		}

		public string ReadForUpdateSqlCmd
		{
			get
			{
				return m_strReadForUpdate;
			}
			set 
			{
				m_strReadForUpdate = value;
			}
		}
		#endregion 

		#region protected and private implemenation

		protected virtual void OnDataChanged (CardEventArgs e)
		{
			if (DataChanged != null)
				DataChanged (this, e);
		}

		/// <summary>
		/// Returns false when the database stamp differs from the in-memory stamp of the current
		/// line. Throws if either stamp is null or empty, the command cannot be opened or executed,
		/// or no row comes back.
		/// </summary>
		private bool CheckActiveLine (GroupInstance ginst)
		{
			bool Ok = true;

			// check the last update stamping field

			FieldInstance finst = ginst.FieldInstances[m_fldLastUpdate.Name];

			if (finst.IsNull()) 
				throw new ApplicationException ("The automatic date stamping field is null");

			DateTime previousDate = finst.GetValueAsDateTime (ginst.CurrentLine);

			SqlCommand pSqlCommand = m_conn.SqlCommands.Open (m_strReadForUpdate, SqlOptimization.FOR_UPDATE);

			if (pSqlCommand == null)
				throw new ApplicationException (m_conn.ErrorMessage);

			SqlCursor pCursor = null;
			// The using blocks dispose the cursor and the command even when a check throws.
			using (pSqlCommand) {
				if (pSqlCommand.Execute (out pCursor) != 0)
					throw new ApplicationException (m_conn.ErrorMessage);

				using (pCursor) {
					// A non-zero result from Next means no row was found.
					if (pCursor.Next() != 0)
						throw new ApplicationException ("The record doesn't exist anymore");

					string value = pCursor.GetColumnValue (0);
					if (value == string.Empty) 
						throw new ApplicationException ("The automatic date stamping field is null");

					// Converted with the field's type and size, so both sides are DateTime values.
					DateTime dbDate = Field.ConvertValueToDateTime (value, m_fldLastUpdate.Type, m_fldLastUpdate.MaxSize);
					if (previousDate != dbDate) 
						Ok = false;
				}
			}
			return Ok;
		}

		/// <summary>
		/// At the watched group, only UPDATED lines are checked. Above it, only CREATED or UPDATED
		/// lines are descended into, through each child instance. The Ok flag in the loop
		/// conditions stops at the first mismatch. Example: the root has one UPDATED line, and its
		/// child is the watched group with two lines, the second UPDATED, so one database read is
		/// made.
		/// </summary>
		private bool RecursiveCheck (GroupInstance ginst)
		{
			bool Ok = true;
			
			int childCount = ginst.LineCount;

			if (ginst.CardGroup == m_cgrp) {
				for (int i = 0; Ok && i < childCount; i++) 
				{
					if (ginst.ThisLineState (i) == LineState.UPDATED) 
					{
						// select the line to force read the application file
						ginst.SelectLine (i, false, false);
						Ok = CheckActiveLine (ginst);
					}
				}
			}
			else {
				for (int i = 0; Ok && i < childCount; i++) 
				{
					if (ginst.ThisLineState (i) == LineState.CREATED || ginst.ThisLineState (i) == LineState.UPDATED) 
					{
						// select the line to force read the application file
						ginst.SelectLine (i, false, false);
						int sons = ginst.ChildGroupInstances.Count;
						for (int j = 0; Ok && j < sons; j++) 
						{
							
							GroupInstance pSon = ginst.GetChild (j, false, false);
							// Missing child instances are skipped.
							if (pSon != null) {
								pSon.Select(false, false);
								Ok = RecursiveCheck (pSon);
							}
						}
					}
				}
			}
			return Ok;
		}

		private void Application_DbBeforeUpdCard(object sender, CardEventArgs e)
		{
			if (e.CardInstance == m_cinst) {
				GroupInstance pGinst = m_cinst.RootGroupInstance;
				// Checking moves the current line with SelectLine. The finally block restores the
				// saved positions even when a check throws.
				pGinst.SaveLinePos ();
				try {
					if (!RecursiveCheck (m_cinst.RootGroupInstance)) {
						// Cancel stops the save. The rollback is issued before listeners are told.
						e.EventState = EventState.Cancel;
						m_conn.Rollback ();
						OnDataChanged (e);
					}
				} finally {
					pGinst.RestoreLinePos (true);
				}				
			}
		}

		#endregion protected and private implemenation

		Connection m_conn;
		CardInstance m_cinst;
		CardGroup m_cgrp;
		string m_strReadForUpdate;
		/// <summary>
		/// Set in the constructor and fixed for this detector's life.
		/// </summary>
		Field m_fldLastUpdate;
	}

}
