namespace DalteRia.VSAddIn
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using Extensibility;
	using EnvDTE;
	using EnvDTE80;
	using Microsoft.VisualStudio.CommandBars;
	using Microsoft.VisualStudio.TemplateWizard;
	using DalteRia.Toolkit;
	using DalteRia.VSNetWizard;

	/// <summary>
	/// The object for implementing an Add-in.
	/// </summary>
	/// <seealso class='IDTExtensibility2' />
	[GuidAttribute("937A1C93-EFA9-44cf-9573-5EECB62413E4")]
	[ProgId("DalteRia72.VSAddIn")]
	public partial class RepPPVSAddIn: IDTExtensibility2, IDTCommandTarget
	{
		/// <summary>
		/// Implements the constructor for the Add-in object.
		/// </summary>
		public RepPPVSAddIn()
		{
			m_dte = null;
			m_addInInstance = null;
		}

		/// <summary>
		/// Implements the OnDisconnection method of the IDTExtensibility2 interface.
		/// Receives notification that the Add-in is being unloaded.
		/// </summary>
		/// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
		{
		}

		/// <summary>
		/// Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
		/// Receives notification when the collection of Add-ins has changed.
		/// </summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />		
		public void OnAddInsUpdate(ref Array custom)
		{
		}

		/// <summary>
		/// Implements the OnStartupComplete method of the IDTExtensibility2 interface.
		/// Receives notification that the host application has completed loading.
		/// </summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnStartupComplete(ref Array custom)
		{
		}

		/// <summary>
		/// Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
		/// Receives notification that the host application is being unloaded.
		/// </summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnBeginShutdown(ref Array custom)
		{
		}
		
		private const string m_strCmdName1="UpdateTypedInstances";
		private const string m_strFullCmdName1="DalteRia72.VSAddIn.UpdateTypedInstances";
		private const string m_strCmdText1="Update Existing Rep++ Typed Instances";

		private const string m_strCmdName2="SyncAllTypedInstances";
		private const string m_strFullCmdName2="DalteRia72.VSAddIn.SyncAllTypedInstances";
		private const string m_strCmdText2="Synchronize All Rep++ Types";

		private ProjectItem GetTypedDirectory()
		{
			ProjectItem Item=null;
			if(m_dte.SelectedItems.Count==1)
			{
				SelectedItem Selected=m_dte.SelectedItems.Item(1);
				if(Selected!=null)
				{
					ProjectItem SelectedItem=Selected.ProjectItem;
					if(SelectedItem!=null)
						if(SelectedItem.FileCount==1 && SelectedItem.Name=="TypedInstances")
							Item=SelectedItem;
				}
			}
			return Item;
		}

		/// <summary>
		///		Implements the Exec method of the IDTCommandTarget interface.
		///		This is called when the user invokes the command and 
		///		the commandName parameter matches the command name
		///		that was added by the add-in inside the 
		///		QueryStatus method.
		/// </summary>
		/// <param term='commandName'>
		///		The name of the command to execute.
		/// </param>
		/// <param term='executeOption'>
		///		Describes how the command should be run.
		/// </param>
		/// <param term='varIn'>
		///		Parameters passed from the caller to the command handler.
		/// </param>
		/// <param term='varOut'>
		///		Parameters passed from the command handler to the caller.
		///	</param>
		/// <param term='handled'>
		///		Informs the caller if the command was handled or not.
		/// </param>		
		/// <seealso class='Exec' />
		public void Exec(string strCmdName, EnvDTE.vsCommandExecOption eExecuteOption, ref object objVarIn, 
			ref object objVarOut, ref bool bHandled)
		{
			bHandled=false;
			if(eExecuteOption==vsCommandExecOption.vsCommandExecOptionDoDefault)
				if(strCmdName==m_strFullCmdName1 || strCmdName==m_strFullCmdName2)
				{
					bHandled=true;
					ProjectItem Item=GetTypedDirectory();
					if(Item!=null)
					{
						TypedInstanceGenBase Generator;
						switch(Item.ContainingProject.Kind)
						{
							case VSLangProj.PrjKind.prjKindCSharpProject:
								Generator=new TypedInstanceGenForCS();
								break;
							case VSLangProj.PrjKind.prjKindVBProject:
								Generator=new TypedInstanceGenForVB();
								break;
							default:
								Generator=null;
								break;
						}
						if(Generator!=null)
						{
							ProjectFolderInterface Folder=new ProjectFolderInterface(Item);
							try
							{
								using(frmTypedInstNameClashLog frmDialog=new frmTypedInstNameClashLog())
								{
									Generator.RegenerateTypedInstance(frmDialog, Folder, strCmdName==m_strFullCmdName2);
									if(frmDialog.MessageText!=string.Empty)
										frmDialog.ShowDialog();
								}
							}
							catch(Exception e)
							{
								MessageBox.Show(e.Message);
							}
						}
					}
				}
		}

		/// <summary>
		///		Implements the QueryStatus method of the IDTCommandTarget interface.
		///		This is called when the command's availability is updated
		/// </summary>
		/// <param term='commandName'>
		///		The name of the command to determine state for.
		/// </param>
		/// <param term='neededText'>
		///		Text that is needed for the command.
		/// </param>
		/// <param term='status'>
		///		The state of the command in the user interface.
		/// </param>
		/// <param term='commandText'>
		///		Text requested by the neededText parameter.
		/// </param>
		/// <seealso class='Exec' />
		public void QueryStatus(string strCmdName, EnvDTE.vsCommandStatusTextWanted eNeededText, 
			ref EnvDTE.vsCommandStatus eStatusOption, ref object commandText)
		{
			if(eNeededText==vsCommandStatusTextWanted.vsCommandStatusTextWantedNone)
				if(strCmdName==m_strFullCmdName1 || strCmdName==m_strFullCmdName2)
				{
					eStatusOption=EnvDTE.vsCommandStatus.vsCommandStatusSupported;
					ProjectItem Item=GetTypedDirectory();
					eStatusOption=EnvDTE.vsCommandStatus.vsCommandStatusSupported;
					eStatusOption|=(Item==null ? EnvDTE.vsCommandStatus.vsCommandStatusInvisible : EnvDTE.vsCommandStatus.vsCommandStatusEnabled);
				}
				else
					eStatusOption=EnvDTE.vsCommandStatus.vsCommandStatusUnsupported;
		}

		private EnvDTE._DTE m_dte;
		private EnvDTE.AddIn m_addInInstance;
	}
}
