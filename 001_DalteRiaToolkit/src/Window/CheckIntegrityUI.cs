using System;    
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Summary description for CheckIntegrityUI.
	/// </summary>
	public class CheckIntegrityUI : System.Windows.Forms.Form
	{
		private const int HEIGHT_LISTBOX		= 160;
		private const int MARGIN_LISTBOX		= 8;
		private const int HEIGHTLABEL_LISTBOX	= 16;

		public event OnIntegrityClickHandler IntegrityClick ;
		public event OnIntegrityClickHandler IntegrityDoubleClick;

		protected CheckIntegrity	m_checkIntegrity;
		protected ArrayList			m_arrLstBoxIntegrity;

		#region UI Component Declaration

		protected System.Windows.Forms.Panel pnlTop;
		protected System.Windows.Forms.Label lblIntegMessage;
		protected System.Windows.Forms.Panel pnlMain;
		protected System.Windows.Forms.Panel pnlBottom;
		protected System.Windows.Forms.Button btnOK;

		#endregion UI Component Declaration

		// Attributes
		protected Application m_app;

		// Declaration
		#region Class Members Declaration
		private System.ComponentModel.Container components = null;
		#endregion Class Members Declaration

		// Constructor
		#region Constructor
		public CheckIntegrityUI()
		{
			InitializeComponent();

		}

		public CheckIntegrityUI( Connection connection )
		{
			m_checkIntegrity	= new CheckIntegrity( connection );
			m_arrLstBoxIntegrity= new ArrayList();
			m_app				= connection.Application;

			InitializeComponent();
		}


		#endregion Constructor

		// Destructor
		#region Class Destructor
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool bDisposing )
		{
			if( bDisposing )
			{
				if( m_arrLstBoxIntegrity != null && m_arrLstBoxIntegrity.Count != 0 )
				{
					foreach( ListBox lstBox in m_arrLstBoxIntegrity )
					{
						lstBox.Click			-= new EventHandler(lstBoxClick);
						lstBox.DoubleClick		-= new EventHandler(lstBoxDoubleClick);
					}
				}

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( bDisposing );
		}
		#endregion Class Destructor

		// private
		#region Private

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlTop = new System.Windows.Forms.Panel();
			this.lblIntegMessage = new System.Windows.Forms.Label();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.pnlTop.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.lblIntegMessage);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(418, 32);
			this.pnlTop.TabIndex = 6;
			// 
			// lblIntegMessage
			// 
			this.lblIntegMessage.Location = new System.Drawing.Point(8, 8);
			this.lblIntegMessage.Name = "lblIntegMessage";
			this.lblIntegMessage.Size = new System.Drawing.Size(312, 16);
			this.lblIntegMessage.TabIndex = 6;
			this.lblIntegMessage.Text = "Integrity Message";
			// 
			// pnlMain
			// 
			this.pnlMain.AutoScroll = true;
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(0, 32);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(418, 160);
			this.pnlMain.TabIndex = 7;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.btnOK);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 192);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(418, 48);
			this.pnlBottom.TabIndex = 8;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(169, 12);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			// 
			// CheckIntegrityUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(418, 240);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.pnlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CheckIntegrityUI";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Integrity Check";
			this.pnlTop.ResumeLayout(false);
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion 

		// Property
		private ListBox LastListBox
		{
			get
			{
				ListBox lstBox = null;
				int iNbListBox = m_arrLstBoxIntegrity.Count;

				if( m_arrLstBoxIntegrity.Count != 0 )
					lstBox = m_arrLstBoxIntegrity[iNbListBox-1] as ListBox;

				return lstBox;
			}
		}
		// Method

		#region Private Function
		
		/// <summary>
		/// Get list of the column's value of the specified group instance
		/// </summary>
		private string[] GetPKColValue( GroupInstance ginst, string[] arrPKColList  )
		{	
			Field fld;
			string[] arrRetVal = new string[arrPKColList.Length];

			for( int i=0; i<arrPKColList.Length; i++ )
			{
				fld = m_checkIntegrity.FindFldUsingCol(ginst.Group.Fields, arrPKColList[i] );

				if( fld != null )
					arrRetVal[i] = fld.Value;
			}

			return arrRetVal;
		}

		/// <summary>
		/// Measure the height the dialog box window should have to accomodate 
		/// the integrity error message
		/// </summary>
		private Size MeasureMessage( int iMaxWidth )
		{
			Graphics graph;
			SizeF	 sizef;

			using( graph = this.CreateGraphics() )
			{
				sizef = graph.MeasureString(lblIntegMessage.Text, lblIntegMessage.Font,
					iMaxWidth);
			}
			
			return new Size( (int) Math.Ceiling(sizef.Width), (int) Math.Ceiling(sizef.Height) );			
		}

		/// <summary>
		/// Set the window size depending on the number and the content of the integrity 
		/// error messages
		/// </summary>
		private void SetSizeDialogBox()
		{
			Size	sizeMessage;
			int		iMessageHeightInBox;

			// Calculate the label size depending on the message text
			int iWidthLabel						= pnlTop.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
			sizeMessage							= MeasureMessage(iWidthLabel);
			sizeMessage.Width				   += SystemInformation.VerticalScrollBarWidth;
			sizeMessage.Height				   += SystemInformation.HorizontalScrollBarHeight;

			// Set the main dialog box size depending on the main message size
			lblIntegMessage.Size = sizeMessage;
			if( sizeMessage.Height > pnlTop.Height )
			{
				iMessageHeightInBox = sizeMessage.Height - pnlTop.Height;
				if( ( this.Height + iMessageHeightInBox ) <= Screen.PrimaryScreen.Bounds.Height )
				{
					pnlTop.Height		+= iMessageHeightInBox;
					this.Height			+= iMessageHeightInBox;
				}
			}
		}

		/// <summary>
		/// Handle the click event triggered by a box of the list
		/// </summary>
		private void lstBoxClick(object sender, System.EventArgs e)
		{
			OnIntegrityClick( new IntegrityEventArgs(sender as ListBox, m_arrLstBoxIntegrity.IndexOf(sender)) );
		}

		/// <summary>
		/// Handle the click (twice) event triggered by a box of the list
		/// </summary>
		private void lstBoxDoubleClick(object sender, System.EventArgs e)
		{
			OnIntegrityDoubleClick( new IntegrityEventArgs(sender as ListBox, m_arrLstBoxIntegrity.IndexOf(sender)) );
		}

		/// <summary>
		/// Build a list box to accomodate the integrity  checking results
		/// </summary>
		private void BuildListbox( string strSubTitle )
		{
			ListBox listBox;
			Label   label = null;
			int		iNewDialogHt;

			bool bSubTitle = (strSubTitle != string.Empty);

			// The new dialog box height depends on the number of listboxes
			if( ( LastListBox == null ) &&  ( !bSubTitle ) )
			{
			}
			else
			{
				iNewDialogHt = bSubTitle?184:168;
				   
				
				if( ( LastListBox != null ) &&
					( (this.Height + iNewDialogHt) <= Screen.PrimaryScreen.Bounds.Height ) )
				{
					this.Height  += iNewDialogHt;
				}
				else if( LastListBox == null ) 
						this.Height += HEIGHTLABEL_LISTBOX;						
			}			


			//Create the subtitle label if any
			if( bSubTitle )
			{
				label			= new Label();
				label.Top		= LastListBox==null?0:(LastListBox.Bottom+MARGIN_LISTBOX);
				label.Height	= 16;
				label.Left		= MARGIN_LISTBOX;
				label.Width		= pnlMain.Width - 16;
				label.Font		= new Font(label.Font, FontStyle.Bold);
				label.Anchor	= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				label.Text		= strSubTitle;
				label.Parent	= pnlMain;
			}

			// Create the new list box add add it to the dialog box with the proper attributes
			listBox 				= new ListBox();
			if( label != null )
				listBox.Top = LastListBox==null?label.Bottom:label.Bottom;
			else
				listBox.Top = LastListBox==null?0:LastListBox.Bottom+MARGIN_LISTBOX;
			
			listBox.Height 			= HEIGHT_LISTBOX;
			listBox.Left			= MARGIN_LISTBOX;
			listBox.SelectionMode	= SelectionMode.None;
			listBox.Width			= pnlMain.Width - 16;
			listBox.Anchor			= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			listBox.Parent			= pnlMain;

			// Attach two events to each listbox
			listBox.Click			+= new EventHandler(lstBoxClick);
			listBox.DoubleClick		+= new EventHandler(lstBoxDoubleClick);

			// Add the new listbox to the list
			m_arrLstBoxIntegrity.Add( listBox );
		}

		/// <summary>
		/// Pad the specified string with space until the maximum dimension of all
		/// the items	(aligning code)
		/// </summary>
		private string PadItem( Graphics graph, string strItem, float fMaxSize )
		{
			string	strTemp, strTemp2;
			float	fSize;
			bool	bSizeMaxReached = true;

			strTemp = strItem;
			strTemp2 = strTemp;
			do
			{			
				fSize = graph.MeasureString(strTemp2, LastListBox.Font).Width;

				if( fSize < fMaxSize )
				{
					strTemp2 += "|";
					strTemp += " ";
				}
				else
				{
					bSizeMaxReached = false;
				}
			} while( bSizeMaxReached );

			return strTemp;
		}

		private string[][] ReformatList( string[][] arrItems)
		{
			Graphics		graph;
			string[][]		arrItems2 = null;
			string			strTemp;
			int[]			arrCount  = null;
			float[]			arrSize   = null;

			using( graph = this.CreateGraphics() )
			{
				for( int j=0; j<arrItems.Length; j++ )
				{
					string[] arrItem = arrItems[j];
					if( arrCount == null ) 
					{
						arrCount = new int[arrItem.Length];
						arrSize  = new float[arrItem.Length];
					}

					for( int i=0; i<arrItem.Length-1; i++ )
					{					
						if( arrItem[i].Length > arrCount[i] )
						{
							arrCount[i] = arrItem[i].Length;
							float fSize = graph.MeasureString(arrItem[i], LastListBox.Font).Width;
							if( fSize > arrSize[i] )
								arrSize[i] = fSize;
						}
					}
				}

				arrItems2 = new string[arrItems.Length][];
				for( int j=0; j<arrItems.Length; j++ )
				{
					arrItems2[j] = new string[arrItems[j].Length];
					for( int i=0; i<arrItems[j].Length; i++ )
					{
						strTemp = arrItems[j][i];

						arrItems2[j][i] = i<(arrItems[j].Length-1) ? PadItem(graph, strTemp.PadRight(arrCount[i]), arrSize[i] ) : strTemp;
					}
				}
			}
			
			return arrItems2;
		}

		/// <summary>
		/// Fill the last listbox with the integrity result list
		/// </summary>
		/// <param name="arrReferencedBy">Integrity error lines, each one given as
		/// the list of its column values</param>
		private  void FillIsReferenceByListbox( string[][] arrReferencedBy ) 
		{			
			string[][]	arrReferencedBy2;
			LastListBox.Items.Clear();

			
			// Reformat the results so that alignment is nice
			arrReferencedBy2 = ReformatList( arrReferencedBy );

			foreach( string[] arrLine in arrReferencedBy2 )
			{
				string strLine = String.Join("\t", arrLine);
				LastListBox.Items.Add(strLine);
			}
		}

		#endregion Function

		// Function

		// Function (Private)
		#region Private Function

		/// <summary>
		/// Show the integrity check result
		/// </summary>
		private void CreateMultiDisplayReferencedBy( string[][] arrReferencedBy, string strSubTitle )
		{			
			// Create the list box to fill with the integrity results
			BuildListbox( strSubTitle );
			
			// Fill the list box with the integrity results
			FillIsReferenceByListbox( arrReferencedBy );
		}

		/// <summary>
		/// Show the integrity check result
		/// </summary>
		private void CreateDisplayReferencedBy( string[][] arrReferencedBy )
		{			
			// Create the list box to fill with the integrity results
			BuildListbox( "" );
			
			// Fill the list box with the integrity results
			FillIsReferenceByListbox( arrReferencedBy );
		}
		#endregion Private Function
		#endregion Private

		// protected 
		#region Protected

		#region Virtual
		/// <summary>
		/// Event which fired when an element of the list box is clicked
		/// </summary>
		/// <param name="e">e.ListBoxIntegrity : ListBox clicked
		/// 				e.IndexIntegrity : Index of the clicked list box among the integrity list boxes</param>
		protected virtual void OnIntegrityClick( IntegrityEventArgs e )
		{
			if( IntegrityClick!=null )
				this.IntegrityClick( this, e );
		}

		/// <summary>
		/// Event which fired when an element of the list box is double clicked
		/// </summary>
		/// <param name="e">e.ListBoxIntegrity : ListBox clicked
		/// 				e.IndexIntegrity : Index of the clicked list box among the integrity list boxes</param>
		protected virtual void OnIntegrityDoubleClick( IntegrityEventArgs e )
		{
			if( IntegrityDoubleClick!=null )
				this.IntegrityDoubleClick( this, e );
		}

		/// <summary>
		/// Create a dialog box for the integrity check containing the primary key
		/// and all the lines of the connected table which reference it.
		/// </summary>
		/// <param name="ginst">Primary key to check</param>
		/// <param name="strTableName">Connected table to the primary key table</param>
		/// <param name="arrPKColList">List of the primary key column</param> 
		/// <param name="arrPKFldList">True primary key whose value need to be check because of security referencement</param> 
		/// <param name="arrRetColList">List of the connected table columns to display when one of the connected lines are retreived</param> 
		public virtual bool IsRefencedBy( GroupInstance ginst, 
											string strTableName, 
											string[] arrPKColList,
											Field[] arrPKFldList, 
											string[] arrRetColList,
											string strMainTitle,
											string strMainMessage )
		{
			string[][]		arrReferencedBy;
			bool			bIntegError = m_checkIntegrity.IsReferencedBy( ginst, strTableName, arrPKColList, arrPKFldList, arrRetColList, out arrReferencedBy );
			
			if( bIntegError )
			{
				this.Text				= strMainTitle;
				lblIntegMessage.Text	= string.Format(strMainMessage, GetPKColValue( ginst, arrPKColList ));
				CreateDisplayReferencedBy( arrReferencedBy );
				SetSizeDialogBox();

				this.ShowDialog();
			}
			return bIntegError;
		}

		/// <summary>
		/// Create a dialog box for the integrity check containing the primary key
		/// and all the lines of the connected table which reference it.
		/// </summary>
		/// <param name="ginst">Primary key to check</param>
		/// <param name="strTableName">Connected table to the primary key table</param>
		/// <param name="arrPKColList">List of the primary key column</param> 
		/// <param name="arrRetColList">List of the connected table columns to display when one of the connected lines are retreived</param> 
		public virtual bool IsRefencedBy( GroupInstance ginst, 
										  string strTableName, 
										  string[] arrPKColList,
										  string[] arrRetColList,
										  string strMainTitle,
										  string strMainMessage )
		{
			return IsRefencedBy( ginst, strTableName, arrPKColList, (Field[]) null, arrRetColList, 
								 strMainTitle, strMainMessage );
		}

		/// <summary>
		/// Create multiple dialog box for the integrity check containing the primary key
		/// and all the lines of the connected tables which reference it.
		/// </summary>
		/// <param name="ginst">Primary key to check</param>
		/// <param name="arrTableName">Connected tables to the primary key table</param>
		/// <param name="arrPKColList">List of the primary key column</param> 
		/// <param name="arrPKFldList">True primary key whose value need to be check because of security referencement</param> 
		/// <param name="arrRetColList">List of the connected tables columns to display when one of the connected lines are retreived</param> 
		/// <param name="strMainTitle">Window title</param> 
		/// <param name="strMainMessage">Window message</param> 
		/// <param name="arrSubTitle">Subtitle for each of the list box detailing connected tables</param> 
		public virtual bool IsRefencedBy( GroupInstance ginst, 
											string[] arrTableName, 
											string[][] arrPKColList,
											Field[][] arrPKFldList,
											string[][] arrRetColList,
											string strMainTitle,
											string[] arrSubTitle,
											string strMainMessage )
		{
			string[][]		arrReferencedBy;
			bool			bIntegError = false;
			Field[]			arrPKFlds;
			

			if( arrTableName.Length != (arrPKColList.Length) )
				throw new Exception ("IsReferencedBy : The table name list doesn't fit with the columns primary keys list");

			for( int i=0; i<arrTableName.Length; i++ )
			{
				arrPKFlds = (arrPKFldList != null) ? arrPKFldList[i] : null;
				if( m_checkIntegrity.IsReferencedBy( ginst, arrTableName[i], arrPKColList[i], arrPKFlds, arrRetColList[i], out arrReferencedBy ) )				
				{
					CreateMultiDisplayReferencedBy( arrReferencedBy, arrSubTitle[i] );
					bIntegError = true;
				}
			}
			
			if( bIntegError )
			{
				this.Text				= strMainTitle;
				lblIntegMessage.Text	= string.Format(strMainMessage, this.GetPKColValue( ginst, arrPKColList[0] ));
				SetSizeDialogBox();
				
				this.ShowDialog();
			}

			return bIntegError;
		} 

		/// <summary>
		/// Create multiple dialog box for the integrity check containing the primary key
		/// and all the lines of the connected tables which reference it.
		/// </summary>
		/// <param name="ginst">Primary key to check</param>
		/// <param name="arrTableName">Connected tables to the primary key table</param>
		/// <param name="arrPKColList">List of the primary key column</param> 
		/// <param name="arrRetColList">List of the connected tables columns to display when one of the connected lines are retreived</param> 
		/// <param name="strMainTitle">Window title</param> 
		/// <param name="strMainMessage">Window message</param> 
		/// <param name="arrSubTitle">Subtitle for each of the list box detailing connected tables</param> 
		public bool IsRefencedBy( GroupInstance ginst, 
									string[] arrTableName, 
									string[][] arrPKColList,
									string[][] arrRetColList,
									string strMainTitle,
									string[] arrSubTitle,
									string strMainMessage )
		{
			return IsRefencedBy( ginst, arrTableName, arrPKColList, (Field[][]) null, arrRetColList,
				strMainTitle, arrSubTitle, strMainMessage );
		}

		/// <summary>
		/// Classical foreign key check through the server for a specified instance 
		/// </summary>
		/// <returns>True if the foreign key doesn't exist into the specified table</returns>
		/// <param name="ginst">Instance on which foreign key check is performed</param>
		/// <param name="strFKTableName">Table name of the foreign key</param>
		/// <param name="arrFKTablePK">List of all the primary key colum of the foreign key table</param>
		/// <param name="arrFldToCheck">List of the fields used when checking security</param>
		/// <param name="strMainTitle">Window title</param>
		/// <param name="strMainMessage">Window message</param> 
		public bool IsItemExist( GroupInstance ginst, 
									string strFKTableName, 
									string[] arrFKTablePK,
									Field[] arrFldToCheck,
									string strMainTitle,
									string strMainMessage )
		{
			bool bIntegError	= m_checkIntegrity.IsItemExist( ginst, strFKTableName, arrFKTablePK, arrFldToCheck );

			if( bIntegError )
			{
				MessageBox.Show(string.Format(strMainMessage, GetPKColValue( ginst, arrFKTablePK )), strMainTitle);
			}

			return bIntegError;
		}

		/// <summary>
		/// Classical foreign key check through the server for a specified instance (no security check))
		/// </summary>
		/// <returns>True if the foreign key doesn't exist into the specified table</returns>
		/// <param name="ginst">Instance on which foreign key check is performed</param>
		/// <param name="strFKTableName">Table name of the foreign key</param>
		/// <param name="arrFKTablePK">List of all the primary key colum of the foreign key table</param>
		/// <param name="strMainTitle">Window title</param>
		/// <param name="strMainMessage">Window message</param> 
		public bool IsItemExist( GroupInstance ginst, 
									string strFKTableName, 
									string[] arrFKTablePK,
									string strMainTitle,
									string strMainMessage )
		{
			return IsItemExist( ginst, strFKTableName, arrFKTablePK, (Field[]) null, strMainTitle, strMainMessage ); 
		}

		public bool IsPKExist( GroupInstance ginst,
								string strMainTitle,
								string strMainMessage )
		{
			bool bIntegError = m_checkIntegrity.IsPKExist( ginst );

			if( bIntegError )
			{
				MessageBox.Show( strMainMessage, strMainTitle );
			}
			
			return bIntegError;
		}
		#endregion Virtual
		#endregion Protected

		// Event Handler
		#region Event handler

		#region Delegate
		/// <summary>
		/// Integrity Event arguments to pass in the event firing
		/// e.ListBoxIntegrity : ListBox clicked
		/// e.IndexIntegrity : Index of the clicked list box among the integrity list boxes
		/// </summary>
		public class	IntegrityEventArgs : System.EventArgs
		{
			private ListBox	m_lstBox;
			private int		m_iIndex;
			

			public IntegrityEventArgs( ListBox lstBox, int iIndex)
			{
				m_lstBox			= lstBox;
				m_iIndex			= iIndex;				
			}

			/// <summary>
			/// ListBox containing the integrity referenced key error clicked
			/// </summary>
			public ListBox ListBoxIntegrity
			{
				get	{ return m_lstBox; }
			}

			/// <summary>
			/// Index of the clicked ListBox among the integrity list boxes
			/// </summary>
			public int IndexIntegrity
			{
				get	{ return m_iIndex; }
			}

		} 

		/// <summary>
		/// Handle definition for the event handler used to signal
		/// a click on an integrity list box
		/// </summary>
		public delegate void OnIntegrityClickHandler( object sender, IntegrityEventArgs e );
		#endregion Delegate

		#endregion Event handler		

	}
}
