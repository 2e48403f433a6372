using System;
using System.Web.UI;
using System.ComponentModel;
using System.ComponentModel.Design;
namespace DalteRia.Toolkit.Web
{
	/// <summary>
	///WebToolBar is created to use as a replacement of the BAR toolbar.  This toolbar is wide
	///enough to contain buttons in two rows and is expandable 
	///
	///This class contains the two types of toolbar items allowed in our toolbar and a function
	///to render each type.
	/// </summary>

	public class ToolBarItem
	{
		//The two types of toolbar items allowed by WebToolBar
		public enum ToolBarItemTypeE { button = 1, separator }

		//Unique Instance Identifiers
		private ToolBarItemTypeE m_eType;
		private string m_strId;

		//Unique webform action identifiers
		private string m_strOnServerClick;
		private string m_strOnClientClick;

		//Button Appearance Mutators
		private string m_strTitle;
		private string m_strTooltip;
		private string m_strImageUrl;
		private string m_strImageWidth;
		private string m_strImageHeight;

		//Toggles for enabling and disabling items in the toolbar
		private bool m_bVisible;
		private bool m_bEnabled;
		private bool m_bCausesValidation;

		//Public mutators for UI to use
		[NotifyParentProperty(true)]
		public string Id
		{
			get
			{
				return m_strId;
			}
			set
			{
				m_strId = value;
			}
		}
		
		[NotifyParentProperty(true), Category("Behavior")]
		public string OnClientClick 
		{
			get 
			{
				return m_strOnClientClick;
			}
			set 
			{
				m_strOnClientClick = value;
			}
		}
		
		[NotifyParentProperty(true), Category("Behavior")]
		public string OnServerClick 
		{
			get 
			{
				return m_strOnServerClick;
			}
			set 
			{
				m_strOnServerClick = value;
			}
		}

		[NotifyParentProperty(true),DefaultValue(true),Category("Behavior"), Description("Gets or sets a value indicating whether validation is performed when the item is clicked")]
		public virtual bool CausesValidation 
		{
			get
			{
				return m_bCausesValidation;
			}

			set
			{
				m_bCausesValidation = value;
			}
		}
		

		
		[NotifyParentProperty(true)]
		public string Title 
		{
			get 
			{
				return m_strTitle;
			}
			set 
			{
				m_strTitle = value;
			}
		}
		
		[NotifyParentProperty(true)]
		public string Tooltip
		{
			get 
			{
				return m_strTooltip;
			}
			set 
			{
				m_strTooltip = value;
			}
		}
		
		[NotifyParentProperty(true)]
		public string ImageUrl 
		{
			get 
			{
				return m_strImageUrl;
			}
			set 
			{
				m_strImageUrl = value;
			}
		}
		
		[NotifyParentProperty(true)]
		public string ImageWidth 
		{
			get
			{
				return m_strImageWidth;
			}
			set 
			{
				m_strImageWidth = value;
			}
		}
		
		[NotifyParentProperty(true)]
		public string ImageHeight 
		{
			get 
			{
				return m_strImageHeight;
			}
			set 
			{
				m_strImageHeight = value;
			}
		}
		
		[NotifyParentProperty(true)]
		public bool Visible 
		{
			get 
			{
				return m_bVisible;
			}
			set 
			{
				m_bVisible = value;
			}
		}
		
		[NotifyParentProperty(true)]
		public bool Enabled 
		{
			get 
			{
				return m_bEnabled;
			}
			set 
			{
				m_bEnabled = value;
			}
		}
		
		[NotifyParentProperty(true)]
		public ToolBarItemTypeE Type 
		{
			get 
			{
				return m_eType;
			}
			set 
			{
				m_eType = value;
			}
		}

		public ToolBarItem() 
		{
			//Set Default Values (string.empty helps check the type, no null errors!)
			m_strId = string.Empty;
			m_strOnServerClick = string.Empty;
			m_strOnClientClick = string.Empty;
			m_strTitle = string.Empty;
			m_strTooltip = string.Empty;
			m_strImageUrl = string.Empty;
			m_strImageWidth = "16";
			m_strImageHeight = "16";
			m_eType = ToolBarItemTypeE.button;
			m_bVisible = true;
			m_bEnabled = true;
			m_bCausesValidation = true;
		}
		
		public virtual void Render(HtmlTextWriter output, string strUniqueID, string strValidationPostBackTrigger, string strPostBackTrigger, string strEnabledStyle, string strDisabledStyle, string strSeparatorStyle, string strEnabledClass, string strDisabledClass, string strSeparatorClass)
		{	
			string strItemID = strUniqueID + "_Item";
			if(m_eType==ToolBarItemTypeE.separator)
			{ 
				output.Write("<td style=\"" + strSeparatorStyle);
				if(!m_bVisible) output.Write(" display: none;");
				output.Write("\" class=\"" + strSeparatorClass + "\" id=\"");
				output.Write(strItemID+m_strId);
				output.WriteLine("\"><img src=\"false\" width=\"1\" height=\"1\"></td>");
			}
			else if(m_eType==ToolBarItemTypeE.button)
			{
				//Open Button Table Cell
				if(m_strTooltip != null && m_strTooltip!=string.Empty)
					output.Write("<td nowrap title=\"" + m_strTooltip + "\" style=\"");
				else
					output.Write("<td nowrap style=\"");
				output.Write((m_bEnabled ? strEnabledStyle : strDisabledStyle));
				if(!m_bVisible) output.Write(" display: none;");
				output.Write("\" class=\"");	
				output.Write((m_bEnabled ? strEnabledClass : strDisabledClass));			
				output.Write("\" State=\"");
				output.Write((m_bEnabled ? "Enabled" : "Disabled"));

				output.Write("\" onmousemove=\"ToolBar_Set_Focus('");
				output.Write(strUniqueID);
				output.Write("',this,true);\" onmouseout=\"ToolBar_Set_Focus('");
				output.Write(strUniqueID);
				output.Write("',this,false);\" id=\"");
				output.Write(strItemID + m_strId);
				output.Write("\" ");
				//if on client buttons use a blank statement otherwise it controls the behavior of the validation
				string strClick = string.Empty;
				if(m_strOnServerClick != null && m_strOnServerClick != string.Empty)
				{
					if(this.CausesValidation)
					{
						strClick = strValidationPostBackTrigger;
					}
					else
						strClick = strPostBackTrigger;
				}
				if(m_strOnClientClick != null && m_strOnClientClick != string.Empty)
					strClick = m_strOnClientClick + strClick;
				if(strClick != string.Empty)
				{
					output.Write("onclick=\"if(this.State=='Disabled')return;");
					output.Write(strClick);
					output.Write("\"");
				}
				output.WriteLine(">");

				//Render the image only when url and size are set
				if(m_strImageUrl != null && m_strImageUrl != string.Empty && m_strImageWidth != null && m_strImageWidth != string.Empty && m_strImageHeight != null && m_strImageHeight != string.Empty)
				{
					output.Write("<img align=\"left\" src=\"");
					output.Write(m_strImageUrl);	
					output.Write("\" width=\"");
					output.Write(m_strImageWidth);
					output.Write("\" height=\"");
					output.Write(m_strImageHeight);
					output.WriteLine("\">");
				}

				//Render the title only when it is set
				if(m_strTitle != null && m_strTitle != string.Empty)
				{
					output.Write("&nbsp;");
					output.WriteLine(m_strTitle);
				}	

				//Close button table cell
				output.Write("</td>");
			}
		}
	}
}
