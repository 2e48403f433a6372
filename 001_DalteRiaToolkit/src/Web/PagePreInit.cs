using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DalteRia.Toolkit.Web {
    public class PagePreInit : Page {
        public override Control FindControl(string id) {
            Control ctlFind;
            if(string.Compare(this.ID,id,true) == 0) {
                ctlFind = this;
            } else {
                if(Master == null) {
                    ctlFind = base.FindControl(id);
                } else {
                    ctlFind = Master.FindControl(id);
                    if(ctlFind == null) {
                        ctlFind = WebUtil.FindControlUsingID(Master.Controls,id);
                    }
                }
            }
            return ctlFind;
        }
    }
}
