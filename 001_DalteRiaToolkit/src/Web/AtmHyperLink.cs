/*
 * Hyperlink whose link text comes from an attached atom. The AtmControlUtil helper built in the
 * constructor stores the atom name and the application and supplies the atom text. FormattedText,
 * stored in view state, overrides that text whenever it is non-empty. Because Text is overridden
 * rather than hidden, the HyperLink base picks up the computed text without extra rendering code.
 * Only the text is derived here; the other HyperLink properties are not overridden.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DalteRia.Toolkit.Web
{
	[
		ToolboxData("<{0}:AtmHyperLink runat=server></{0}:AtmHyperLink>")
	]
	public class AtmHyperLink : System.Web.UI.WebControls.HyperLink, 
							AtmControlUtil.IAtmControl
	{
		//Fields
		protected AtmControlUtil m_atmControlUtil;
		
		//Constructors	
		public AtmHyperLink() : base()
		{
			m_atmControlUtil = new AtmControlUtil(this, true);
		}

		//Methods
		public override void Dispose()
		{
			if(m_atmControlUtil != null)
			{
				m_atmControlUtil.Dispose();
			}
			base.Dispose();
		}
		public void DalteRiaReInit()
		{
		}
		public void DalteRiaReset()
		{
		}
		protected override void LoadViewState(Object savedState) 
		{
			//ViewState holds the FormattedText property : call the base implementation
			base.LoadViewState(savedState);
		}
		/// <summary>
		/// Virtual so derived controls can add work; the notification itself is delegated to the
		/// helper when one is present.
		/// </summary>
		public virtual void TriggerComponentChange()
		{
			if(m_atmControlUtil != null)
			{
				m_atmControlUtil.TriggerComponentChange();
			}
		}

		//Persistent Properties
		[
			Bindable(true), 
			Category("Data"), 
			DefaultValue(""), 
			Description("Full name of the atom attached to the hyperlink"),
			Editor(typeof(AtmControlUtil.AtmControlEditor), typeof(System.Drawing.Design.UITypeEditor)), 
			DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ), 
			PersistenceMode(PersistenceMode.Attribute), 
			Browsable(true)
		]
		public AtmFullName AtomFullName
		{
			get { return m_atmControlUtil.AtomFullName; }
			// The atom name is held by the helper, not in this control's view state; the designer
			// writes it as a tag attribute.
			set { m_atmControlUtil.AtomFullName = value; }
		}

		//Non-Serialized Properties
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
			Browsable(false)
		]
		public Application Application  
		{
			get { return m_atmControlUtil.Application; }
		}
		[
			Bindable(false), 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
			PersistenceMode(PersistenceMode.InnerDefaultProperty), 
			Browsable(false)
		]
		public override string Text 
		{
			//If the FormattedText property is empty, then return the AtomText
			get 
			{
				String formattedText = FormattedText;
				return ((formattedText != null && formattedText.Length != 0)?formattedText:(m_atmControlUtil.AtomText));
			}
			set 
			{
				// Setting Text throws, including from markup or data binding; use FormattedText
				// for a fixed caption.
				throw new NotSupportedException();
			}
		}

		[
			Bindable(true), 
			Category("Appearance"), 
			DefaultValue(""), 
			Description("Formatted atom text")
		]
		public string FormattedText
		{
			get 
			{
				Object viewStateElt = ViewState["FormattedText"];
				return ((viewStateElt != null)?((String)viewStateElt):(""));
			}
			set 
			{
				ViewState["FormattedText"] = value;
			}
		}
	}
}
