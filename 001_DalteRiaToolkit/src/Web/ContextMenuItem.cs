/*
 * Holds the data for one pop-up menu entry: an id, display text, image URL, visibility flag,
 * command name, tooltip and a script string. Each property reads and writes its own field with no
 * checks, so whatever is assigned, null included, comes back unchanged. The
 * ExpandableObjectConverter attribute lets a property grid expand an item into its separate
 * properties, and NotifyParentProperty on most properties has the designer refresh the owning
 * control when one changes.
 */
using System;
using System.ComponentModel;

namespace DalteRia.Toolkit.Web
{
	/// <summary>
	/// ContextMenuItem instances are used to specify menu items for the 
	/// <see cref="ContextMenu"/> control.
	/// </summary>
	/// <example>
	/// This is the declaration for a sample 
	/// <see cref="ContextMenu"/> that has two sample menu items (note
	/// how <see cref="ContextMenu"/> has a child element called 
	/// &lt;Items&gt; that has multiple children called
	/// &lt;MenuItem&gt;):
	/// <code>
	/// <![CDATA[
	///  <r1:contextmenu id="contextMenu1" runat="server">
	///   <items>
	///        <menuitem id=MenuItem1 text=Homepage 
	///				  tooltip='Go to the homepage' 
	///				  javascriptcommand='location="http://www.example.com";'>
	///        </menuitem>
	///        <menuitem id=MenuItem2 text=Help 
	///				  tooltip='Online help section' 
	///				  javascriptcommand='location="help/help.aspx";'>
	///        </menuitem>
	///   </items>
	///  </r1:contextmenu>
	/// ]]>
	/// </code>
	/// </example>	
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ContextMenuItem
	{
		/// <summary>
		/// Starts true, so a new item is shown until turned off; this matches DefaultValue(true) on
		/// Visible.
		/// </summary>
		private bool m_bVisible = true;
		/// <summary>
		/// These strings stay null until assigned, because DefaultValue("") on the properties only
		/// describes a default to designers and never sets the field.
		/// </summary>
		private String m_strId;
		private String m_strText;
		private String m_strCommandName;
		private String m_strJavaScriptCommand;
		private String m_strTooltip;
		private String m_strImageURL;

		/// <summary>
		/// Default contructor
		/// </summary>
		public ContextMenuItem()
		{			
		}
		/// <summary>
		/// Contructor with parameters to explicitly set when using code.
		/// </summary>
		public ContextMenuItem(String strId, String strText, String strCommandName, String strJavaScriptCommand, String strTooltip)
		{
			// Sets every field except the image URL and visibility, which keep null and true; the
			// designer builds its preview items this way, with empty strings for everything but
			// the text.
			m_strId = strId;
			m_strText = strText;
			m_strCommandName = strCommandName;
			m_strJavaScriptCommand = strJavaScriptCommand;
			m_strTooltip = strTooltip;
		}

		/// <summary>
		/// Unique (within the ContextMenuItem's collection) identifier for 
		/// the menu item. This is useful in case users need to access the 
		/// elements from code behind (using their ID)
		/// </summary>
		[
		NotifyParentProperty(true),
			Category("Behavior"),
			DefaultValue(""),
			Description("Unique id for this menu item")
		]
		public String Id
		{
			get
			{
				return m_strId;
			}
			set
			{
				// No uniqueness check is made, so two items in one collection can share an id.
				m_strId = value;
			}
		}
		/// <summary>
		/// Text of the menu item
		/// </summary>		
		[
		NotifyParentProperty(true),
			Category("Appearance"),
			DefaultValue(""),
			Description("Text of the menu item")
		]
		public String Text
		{
			get
			{
				return m_strText;
			}
			set
			{
				// Stored as given; null and empty text are both accepted.
				m_strText = value;
			}
		}
		/// <summary>
		/// Image URL of the menu item
		/// </summary>
		[
		NotifyParentProperty(true), 
			Category("Appearance"), 
			DefaultValue(""), 
			Description("Url of the image of the menu item")
		]
		public String ImageURL
		{
			get
			{
				return m_strImageURL;
			}
			set
			{
				// The URL is kept as a plain string and never checked or resolved.
				m_strImageURL = value;
			}
		}
		/// <summary>
		/// Boolean indicating if the item should be visible or not
		/// </summary>
		/// <remarks>
		/// The main application for this attribute is to predefine a large
		/// collection of menu items and make them visible or not depending on 
		/// application requirements. 
		/// Another approach would be to conditionally create <see cref="ContextMenuItem"/> 
		/// elements inside the <see cref="ContextMenu"/>'s Items collection.
		/// </remarks>
		[
		NotifyParentProperty(true), 
			Category("Appearance"), 
			DefaultValue(true), 
			Description("Indicates if the item will be displayed or not")
		]
		public bool Visible
		{
			get
			{
				return m_bVisible;
			}
			set
			{
				// Only records the flag; hiding the item is left to the code that reads it.
				m_bVisible = value;
			}
		}

		/// <summary>
		/// CommandName of the menu item
		/// </summary>
		/// <remarks>
		/// This is an arbitrary string that can be set and accessed (after a 
		/// RaiseClick) when the user clicks on the <see cref="ContextMenu"/> 
		/// control.
		/// </remarks>
		[
		NotifyParentProperty(true), 
			Category("Behavior"), 
			Description("Command name to associate with the menu item"),
			DefaultValue("")
		]
		public String CommandName
		{
			get
			{
				return m_strCommandName;
			}
			set
			{
				// Stored without any effect here; the value only matters to code that reads it
				// after a click.
				m_strCommandName = value;
			}
		}
		/// <summary>
		/// Menu item tooltip
		/// </summary>
		[
		NotifyParentProperty(true), 
			Category("Behavior"), 
			Description("The tooltip for the menu item"),
			DefaultValue("")
		]
		public String Tooltip
		{
			get
			{
				return m_strTooltip;
			}
			set
			{
				// Kept verbatim, with no encoding applied.
				m_strTooltip = value;
			}
		}
		/// <summary>
		/// Javascript to associate with the menu item
		/// </summary>
		/// <remarks>
		///		This is a convenient property when there is no postback associated
		///		with every selection
		/// </remarks>
		[
		Category("Behavior"), 
			Description("Javascript code to associate with the menu item"),
			DefaultValue("")
		]
		public String JavaScriptCommand
		{
			// Unlike the other properties, this one has no NotifyParentProperty attribute, so the
			// designer does not refresh the parent when it changes.
			get
			{
				return m_strJavaScriptCommand;
			}
			set
			{
				// The script is stored verbatim; nothing escapes or checks it.
				m_strJavaScriptCommand = value;
			}
		}
	}
}
