using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace DalteRia.Toolkit.Window {
	
	/// <summary> ToolBar to implement disabled images. </summary>
	public class ToolBarExt : ToolBar {

		//## Data.
		
		/// <summary>Container. </summary>
		private System.ComponentModel.Container components = null;
		
		//## Public entry points.
		
		public ToolBarExt() {
			InitializeComponent();
		}

		//## Geometry.
		
		/// <summary> Invoked when this component is disposed. </summary>
		/// <param name="bDisposing">Is this object is disposed?</param>
		protected override void Dispose(bool bDisposing ) {
			if (bDisposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(bDisposing);
		}

		/// <summary> Initializes the component designer. </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

		//## Toolbar implementation.
		
		/// <summary> Call the base control windows procedure. </summary>
		/// <param name="msg">Call the base control windows procedure.</param>
		protected override void WndProc(ref Message msg) {

			//## Call the base window procedure.
			
			base.WndProc(ref msg);
			
			//## Check if it's a paint message.
			
			if (msg.Msg == 0xF) {
				Graphics	graph;
				
				graph =	CreateGraphics();
				foreach (ToolBarButton tb in this.Buttons) {
					if ((!tb.Enabled) && (tb.Visible) && (tb.Style == ToolBarButtonStyle.PushButton) && (tb.ImageIndex != -1)) {
						ImageList	imgList;
						
						imgList =	tb.Parent.ImageList;
						if (imgList != null) {
							int		iIdx;
							
							iIdx =	tb.ImageIndex + imgList.Images.Count / 2;
							if (iIdx < imgList.Images.Count) {
								Image	img;
								
								img =	imgList.Images[iIdx];
								graph.DrawImage(img, tb.Rectangle.X + 4, tb.Rectangle.Y + 3);
							}
						}
					}
				}
				graph.Dispose();
			}
		}
	}
}
