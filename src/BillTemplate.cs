using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Runtime.Serialization;
using BillTemplateTools.TemplateControl;
using BillTemplateTools.HelpLib;
using System.Drawing;

namespace BillTemplateTools
{
    [Serializable]
    public partial class BillTemplate : ISerializable
    {
        /// <summary>
        /// Width and height are the template size used to size the designer control.
        /// InitializeContainerPanel multiplies them by the scale and rounds them to a pixel Size.
        /// </summary>
        private string templateName;
        private float width;
        private float height;
        private Image backgroundImage;
        private int backgroundImageAlign;
        private string billCatalog;

        //保存单据模板中所有对象的列表，提供比较简便的访问和设置单据模板对象的方式
        private BillTemplateItemList drawObjectList = null;

        //按域名保存模板中的元素
        private Dictionary<string, List<BillTemplateItemBase>> htFields;

        /// <summary>
        /// 模板中预置字段的信息。
        /// </summary>
        private List<PreFillFieldInfo> preFillFieldInfos = null;


        //一下四个属性为打印纸的相应属性
        private float customPaperWidth = 0f;
        private float customPaperHeight = 0f;
        private System.Drawing.Printing.PaperKind kind;
        /// <summary>
        /// Defaults to 4. This value is kept apart from Kind and is not derived from it here.
        /// </summary>
        private int rawKind = 4;

        /// <summary>
        /// The fields marked NonSerialized hold runtime UI state and cached data. After
        /// deserialization they are back at their defaults (null or false), and the lazy loaders
        /// fill them again.
        /// </summary>
        [NonSerialized]
        private Control currentFocesControl;
        [NonSerialized]
        private TextBox preFocesControl;
        [NonSerialized]
        private Dictionary<string, System.Data.DataTable> sameRowIDDataTables;
        [NonSerialized]
        private List<string> billNoLists;
        [NonSerialized]
        private Dictionary<string, string[]> nonSameRowIDFieldAutoCompleteSource;
        [NonSerialized]
        private bool isLoadedNonSameRowIDDatas;
        [NonSerialized]
        private bool isLoadedSameRowIDDatas;
        [NonSerialized]
        private bool isLoadedBillNoLists;
        [NonSerialized]
        private bool isPreView;
        /// <summary>
        /// NonSerialized has no effect on a static field. This flag is shared by every template in
        /// the process, so AbortAutoSameID and EnableAutoSameID on any instance change it for all
        /// of them.
        /// </summary>
        [NonSerialized]
        public static bool UseSameRowFill;

