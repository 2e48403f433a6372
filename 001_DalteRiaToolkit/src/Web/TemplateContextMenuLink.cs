/*
 * Each instantiation creates a new ContextMenuLink, gives it the stored image URL and context menu
 * name, and adds it to the container's controls.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DalteRia.Toolkit.Web {
    /// <summary>
    /// Template that instantiates a ContextMenuLink.
    /// </summary>
    public class TemplateContextMenuLink : ITemplate {
        private string m_strImageUrl;
        private string m_strContextMenu;

        public TemplateContextMenuLink(string strImageUrl, string strContextMenu) {
            m_strImageUrl    = strImageUrl;
            m_strContextMenu = strContextMenu;
        }

        public string ImageUrl {
            get { return m_strImageUrl; }
            set { m_strImageUrl = value; }
        }

        public string ContextMenu {
            get { return m_strContextMenu; }
            set { m_strContextMenu = value; }
        }
        
        /// <summary>
        /// The fields are read when the template is instantiated, so changing ImageUrl or
        /// ContextMenu affects only links created afterwards.
        /// </summary>
        void ITemplate.InstantiateIn(Control container) {
            ContextMenuLink cml = new ContextMenuLink();
            cml.ImageUrl           = m_strImageUrl;
            cml.ContextMenuToOpen  = m_strContextMenu;
            container.Controls.Add(cml);
        }
    }
}
