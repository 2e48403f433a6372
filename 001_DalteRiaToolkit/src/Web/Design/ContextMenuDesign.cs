/*
 * Builds the HTML preview of the pop-up menu for the page designer. GetDesignTimeHtml adds
 * temporary items to the menu and renders the whole control once so it creates its child controls.
 * It then takes the table from the first child, colours one row with the rollover colour and
 * renders only that table into a fresh writer. Afterwards it removes the temporary items, so the
 * Items collection ends as it began.
 */
using System;
using System.Drawing.Design;
using System.Web.UI.Design;

namespace DalteRia.Toolkit.Web.Design
{
	/// <summary>
	/// Design-time renderer for the ContextMenu control.
	/// </summary>
	public class ContextMenuDesign	: ControlDesigner
	{
		public ContextMenuDesign()
		{

		}

		public override String GetDesignTimeHtml()
		{
			ContextMenu contextMenu;
			ContextMenuItem menuItem;
			System.IO.StringWriter stringWriter;
			System.Web.UI.HtmlTextWriter htmlWriter;
			System.Web.UI.WebControls.Table table;
			System.Web.UI.WebControls.TableRow row;
			String rtnStr;
			// Index 1 makes the highlighted entry second. With no items, the menu gets five "Item"
			// entries plus "Selected Item" at position 1, six in all.
			int nSelectedItem = 1;
			int nOldItemsCount;

			// Access the component, with which the designer is created.
			contextMenu = (ContextMenu) Component;

			// Remember how many items we had
			nOldItemsCount = contextMenu.Items.Count;

			// If we got none, create some default ones
			if(nOldItemsCount == 0)
			{
				contextMenu.Items.Clear();
				for(int i = 0; i < 5; i ++)
				{
					ContextMenuItem m = new ContextMenuItem("", "Item", "", "", "");
					contextMenu.Items.Add(m);
				}
			}
			// Add a selected item
			menuItem = new ContextMenuItem("", "Selected Item", "", "", "");
			// Inserted at the same index that Rows[nSelectedItem] uses later, so the highlighted
			// row is this item.
			contextMenu.Items.AddAt(nSelectedItem, menuItem);
			// Create a standard Html Text Writer, using 
			// a StringWriter.
			
			stringWriter = new System.IO.StringWriter();
			htmlWriter = new System.Web.UI.HtmlTextWriter(stringWriter);

			// Clear all controls in the menu, 
			// so repeated creations will not add multiple content.
			contextMenu.Controls.Clear();

			// Render the ContextMenu into the html writer
			// and close both the html writer and the 
			// stream writer.
			contextMenu.RenderControl(htmlWriter);
			// This first render's text is thrown away; it is needed only so the control builds the
			// child table read below.
			htmlWriter.Close();
			stringWriter.Close();

			// Expects the first child of the first child to be the Table; the cast throws if the
			// rendered structure differs.
			table = (System.Web.UI.WebControls.Table) contextMenu.Controls[0].Controls[0];
			row = table.Rows[nSelectedItem];
			row.BackColor = contextMenu.RolloverColor;

			// Create new stream and HtmlTextWriter objects that will
			// use the Table to create the final HTML.
			stringWriter = new System.IO.StringWriter();
			// Sends the reused writer to a new StringWriter, so the result holds only the table
			// markup and not the first render.
			htmlWriter.InnerWriter = stringWriter;
			table.RenderControl(htmlWriter);

			// Restores the original list: it clears the defaults, or else removes only the
			// inserted item, so 3 items become 4 for rendering and then 3 again.
			if(nOldItemsCount == 0)
				contextMenu.Items.Clear();
			else
				contextMenu.Items.RemoveAt(nSelectedItem);

			// Get the result of the rendering process from 
			// the Stream Writer, then store it in a variable
			// so we can see it in the debugger, then return it.
			rtnStr = stringWriter.ToString();
			return rtnStr;
		}
	}
}
