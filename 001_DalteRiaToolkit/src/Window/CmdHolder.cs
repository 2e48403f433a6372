using System;
using System.Collections;
using DalteRia.Toolkit;

namespace DalteRia.Toolkit.Window
{	
	public class CmdHolder
	{
		// Declaration
		public enum CmdStateE : int
		{
			None		= 0,
			Hidden		= 1,
			Disabled	= 2,
			Enabled		= 3
		}

		/// <summary>
		/// Command delegate
		/// 
		/// Your handler for a command must match the syntax displayed below:
		///		OnCommand();
		/// You must write the code for your command handler;
		/// you cannot change its parameter list or return value.
		/// </summary>	
		public delegate void OnCommand();

		/// <summary>
		/// List of the defined commands
		/// </summary>
		protected	ArrayList				m_arrCmd;
	
		public CmdHolder()
		{			
			m_arrCmd	= new ArrayList();
		}

		/// <summary>
		/// Find the Cmd corresponding to the specified command name
		/// </summary>
		/// <param name="strCmdName">Command's name</param>
		/// <returns>Cmd</returns>
		/// 
		public Cmd FindCommand( string strCmdName )
		{
			Cmd cmdFound = null;
			
			foreach( Cmd cmd in m_arrCmd )
			{
				if( cmd.m_strCmdName == strCmdName )
				{
					cmdFound = cmd;
					break;
				}
			}

			return cmdFound;
		}

		#region Virtual
		virtual public void AddCmd( string strCmdName, OnCommand del, CmdStateE eState )
		{
			if( FindCommand(strCmdName) != null )
				throw new System.ApplicationException("The command '" + strCmdName+ "' already defined");

			// Check if the state should be changed 
			CheckState( strCmdName, ref eState );

			// Create the new Cmd
			m_arrCmd.Add( new Cmd( strCmdName, del, eState ) );
		}
		
		public void AddCmd( Cmd cmd )
		{
			if( FindCommand(cmd.Name) != null )
				throw new System.ApplicationException("The command '" + cmd.Name+ "' already defined");

			// Check if the state should be changed 
			CheckState( cmd.Name, ref cmd.m_eState );

			// Create the new Cmd
			m_arrCmd.Add( cmd );
		}

		public void RemoveCmd( string strCmdName )
		{
			Cmd cmd = FindCommand( strCmdName     );
			
			if( cmd != null )
			{
				m_arrCmd.Remove(cmd);
				cmd.Dispose();
			}
		}
		#endregion Virtual

		/// <summary>
		/// Associate the command with the specified triggers
		/// </summary>
		public void AddTrigger( IApplication app, string strCmdName, params object[] arrTrigger )
		{
			Cmd cmd = FindCommand(strCmdName);

			if( cmd == null )
				throw new System.ApplicationException("The command '" + strCmdName+ "' is not defined" );

			cmd.AddTrigger(arrTrigger);

			// Look for a customized text
			if( app != null )
			{
				if( app.IsAtomExist("cmd"+strCmdName, AtomType.ATOMTYPE_GUI) )
				{
					string strText = app.GetAtomText("cmd"+strCmdName, AtomType.ATOMTYPE_GUI ); 

					if( (strText != null) &&
						(strText != "") )
					{
						foreach(object obj in arrTrigger)
						{							
							cmd.SetText(obj, strText );
						}
					}
				}
			}
		}

		/// <summary>
		/// Dissociate the command with the specified trigger
		/// </summary>
		public void RemoveTrigger( string strCmdName, object[] arrTrigger )
		{
			Cmd cmd = FindCommand(strCmdName);

			if( cmd == null )
				throw new System.ApplicationException("The command '" + strCmdName+ "' is not defined" );

			foreach(object obj in arrTrigger)							
				cmd.RemoveTrigger(obj);
		}

		/// <summary>
		/// Accept a sender as an argument and executes the command it triggers
		/// </summary>
		/// <param name="sender">sender</param>
		/// 
		public bool ExecuteCmd( object sender )
		{
			bool	bFound	= false;
			Cmd		tempCmd	= null;

			foreach( Cmd cmd in m_arrCmd )
			{
				foreach( object obj in cmd.m_arrTrigger )
				{
					if( obj == sender )
					{
						tempCmd	= cmd;
						break;
					}
				}
				if( tempCmd != null )
					break;
			}

			if( tempCmd != null )
			{
				bFound	= true;
				if( tempCmd.m_eState == CmdStateE.Enabled )
					tempCmd.m_del();
			}
			return bFound;
		}
		
		#region Virtual
		/// <summary>
		/// Up to after that command Added and before any other calls
		/// Ex : Call it to create a default command state
		/// </summary>
		virtual public void CheckState( string strCmdName, ref CmdStateE eState  )
		{
		}
		#endregion Virtual
		
		/// <summary>
		/// Set the command state
		/// </summary>
		/// 
		public void SetCmdState( string strCmdName, CmdStateE eState )
		{
			Cmd cmd	= FindCommand(strCmdName);
			
			if( cmd == null )
				throw new System.ApplicationException("Command '" + strCmdName + "' is not defined");
			
			CheckState( strCmdName, ref eState );

			cmd.SetState( eState );			
		}

		/// <summary>
		/// Return the state of the specified command
		/// </summary>
		public CmdStateE GetCmdState( string strCmdName )
		{
			Cmd cmd	= FindCommand(strCmdName);
			
			if( cmd == null )
				throw new System.ApplicationException("Command '" + strCmdName + "' is not defined");
			
			return cmd.State;
		}

		/// <summary>
		/// Set the delegate of the specified command
		/// </summary>
		/// 
		public void SetCmdDelegate( string strCmdName, OnCommand del )
		{
			Cmd cmd	= FindCommand(strCmdName);
			
			if( cmd == null )
				throw new System.ApplicationException("Command '" + strCmdName + "' is not defined");

			cmd.m_del	= del;
		}
	}
}
