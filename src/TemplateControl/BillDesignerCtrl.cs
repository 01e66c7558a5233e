/*
 * User control on which a template is designed. It keeps the element list and one tool per
 * DrawToolType. Left-button mouse events go to the active tool, which changes elements and reports
 * through events that the control re-raises with the element as sender. LoadTemplate takes a
 * template's elements and settings, and GetTemplate builds a new template from the current state.
 * A context menu offers field settings, delete, copy, paste, select all and template properties,
 * and the last mouse-down point of any button decides where pasted elements land.
 */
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

        #region 构造函数

        public BillDesignerCtrl()
        {
            InitializeComponent();
            // Replaced by LoadTemplate, which shares the template's own list.
            this.graphicsList = new BillTemplateItemList();

            // 顺序与 DrawToolType 一致。
            this.tools[(int)DrawToolType.Pointer] = new ToolPointer();
            this.tools[(int)DrawToolType.Rectangle] = new ToolRectangle();
            this.tools[(int)DrawToolType.CheckBoxRectangle] = new ToolCheckBoxRectangle();
            this.tools[(int)DrawToolType.ContinuousCell] = new ToolContinuous();
            this.tools[(int)DrawToolType.DiscontinuousCell] = new ToolDiscontinuous();
            this.tools[(int)DrawToolType.Picture] = new ToolDrawPicture();
            // Every slot must be filled before this loop, or it hits a null; the array length
            // comes from NumberOfDrawTools.
            foreach (Tool tool in this.tools)
            {
                tool.AddingNewDrawObject += new EventHandler(tool_AddingNewDrawObject);
                tool.SelectedChanged += new EventHandler(tool_SelectedChanged);
                tool.DrawObjectBoundChanged += new EventHandler(tool_DrawObjectBoundChanged);
            }
            // Double buffering keeps the frequent Refresh calls from flickering.
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// components owns the context menu, which becomes this control's own ContextMenuStrip.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.tspFieldSetting = new ToolStripMenuItem("Field settings", null, new EventHandler(tspFieldSetting_Click));
            this.tspDelItem = new ToolStripMenuItem("Delete", null, new EventHandler(tspDel_Click));
            this.tspCopyItem = new ToolStripMenuItem("Copy", null, new EventHandler(tspCopy_Click));
            this.tspPasteItem = new ToolStripMenuItem("Paste", null, new EventHandler(tspPaste_Click));
            this.tspSelectAll = new ToolStripMenuItem("Select all", null, new EventHandler(tspSelectAll_Click));
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tspTemplateProperty = new ToolStripMenuItem("Template properties", null, new EventHandler(tspTemplateProperty_Click));
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.tspFieldSetting,
                this.tspDelItem,
                this.tspCopyItem,
                this.tspPasteItem,
                this.tspSelectAll,
                this.toolStripSeparator1,
                this.tspTemplateProperty});
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.BackColor = Color.White;
        }

        #endregion
        #region 对象集合

        public enum DrawToolType
        {
            Pointer = 0,
            Rectangle,
            CheckBoxRectangle,
            ContinuousCell,
            DiscontinuousCell,
            Picture,
            /// <summary>
            /// Count sentinel, 6 here: it sizes the tools array, so it must stay last, and each
            /// member before it needs a tool in the constructor.
            /// </summary>
            NumberOfDrawTools
        };

        #endregion

        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem tspFieldSetting;
        private ToolStripMenuItem tspDelItem;
        private ToolStripMenuItem tspCopyItem;
        private ToolStripMenuItem tspPasteItem;
        private ToolStripMenuItem tspSelectAll;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tspTemplateProperty;

        #region 字段，属性
        BillTemplateItemList graphicsList = null;
        //The active drawing tool
        DrawToolType activeTool = DrawToolType.Pointer;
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
        /// 第一个选中的元素，没有选中时为 null。
        /// </summary>
        public BillTemplateItemBase FirstSelectedDrawObject
        {
            // The first selected element in list order, which is the most recently added among
            // them.
            get
            {
                foreach (BillTemplateItemBase obj in this.graphicsList.Selection)
                    return obj;
                return null;
            }
        }

        //打印纸的相应属性
        private float customPaperWidth;
        private float customPaperHeight;
        private System.Drawing.Printing.PaperKind kind;
        private int rawKind;

        /// <summary>
        /// Last mouse-down point, set for any button, so a paste chosen from the right-click menu
        /// lands where the menu was opened.
        /// </summary>
        [NonSerialized]
        private Point currentLocation;

        /// <summary>
        /// 复制的元素。
        /// </summary>
        private List<BillTemplateItemBase> copiedObjects = new List<BillTemplateItemBase>();

        //模板中预设的信息。
        private List<PreFillFieldInfo> preFillFieldInfos = new List<PreFillFieldInfo>();
        /// <summary>
        /// Filled by BillTemplate.DesignBill and copied into a new list by GetTemplate.
        /// </summary>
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
            this.OnDrawObjectBoundChanged(sender as BillTemplateItemBase);
        }

        /// <summary>
        /// 当集合中增加元素时，通知选中元素已改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tool_AddingNewDrawObject(object sender, System.EventArgs e)
        {
            // A newly added element is reported as a selection change.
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
            // Stretch makes the background fill the control whatever the image size.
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

        public void SetBound(RectangleF rect, BillTemplateItemBase obj)
        {
            // The element's SetBound result is ignored; the control repaints either way.
            obj.SetBound(rect);
            //repaint the device context with the current offsets.
            Refresh();
        }

        public void SetDirty()
        {
        }

        /// <summary>
        /// 元素移动后通知外部并重绘。
        /// </summary>
        public void BillPanle_Move(object sender, EventArgs e)
        {
            // Subscribed by BillTemplate.InitializeContainerPanel; sender is the moved element.
            this.OnDrawObjectBoundChanged(sender as BillTemplateItemBase);
            this.Refresh();
        }

        protected virtual void OnSelectedDrawObjectChanged(BillTemplateItemBase drawObject)
        {
            if (SelectedDrawObjectChanged != null)
                SelectedDrawObjectChanged(drawObject, EventArgs.Empty);
        }

        protected virtual void OnDrawObjectBoundChanged(BillTemplateItemBase drawObject)
        {
            if (DrawObjectBoundChanged != null)
                DrawObjectBoundChanged(drawObject, EventArgs.Empty);
        }

        /// <summary>
        /// 载入模板的元素、名称、类型、打印纸和背景。
        /// </summary>
        public void LoadTemplate(BillTemplate template)
        {
            // Shares the template's list rather than copying it, so designer edits act on the
            // template's elements; size is not read here because DesignBill sizes the control
            // before calling this.
            this.graphicsList = template.DrawObjectList;
            this.templateName = template.TemplateName;
            this.billCatalog = template.BillCatalog;
            this.kind = template.Kind;
            this.rawKind = template.RawKind;
            this.customPaperWidth = template.CustomPaperWidth;
            this.customPaperHeight = template.CustomPaperHeight;
            this.SetTemplateBgImage(template.BackgroundImage);
            this.Refresh();
            // Raised after the repaint.
            if (LoadedTemplate != null)
                LoadedTemplate(this, EventArgs.Empty);
        }

        /// <summary>
        /// 由设计器的内容生成单据模板，元素按域名放入 Fields。
        /// </summary>
        public BillTemplate GetTemplate()
        {
            BillTemplate template = new BillTemplate();
            // Template size is the control's current pixel size.
            template.Width = this.Width;
            template.Height = this.Height;
            template.TemplateName = this.templateName;
            template.BillCatalog = this.billCatalog;
            template.Kind = this.kind;
            template.RawKind = this.rawKind;
            template.CustomPaperWidth = this.customPaperWidth;
            template.CustomPaperHeight = this.customPaperHeight;
            template.BackgroundImage = this.BackgroundImage;
            template.DrawObjectList = this.graphicsList;
            // A copy, so later designer edits to the presets don't reach this template's list.
            template.PreFillFieldInfos = new List<PreFillFieldInfo>(this.preFillFieldInfos);
            // Groups elements by FieldName in list order. Example: two elements named Date give
            // Fields["Date"] holding both, and the one nearer index 0 supplies the value when
            // saving.
            for (int i = 0; i < this.graphicsList.Count; i++)
            {
                BillTemplateItemBase obj = this.graphicsList[i];
                if (string.IsNullOrEmpty(obj.FieldName))
                    continue;
                if (!template.Fields.ContainsKey(obj.FieldName))
                    template.Fields.Add(obj.FieldName, new List<BillTemplateItemBase>());
                template.Fields[obj.FieldName].Add(obj);
            }
            return template;
        }

        /// <summary>
        /// 删除选中的元素。
        /// </summary>
        public void DeleteSelect()
        {
            // Walks backward so RemoveAt shifts only indices already visited; a forward walk over
            // selected items at 1 and 2 would skip the second. It doesn't repaint; tspDel_Click
            // does.
            for (int i = this.graphicsList.Count - 1; i >= 0; i--)
                if (this.graphicsList[i].Selected)
                    this.graphicsList.RemoveAt(i);
        }

        /// <summary>
        /// 保存选中元素的副本。
        /// </summary>
        public void Copy()
        {
            // A new Copy replaces the previous one.
            this.copiedObjects.Clear();
            foreach (BillTemplateItemBase obj in this.graphicsList.Selection)
                this.copiedObjects.Add(obj.Clone());
        }

        /// <summary>
        /// 把复制的元素粘贴到最近一次按下鼠标的位置，并选中它们。
        /// </summary>
        public void Paste()
        {
            // With nothing to paste, the selection is left as it is.
            if (this.copiedObjects.Count == 0)
                return;
            for (int i = 0; i < this.graphicsList.Count; i++)
                this.graphicsList[i].SetSelected(false);

            // Offsets come from the first copied element, so the group keeps its layout and that
            // element lands at the mouse point. Example: copies at (100, 50) and (100, 80) with
            // the mouse at (200, 60) move by (100, 10) to (200, 60) and (200, 90).
            PointF origin = this.copiedObjects[0].GetBound().Location;
            foreach (BillTemplateItemBase obj in this.copiedObjects)
            {
                // copiedObjects is left as it is, so the same stored copies can be pasted again.
                BillTemplateItemBase copy = obj.CopyBillTemplateItem();
                copy.Move(this.currentLocation.X - origin.X, this.currentLocation.Y - origin.Y);
                copy.SetSelected(true);
                // Add inserts at index 0, so pasted elements end up on top, in reverse order of
                // copiedObjects.
                this.graphicsList.Add(copy);
            }
            this.Refresh();
        }

        /// <summary>
        /// 模板属性对话框：名称、类型、打印纸。
        /// </summary>
        public void SetTemplateOption()
        {
            using (Form dialog = new Form())
            {
                TextBox txtName = new TextBox();
                txtName.Text = this.templateName;
                TextBox txtCatalog = new TextBox();
                txtCatalog.Text = this.billCatalog;
                ComboBox cmbKind = new ComboBox();
                cmbKind.DropDownStyle = ComboBoxStyle.DropDownList;
                foreach (object paperKind in Enum.GetValues(typeof(System.Drawing.Printing.PaperKind)))
                    cmbKind.Items.Add(paperKind);
                // SelectedItem matches the boxed enum value by equality, preselecting the stored
                // kind.
                cmbKind.SelectedItem = this.kind;
                NumericUpDown numWidth = new NumericUpDown();
                NumericUpDown numHeight = new NumericUpDown();
                // Minimum stays at the default 0, so the stored paper size must lie between 0 and
                // 10000 when the dialog opens, or setting Value throws.
                numWidth.Maximum = numHeight.Maximum = 10000;
                numWidth.DecimalPlaces = numHeight.DecimalPlaces = 2;
                numWidth.Value = (decimal)this.customPaperWidth;
                numHeight.Value = (decimal)this.customPaperHeight;

                Control[] fields = new Control[] { txtName, txtCatalog, cmbKind, numWidth, numHeight };
                string[] labels = new string[] { "Template name", "Catalog", "Paper kind", "Paper width", "Paper height" };
                for (int i = 0; i < fields.Length; i++)
                {
                    Label label = new Label();
                    label.Text = labels[i];
                    // Row i sits at y = 10 + 30i; the fifth field ends at 10 + 120 + 23 = 153,
                    // above the buttons at 165.
                    label.SetBounds(10, 13 + i * 30, 100, 20);
                    fields[i].SetBounds(110, 10 + i * 30, 170, 23);
                    dialog.Controls.Add(label);
                    dialog.Controls.Add(fields[i]);
                }

                Button btnOK = new Button();
                btnOK.Text = "OK";
                btnOK.DialogResult = DialogResult.OK;
                btnOK.SetBounds(110, 165, 80, 25);
                Button btnCancel = new Button();
                btnCancel.Text = "Cancel";
                btnCancel.DialogResult = DialogResult.Cancel;
                btnCancel.SetBounds(200, 165, 80, 25);
                dialog.Controls.Add(btnOK);
                dialog.Controls.Add(btnCancel);
                dialog.AcceptButton = btnOK;
                dialog.CancelButton = btnCancel;
                dialog.Text = "Template properties";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ClientSize = new Size(290, 200);

                // Cancel leaves every setting unchanged; OK takes all five, with the sizes
                // converted from decimal to float.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.templateName = txtName.Text;
                    this.billCatalog = txtCatalog.Text;
                    this.kind = (System.Drawing.Printing.PaperKind)cmbKind.SelectedItem;
                    this.customPaperWidth = (float)numWidth.Value;
                    this.customPaperHeight = (float)numHeight.Value;
                }
            }
        }

        #endregion

        #region  事件
        public event EventHandler LoadedTemplate;

        public event EventHandler SelectedDrawObjectChanged;

        public event EventHandler DrawObjectBoundChanged;
        #endregion

        #region 绘制和鼠标

        /// <summary>
        /// 从最后一个元素画起，索引0（最新的元素）在最上层。
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = this.graphicsList.Count - 1; i >= 0; i--)
                this.graphicsList[i].Draw(e.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Recorded before the button check so a right click also sets the paste point.
            this.currentLocation = e.Location;
            // Only the left button reaches the tool; the Graphics is created per event and
            // disposed right after.
            if (e.Button == MouseButtons.Left)
                using (Graphics g = this.CreateGraphics())
                    this.tools[(int)this.activeTool].OnMouseDown(this, e, g);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
                using (Graphics g = this.CreateGraphics())
                    this.tools[(int)this.activeTool].OnMouseMove(this, e, g);
        }

        /// <summary>
        /// 工具先处理，MouseUp 事件的处理程序看到的是工具处理后的状态（如恢复为指针工具）。
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                this.tools[(int)this.activeTool].OnMouseUp(this, e);
            base.OnMouseUp(e);
        }

        #endregion

        #region 设计器右键菜单事件
        private void tspFieldSetting_Click(object sender, EventArgs e)
        {
            // Edits the first selected element in place through a PropertyGrid, which applies
            // changes as they are made; the Close button doubles as CancelButton so Esc closes
            // too.
            BillTemplateItemBase obj = this.FirstSelectedDrawObject;
            if (obj == null)
                return;
            using (Form dialog = new Form())
            {
                PropertyGrid grid = new PropertyGrid();
                grid.Dock = DockStyle.Fill;
                grid.SelectedObject = obj;
                Button btnClose = new Button();
                btnClose.Text = "Close";
                btnClose.Dock = DockStyle.Bottom;
                btnClose.DialogResult = DialogResult.OK;
                dialog.Controls.Add(grid);
                dialog.Controls.Add(btnClose);
                dialog.CancelButton = btnClose;
                dialog.ClientSize = new Size(360, 640);
                dialog.Text = "Field settings";
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ShowDialog(this);
            }
            // Repaints so edited properties show.
            this.Refresh();
        }

        private void tspSelectAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.graphicsList.Count; i++)
                this.graphicsList[i].SetSelected(true);
            this.Refresh();
        }

        private void tspTemplateProperty_Click(object sender, EventArgs e)
        {
            SetTemplateOption();
        }

        private void tspDel_Click(object sender, EventArgs e)
        {
            DeleteSelect();
            this.Refresh();
        }

        private void tspCopy_Click(object sender, EventArgs e)
        {
            Copy();
        }

        private void tspPaste_Click(object sender, EventArgs e)
        {
            Paste();
        }
        #endregion


    }
}