        #region 字段属性
        public float CustomPaperWidth
        {
            get { return customPaperWidth; }
            set { customPaperWidth = value; }
        }
        public float CustomPaperHeight
        {
            get { return customPaperHeight; }
            set { customPaperHeight = value; }
        }
        public System.Drawing.Printing.PaperKind Kind
        {
            get { return kind; }
            set { kind = value; }
        }
        public int RawKind
        {
            get { return rawKind; }
            set { rawKind = value; }
        }
        public BillTemplateItemList DrawObjectList
        {
            get { return drawObjectList; }
            set { drawObjectList = value; }
        }
        public string BillCatalog
        {
            get { return billCatalog; }
            set { billCatalog = value;}
        }
        public string TemplateName
        {
            get { return templateName; }
            set { templateName = value; }
        }
        public float Width
        {
            get { return width; }
            set { width = value; }
        }
        public float Height
        {
            get { return height; }
            set { height = value; }
        }
        public Image BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value; }
        }
        public int BackgroundImageAlign
        {
            get { return backgroundImageAlign; }
            set { backgroundImageAlign = value; }
        }
        /// <summary>
        /// Created on first access, so callers never get null. This also holds after
        /// deserialization, even if the dictionary was never created.
        /// </summary>
        public Dictionary<string, List<BillTemplateItemBase>> Fields
        {
            get { if (htFields == null) htFields = new Dictionary<string, List<BillTemplateItemBase>>(); return htFields; }
        }
        public Dictionary<string, System.Data.DataTable> SameRowIDDatas
        {
            // The first read loads the data and sets the flag. Later reads return the cached
            // tables without reloading them.
            get { if (isLoadedSameRowIDDatas == false) LoadSameRowIDDatas(); return sameRowIDDataTables; }
        }
        public Dictionary<string, string[]> NonSameRowIDDatas
        {
            // Loads through Load() the first time, then returns the cached auto-complete source
            // for each field.
            get { if (isLoadedNonSameRowIDDatas == false) Load(); return nonSameRowIDFieldAutoCompleteSource; }
        }
        public int ValueModifyID
        {
            get { return valueModifyID; }
        }
        /// <summary>
        /// 模板内预置字段的抓取信息。
        /// </summary>
        public List<PreFillFieldInfo> PreFillFieldInfos
        {
            // This property is write-only. The list is read only inside the class.
            set { preFillFieldInfos = value; }
        }
        public string DBName
        {
            // The database name is the template name, so renaming the template changes which
            // database is used.
            get { return templateName; }//数据库名称即为模板名称
        }
        public event EventHandler LoadedAutoCompleteDatas;

        public event EventHandler BillTemplateItemBaseMoved;

        int paperDirection = 1;
        public int PaperDirection
        {
            get { return paperDirection; }
            set { paperDirection = value; }
        }

        /// <summary>
        /// Read from the current config when the object is constructed. Deserialization does not
        /// run field initializers, so after deserialization this field is null and
        /// CustomerNameField will throw.
        /// </summary>
        [NonSerialized]
        private BillConfig myConfig = HelpLib.BillConfig.CurrentConfig;
        public string CustomerNameField
        {
            get 
            {
                return this.myConfig.CustomerNameField; 
            }
        }

        /// <summary>
        /// This sets a static flag, so it turns off same-row auto-fill for every template, not only
        /// this one.
        /// </summary>
        public void AbortAutoSameID()
        {
            BillTemplate.UseSameRowFill = false;
        }

        public void EnableAutoSameID()
        {
            BillTemplate.UseSameRowFill = true;
        }

        #endregion

        #region 事件
        private void tsmMoveToLeft_Click(object sender, EventArgs e)
        {
            // The codes passed to MoveItem are 1 = left, 2 = right, 3 = up, 4 = bottom.
            MoveItem(sender, 1);
        }
        private void tsmMoveToRight_Click(object sender, EventArgs e)
        {
            MoveItem(sender, 2);
        }
        private void tsmMoveToUp_Click(object sender, EventArgs e)
        {
            MoveItem(sender, 3);
        }
        private void tsmMoveToBottom_Click(object sender, EventArgs e)
        {
            MoveItem(sender, 4);
        }
        private void tsmCancelPrint_Click(object sender, EventArgs e)
        {
            SetCanPrint(sender, false);
        }

        private void tsmEnablePrint_Click(object sender, EventArgs e)
        {
            SetCanPrint(sender, true);
        }
        #endregion
       
        #region 显示和设计单据
        /// <summary>
        /// 为单据控件的尺寸相关属性赋值，并为其创建一个父容器控件。
        /// </summary>
        /// <param name="target">设计器中的控件。</param>
        /// <param name="p"></param>
        /// <returns></returns>
        private Graphics InitializeContainerPanel(Control target,BackGroundPanel p)
        {
            // Scale 1.0 means the control matches the template's stored size.
            return InitializeContainerPanel(target, p, 1.0f);
        }

        /// <summary>
        /// 按指定比例为单据控件及其容器控件的尺寸赋值。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        private Graphics InitializeContainerPanel(Control target, BackGroundPanel p, float scale)
        {
            //如果预览对象不是背景控件，为控件的尺寸属性赋值，并将其加入背景容器控件。
            if (target != p)
            {
                // Only a separate designer control is resized and added to the panel. When the
                // target is the panel itself, it keeps its current size.
                target.Size = new SizeF(this.width * scale, this.height * scale).ToSize();

                p.Panel1.Controls.Add(target);
            }

            //为容器控件的尺寸相关属性赋值
            p.Size = target.Size;
            // Setting the scroll range to the full template size lets the user scroll to every
            // part of a scaled template.
            p.Panel1.AutoScrollMaxSize = p.Size;

            // The panel is made at least as wide as its content and at least as wide as its
            // preferred layout width, so content is not clipped horizontally.
            if ((p.Panel1.Width > p.Width))
                p.Width = p.Panel1.Width;

            if ((p.Size.Width < p.GetPreferredSize(p.Size).Width))
                p.Size = p.GetPreferredSize(p.Size);

            // This assigns the handler with = rather than +=, so any previous move handler is
            // dropped. The cast assumes that a target which is not the panel is a
            // BillDesignerCtrl.
            if (p != target)
                this.BillTemplateItemBaseMoved = new EventHandler((target as BillDesignerCtrl).BillPanle_Move);

            // The caller owns the returned Graphics and must dispose it. It gives the DPI of the
            // target window.
            return Graphics.FromHwnd(target.Handle);
        }
        #endregion


        [NonSerialized]
        private bool controlCreated;
        [NonSerialized]
        private Control container;

        #region 自动录入相关的代码

        [NonSerialized]
        private bool isAddedBillNoControlAutoCompleteData;
        [NonSerialized]
        private bool isAddedOtherControlAutoCompleteData;
        [NonSerialized]
        public static bool IsDemo;
        [NonSerialized]
        public static bool IsStop;

        /// <summary>
        /// 将控件的文本清空
        /// </summary>
        private void SetControlEmptyText(Control control)
        {
            // Clears the text. This also raises TextChanged on the control.
            control.Text = "";
        }

        #endregion

        #region 保存单据

        /// <summary>
        /// Access保存
        /// </summary>
        /// <param name="insertParameterTypeAndValueList"></param>
        /// <param name="iSucess"></param>
        /// <param name="billState"></param>
        /// <returns></returns>
        public string GetAccessInsertSqlAndParameters(ref List<ParameterDataTypeAndParameterValue> insertParameterTypeAndValueList, ref bool iSucess, string billState)
        {
            // Passes null for the last argument.
            return GetAccessInsertSqlAndParameters(ref insertParameterTypeAndValueList, ref iSucess, billState, null);
        }
        #endregion

        #region 公共属性和方法

        public System.Windows.Forms.Control Container
        {
            get { return container; }
            set { container = value; }
        }

        #endregion

        #region Item事件

        private void control_TextChanged(object sender, EventArgs e)
        {
            // A text change is handled the same way as a selection change.
            control_SelectedIndexChanged(sender, e);
        }

        #endregion

        /// <summary>
        /// 打开指定记录事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void DoubleClicked(object sender, EventArgs args)
        {
            OpenData(sender, args);
        }

        #region 生成单据搜索条件

        /// <summary>
        /// 记录改变事件
        /// </summary>
        public static event EventHandler RecordChanged;

        #endregion


    }
}
