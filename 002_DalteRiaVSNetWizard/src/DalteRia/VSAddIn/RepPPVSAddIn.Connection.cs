namespace DalteRia.VSAddIn
{
	using System;
	using Extensibility;
	using EnvDTE;

	/// <summary>The add-in's connection: it keeps the host and its own instance, and registers its two commands.</summary>
	public partial class RepPPVSAddIn
	{
		/// <summary>
		/// Implements the OnConnection method of the IDTExtensibility2 interface.
		/// Receives notification that the Add-in is being loaded.
		/// </summary>
		public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
		{
			m_dte = (EnvDTE._DTE)application;
			m_addInInstance = (EnvDTE.AddIn)addInInst;
			AddCommand(m_strCmdName1, m_strFullCmdName1, m_strCmdText1);
			AddCommand(m_strCmdName2, m_strFullCmdName2, m_strCmdText2);
		}

		/// <summary>Adds the named command unless the host already holds it.</summary>
		private void AddCommand(string strCmdName, string strFullCmdName, string strCmdText)
		{
			try
			{
				m_dte.Commands.Item(strFullCmdName, -1);
			}
			catch (ArgumentException)
			{
				object[] contextGUIDS = new object[] { };
				m_dte.Commands.AddNamedCommand(m_addInInstance, strCmdName, strCmdText, strCmdText, true, 59, ref contextGUIDS,
					(int)vsCommandStatus.vsCommandStatusSupported + (int)vsCommandStatus.vsCommandStatusEnabled);
			}
		}
	}
}
