using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DalteRia.Toolkit.Web {
    public class PagePreInit : Page {
        bool m_bFinding;

        public override Control FindControl(string id) {
            Control ctlFind;
            if(m_bFinding) {
                // Mono's master page asks its page back for an ID it lacks: the page's own
                // search answers, so the lookup ends.
                return base.FindControl(id);
            }
            m_bFinding = true;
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
            m_bFinding = false;
            return ctlFind;
        }
    }
}
