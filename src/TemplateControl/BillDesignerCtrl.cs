using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using BillTemplateTools.TemplateControl;
using BillTemplateTools.HelpLib;

namespace BillTemplateTools.TemplateControl
{
    public partial class BillDesignerCtrl : UserControl
    {
        private IContainer components;
        #region 对象集合

        /// <summary>
        /// NumberOfDrawTools must stay last. It sets the size of the tools array, and each tool's
        /// value is its index in that array.
        /// </summary>
        public enum DrawToolType
        {
            Pointer = 0,
            Rectangle,
            CheckBoxRectangle,
            ContinuousCell,
            DiscontinuousCell,
            Picture,
            NumberOfDrawTools
        };

        #endregion

        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem tspFieldSetting;
        private ToolStripMenuItem tspDelItem;
        private ToolStripMenuItem tspCopyItem;
        private ToolStripMenuItem tspPasterItem;
        private ToolStripMenuItem tspSelectAll;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tspTemplateProperty;

        #region 字段，属性
        //The active drawing tool
        BillTemplateItemList graphicsList = null;
        /// <summary>
        /// new DrawToolType() is 0, which is Pointer.
        /// </summary>
        DrawToolType activeTool = new DrawToolType();
        Tool[] tools = new Tool[(int)DrawToolType.NumberOfDrawTools];

        string templateName;
        string billCatalog;

        #region 存储在单据模板中的值
        public DrawToolType ActiveTool
        {
            get { return activeTool; }
            set { activeTool = value; }
        }

        /// <summary>
        /// 模板项目集合，改集合目前用来保存模板上的元素。
        /// </summary>
        public BillTemplateItemList GraphicsList
        {
            get { return graphicsList; }
            set { graphicsList = value; }
        }

        /// <summary>
        /// 模板名称设置
        /// </summary>
        public string TemplateName
        {
            get { return templateName; }
            set { templateName = value; }
        }

        /// <summary>
        /// 模板类型设置
        /// </summary>
        public string BillCatalog
        {
            get { return billCatalog; }
            set { billCatalog = value; }
        }

        /// <summary>
        /// A get-only auto property, so it can only be set in a constructor.
        /// </summary>
        public BillTemplateItemBase FirstSelectedDrawObject { get; }

        //打印纸的相应属性
        private float customPaperWidth;
        private float customPaperHeight;
        private System.Drawing.Printing.PaperKind kind;
        private int rawKind;

        [NonSerialized]
        private Point currentLocation;

        //模板中预设的信息。
        private List<PreFillFieldInfo> preFillFieldInfos = new List<PreFillFieldInfo>();
        public List<PreFillFieldInfo> PreFillFieldInfos
        {
            get { return preFillFieldInfos; }
        }

        /// <summary>
        /// 单据都在一个数据库中，源数据库的连接信息
        /// </summary>
        private System.Data.Common.DbConnection baseInfoConn;
        /// <summary>
        /// 单据都在一个数据库中，应用程序数据库源数据库的的连接信息
        /// </summary>
        public System.Data.Common.DbConnection BaseInfoConn
        {
            get { return baseInfoConn; }
            set { baseInfoConn = value; }
        }
        #endregion
        #endregion

        #region 自定义方法
        /// <summary>
        /// 元素边界改变时，通知外部
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tool_DrawObjectBoundChanged(object sender, System.EventArgs e)
        {
            // Forwards the tool event with the item as sender. If the sender is not a
            // BillTemplateItemBase, null is passed on.
            this.OnDrawObjectBoundChanged(sender as BillTemplateItemBase);
        }

        /// <summary>
        /// 当集合中增加元素时，通知选中元素已改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tool_AddingNewDrawObject(object sender, System.EventArgs e)
        {
            // Adding an item counts as a selection change, so listeners refresh the selected item.
            this.OnSelectedDrawObjectChanged(sender as BillTemplateItemBase);
        }
        /// <summary>
        /// 当元素选中改变时，
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tool_SelectedChanged(object sender, System.EventArgs e)
        {
            this.OnSelectedDrawObjectChanged(sender as BillTemplateItemBase);
        }

        public void SetTemplateBgImage(Image image)
        {
            this.BackgroundImage = image;
            // The background image is stretched to fill the whole control, whatever the image's
            // aspect ratio.
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }

        public void SetTemplateName(string templateName)
        {
            this.templateName = templateName;
        }

        public void SetTemplateCatalog(string templateCatalog)
        {
            this.billCatalog = templateCatalog;
        }

        /// <summary>
        /// Refreshes right after the item takes the new bounds, even when SetBound returns false.
        /// </summary>
        public void SetBound(RectangleF rect, BillTemplateItemBase obj)
        {
            obj.SetBound(rect);
            //repaint the device context with the current offsets.
            Refresh();
        }

        public void SetDirty()
        {
        }

        #endregion

        #region  事件
        public event EventHandler LoadedTemplate;

        public event EventHandler SelectedDrawObjectChanged;

        public event EventHandler DrawObjectBoundChanged;
        #endregion

        #region 设计器右键菜单事件
        private void tspTemplateProperty_Click(object sender, EventArgs e)
        {
            SetTemplateOption();
        }

        private void tspDel_Click(object sender, EventArgs e)
        {
            DeleteSelect();
            // The control is repainted so deleted items disappear at once.
            this.Refresh();
        }

        private void tspCopy_Click(object sender, EventArgs e)
        {
            Copy();
        }

        private void tspPaster_Click(object sender, EventArgs e)
        {
            Paste();
        }
        #endregion


    }
}
