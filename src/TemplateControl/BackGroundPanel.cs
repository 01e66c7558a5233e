/*
 * A user control filled by one docked, auto-scrolling Panel1; the form and the tests clear Panel1
 * and put the designer or the entry controls inside.
 */
using System.Windows.Forms;

namespace BillTemplateTools.TemplateControl
{
    /// <summary>
    /// 单据的背景容器控件，Panel1 充满整个控件并可滚动。
    /// </summary>
    public class BackGroundPanel : UserControl
    {
        private Panel panel1;

        public BackGroundPanel()
        {
            this.panel1 = new Panel();
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.AutoScroll = true;
            this.Controls.Add(this.panel1);
        }

        /// <summary>
        /// 承载设计器或录入控件的面板。
        /// </summary>
        public Panel Panel1
        {
            get { return panel1; }
        }
    }
}
