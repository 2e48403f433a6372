/*
 * Builds the designer preview for a DynamicFormTable by clearing its child controls and rendering
 * the table into an in-memory string.
 */
namespace DalteRia.Toolkit.Web.Design {
	using System.IO;
	using System.Web.UI;
	using System.Web.UI.Design;

	/// <summary>
	/// Renders the dynamic form table at design time
	/// </summary>
	public class DynamicFormTableDesign : ControlDesigner {

		public DynamicFormTableDesign() {
		}

		public override string GetDesignTimeHtml() {
			DynamicFormTable table = (DynamicFormTable) Component;
			StringWriter sw = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(sw);

			// With no controls, the table's EnsureChildControls rebuilds the fields from its group
			// during rendering.
			table.Controls.Clear();
			table.RenderControl(writer);

			writer.Close();
			sw.Close();

			string s = sw.ToString();
			return s;
		}
	}
}
