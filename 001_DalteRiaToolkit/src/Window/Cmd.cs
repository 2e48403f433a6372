using System;
using System.Collections;
using System.Reflection;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Summary description for Cmd.
	/// </summary>
	public class Cmd: IDisposable
	{
		// Public
		public	string						m_strCmdName;
		public	CmdHolder.OnCommand			m_del;
		public	CmdHolder.CmdStateE			m_eState;
		public	ArrayList					m_arrTrigger;
		public  EventHandler				m_delOnSelect;
		public Cmd( string strCmdName, CmdHolder.OnCommand del, CmdHolder.CmdStateE eState )
		{
			m_strCmdName	= strCmdName;
			m_del			= del;
			m_eState		= eState;
			m_arrTrigger	= new ArrayList();
			m_delOnSelect	= new System.EventHandler( OnSelect );
		}

		#region IDisposable Member

		virtual public void Dispose()
		{
			// Remove all triggers
			while( m_arrTrigger.Count != 0 )									
				RemoveTrigger( m_arrTrigger[0] );
			
			// Remove OnSelectEvent
			m_delOnSelect	= null;

			// Remove command delegate
			m_del			= null;
		}

		#endregion IDisposable Member
		
		// Properties

		/// <summary>
		/// Get the name of the command
		/// </summary>
		public string Name
		{
			get{ return m_strCmdName;	}
		}

		public CmdHolder.CmdStateE State
		{
			get{ return m_eState; }
		}


		public void AddTrigger( object[] arrTrigger )
		{
			foreach( object tempTrigger in arrTrigger )
			{
				if( m_arrTrigger.IndexOf(tempTrigger) == -1 )
				{
					m_arrTrigger.Add(tempTrigger);

					// Set initial state
					SetState( tempTrigger, m_eState );
					AddHandler( tempTrigger );
				}
				else
				{
					SetState( tempTrigger, m_eState );
				}
			}
		}
		
		/// <summary>
		/// Remove the specified trigger
		/// </summary>
		virtual public void RemoveTrigger( object obj )
		{
			// Set handler
			if( obj is System.Windows.Forms.MenuItem )
			{
				((System.Windows.Forms.MenuItem)obj).Click -= m_delOnSelect;
			}			
			else if( obj is System.Windows.Forms.Button )
			{
				((System.Windows.Forms.Button)obj).Click -= m_delOnSelect;
			}
			else if( obj is System.Windows.Forms.ToolStripMenuItem )
			{
				((System.Windows.Forms.ToolStripMenuItem)obj).Click -= m_delOnSelect;
			}

			m_arrTrigger.Remove( obj );
		}

		virtual protected void AddHandler(object obj)
		{
			if( obj is System.Windows.Forms.MenuItem )
			{
				((System.Windows.Forms.MenuItem)obj).Click += m_delOnSelect;
			}			
			else if( obj is System.Windows.Forms.Button )
			{
				((System.Windows.Forms.Button)obj).Click += m_delOnSelect;
			}
			else if( obj is System.Windows.Forms.ToolStripMenuItem )
			{
				((System.Windows.Forms.ToolStripMenuItem)obj).Click += m_delOnSelect;
			}
		}

		/// <summary>
		/// Execute the command when one of its triggers is selected
		/// </summary>
		private void OnSelect(object sender, System.EventArgs e)
		{
			if( m_eState == CmdHolder.CmdStateE.Enabled )
				m_del();
		}

		/// <summary>
		/// Set the state of the specified UI object
		/// </summary>
		public void SetState( object obj, CmdHolder.CmdStateE eState )
		{			 
			Type typeObj			= obj.GetType();
			PropertyInfo propVisible= typeObj.GetProperty("Visible", typeof(bool));
			PropertyInfo propEnable	= typeObj.GetProperty("Enabled", typeof(bool));

			switch ( eState )
			{
				case CmdHolder.CmdStateE.Hidden:
					propVisible.SetValue(obj, false, null);
					break;
				case CmdHolder.CmdStateE.Disabled:
					propVisible.SetValue(obj, true, null);
					propEnable.SetValue(obj, false, null);
					break;
				case CmdHolder.CmdStateE.Enabled:
					propVisible.SetValue(obj, true, null);
					propEnable.SetValue(obj, true, null);
					break;
			}
		}
		
		/// <summary>
		/// Change the state of all known UIs 
		/// </summary>
		public void SetState( CmdHolder.CmdStateE eState )
		{
			// If value changed
			if( eState != m_eState )
			{
				// Refresh trigger
				foreach( object obj in m_arrTrigger )
				{
					SetState( obj, eState );
				}

				// save current command state
				m_eState = eState;
			}
		}

		/// <summary>
		/// Set the text of the specified UI object
		/// </summary>
		public void SetText( object obj, string strText )
		{
			Type typeObj			= obj.GetType();
			PropertyInfo propText	= typeObj.GetProperty("Text", typeof(string) );

			propText.SetValue( obj, strText, null );
		}
	}
}
