using System.Drawing;
using System.Windows.Forms;

namespace BillTemplateTools.TemplateControl
{
    /// <summary>
    /// BackGroundPanel 中的可滚动面板。
    /// </summary>
    public class BackGroundScrollPanel : Panel
    {
        /// <summary>
        /// 滚动范围（即 AutoScrollMinSize）。
        /// </summary>
        public Size AutoScrollMaxSize
        {
            get { return this.AutoScrollMinSize; }
            set { this.AutoScrollMinSize = value; }
        }
    }
}
