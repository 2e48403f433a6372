/*
 * Collects name-clash reports from the typed-instance generator through ILog and shows them in a
 * read-only text box. Each log call appends one dash-prefixed line ending in CRLF, so reports pile
 * up until MessageText replaces the whole text. The Ok button only closes the form.
 */
namespace DalteRia.VSNetWizard {
	using System;
	using System.Windows.Forms;

	using static DalteRia.Toolkit.TypedInstanceGenBase;
	
	public partial class frmTypedInstNameClashLog : System.Windows.Forms.Form, ILog {
		#region ctor
		public frmTypedInstNameClashLog() {			
			InitializeComponent();
		}		
		#endregion
		
		public string MessageText {
			get { return txtLog.Text; }
			set { txtLog.Text = value; }
		}

		#region Implementation of ILog
		
		public void LogClashBetweenGrpAndCrdName(Card crd, Group grp, string strName) {
			// Reads Name from both crd and grp, so neither may be null; for strName "Order" the
			// line reads "-Class name clash: The class name Order is used for...".
			txtLog.Text = txtLog.Text + "-Class name clash: The class name " + strName + " is used for the typed instance for the card " + crd.Name + " and the typed instance for the group " + grp.Name + ".\r\n";
		}
		
		public void LogClashError(string strName, ClashObjectType eBaseMemberType, ClashObjectType ePropType) {
			// Both enum values are turned into words by GetClashObjectTypeName, so a value without
			// a case leaves an empty gap in the sentence.
			txtLog.Text = txtLog.Text + "-Class member clash: The member name " + strName + " is used for a " + GetClashObjectTypeName(eBaseMemberType) + " and a generated " + GetClashObjectTypeName(ePropType) + " .\r\n";
		}

		/// <summary>
		/// Maps each ClashObjectType to the lowercase phrase used in log lines; any value not
		/// listed in the switch returns string.Empty.
		/// </summary>
		private string GetClashObjectTypeName(ClashObjectType eObjType){
			string strRet = string.Empty;

			switch (eObjType) {
				case ClashObjectType.Unknown:
					strRet = "unknown";
					break;
				case ClashObjectType.BaseField:
					strRet = "base field";
					break;
				case ClashObjectType.BaseProperty:
					strRet = "base property";
					break;
				case ClashObjectType.BaseMethod:
					strRet = "base method";
					break;
				case ClashObjectType.BaseCtor:
					strRet = "base constructor";
					break;
				case ClashObjectType.BaseEvent:
					strRet = "base event";
					break;
				case ClashObjectType.Group:
					strRet = "group instance property";
					break;
				case ClashObjectType.Field:
					strRet = "fiedl property";
					break;
			}
			
			return strRet;
		}
		
		#endregion
		
		private void OnButOkClick(object sender, System.EventArgs e) {
			Close();
		}
	}
}
