/*
 * Abstract base for every element placed on a bill template. It carries three kinds of state: the
 * field binding used at input time (FieldName, SameRowID, the perception switches, IsBillNo,
 * ItemValue), drawing style and cell settings, and designer state such as selection and align
 * target. Geometry and drawing are virtual members whose base versions do nothing or return a
 * neutral value. Only GetBound, Clone and CopyBillTemplateItem are abstract, so a derived element
 * behaves only as far as it overrides the rest. The static members are shared by all elements in
 * the process.
 */
using System;
using System.Windows.Forms;
using BillTemplateTools.HelpLib;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace BillTemplateTools
{
    [Serializable]
    public abstract partial class BillTemplateItemBase
    {

        #region 构造函数

        /// <summary>
        /// BillDesignerCtrl.Paste calls this on each object stored by Copy, then moves, selects and
        /// adds the result.
        /// </summary>
        public abstract BillTemplateItemBase CopyBillTemplateItem();

        /// <summary>
        /// BillDesignerCtrl.Copy keeps the results of this call as its clipboard.
        /// </summary>
        public abstract BillTemplateItemBase Clone();

        #endregion

        #region 常用属性

        /// <summary>
        /// 元素所属的公司信息属性。
        /// </summary>
        private string companyInfotFieldName;
        public string CompanyInfotFieldName
        {
            get { return companyInfotFieldName; }
            set { companyInfotFieldName = value; }
        }

        private int id;
        /// <summary>
        /// 标识该元素的ID。
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Has no setter, so the base value stays the field's default unless a derived class
        /// overrides the getter.
        /// </summary>
        private ItemDataType itemContentType;
        /// <summary>
        /// 模板项目的类型。
        /// </summary>
        public virtual ItemDataType ItemContentType
        {
            get { return itemContentType; }
        }

        private string prefixText;
        /// <summary>
        /// 属性文本前缀。
        /// </summary>
        public virtual string PrefixText
        {
            get { return prefixText; }
            set { prefixText = value; }
        }

        private string suffixText;
        /// <summary>
        /// 属性文本后缀。
        /// </summary>
        public virtual string SuffixText
        {
            get { return suffixText; }
            set { suffixText = value; }
        }

        private bool isStatic;
        /// <summary>
        /// 是否是静态元素。
        /// </summary>
        public virtual bool IsStatic
        {
            get { return isStatic; }
            set { isStatic = value; }
        }

        /// <summary>
        /// Starts false; the input screen's menu toggles it through BillTemplate.SetCanPrint.
        /// </summary>
        private bool canPrint;
        /// <summary>
        /// 是否打印该单据项目的设置。
        /// </summary>
        public virtual bool CanPrint
        {
            get { return canPrint; }
            set { canPrint = value; }
        }

        private int tabID;
        /// <summary>
        /// 为在录入时定义tab键的跳转顺序而设定的属性，数值的大小决定域获得输入焦点的顺序。
        /// </summary>
        public int TabID
        {
            get { return tabID; }
            set { tabID = value; }
        }

        /// <summary>
        /// Elements with the same non-empty value form one row group: BillTemplate queries their
        /// columns together and fills them from one row. Null or empty means no group.
        /// </summary>
        private string sameRowID;
        /// <summary>
        /// 同行元素的标识。
        /// </summary>
        public string SameRowID
        {
            get { return sameRowID; }
            set { sameRowID = value; }
        }

        #region 元素内容属性

        /// <summary>
        /// 元素数据来源。
        /// </summary>
        private DataFrom dataFrom;
        public DataFrom DataFrom
        {
            get { return dataFrom; }
            set { dataFrom = value; }
        }

        /// <summary>
        /// 文本域在模板设计中指明的域名称
        /// </summary>
        private string fieldName;
        /// <summary>
        /// Key in BillTemplate.Fields and the column name in its SQL; elements sharing a name share
        /// one entry and one saved value, and an empty name keeps the element out of input and
        /// saving.
        /// </summary>
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        /// <summary>
        /// 文本域中输入的自定义格式文本内容
        /// </summary>
        private string formatText;
        public string FormatText
        {
            get { return formatText; }
            set { formatText = value; }
        }

        /// <summary>
        /// 分组ID
        /// </summary>
        private string grouplID;
        public string GrouplID
        {
            get { return grouplID; }
            set { grouplID = value; }
        }

        /// <summary>
        /// 是否为分组元素
        /// </summary>
        private bool isGroup;
        public bool IsGroup
        {
            get { return isGroup; }
            set { isGroup = value; }
        }

        #region 域信息
        /// <summary>
        /// 域的数据表达式。
        /// </summary>
        private string dataExpression;
        public string DataExpression
        {
            get { return dataExpression; }
            set { dataExpression = value; }
        }

        /// <summary>
        /// 标识元素的默认选择项
        /// 1表示引用，2表示新增，3表示录入
        /// </summary>
        private int defaultID;
        public int DefaultID
        {
            get { return defaultID; }
            set { defaultID = value; }
        }

        /// <summary>
        /// 位置等级 1：本地 2：本区 3：本市 4：本省 5：其他
        /// </summary>
        private int areaLevel;
        public int AreaLevel
        {
            get { return areaLevel; }
            set { areaLevel = value; }
        }

        /// <summary>
        /// 物流区域ID
        /// </summary>
        private string areaID;
        public string AreaID
        {
            get { return areaID; }
            set { areaID = value; }
        }

        /// <summary>
        /// 域是否是客户名称标记
        /// </summary>
        private bool isCustomerName;
        public bool IsCustomerName
        {
            get { return isCustomerName; }
            set { isCustomerName = value; }
        }

        /// <summary>
        /// 域绑定的列
        /// </summary>
        private string outFieldName;
        public string OutFieldName
        {
            get { return outFieldName; }
            set { outFieldName = value; }
        }
        /// <summary>
        /// 域绑定的表
        /// </summary>
        private string outTableName;
        public string OutTableName
        {
            get { return outTableName; }
            set { outTableName = value; }
        }
        /// <summary>
        /// 域绑定的数据提供程序
        /// </summary>
        private string dataProvider;
        public string DataProvider
        {
            get { return dataProvider; }
            set { dataProvider = value; }
        }
        /// <summary>
        /// 域数据库连接
        /// </summary>
        private string outConnectionString;
        public string OutConnectionString
        {
            get { return outConnectionString; }
            set { outConnectionString = value; }
        }

        /// <summary>
        /// 域是否关联数据来源
        /// </summary>
        private bool isPreDB;
        public bool IsPreDB
        {
            get { return isPreDB; }
            set { isPreDB = value; }
        }

        /// <summary>
        /// 域数据表中返回的数据
        /// </summary>
        private object itemValue;
        /// <summary>
        /// Set to the input control's text on each edit; GetAccessInsertSqlAndParameters reads it
        /// from the first element of each field.
        /// </summary>
        public object ItemValue
        {
            get { return itemValue; }
            set { itemValue = value; }
        }

        #endregion

        #region 绘图应用属性

        #region font
        /// <summary>
        /// 文本域的字体设置
        /// </summary>
        private Font itemFont;
        /// <summary>
        /// 文本元素的字体设置
        /// </summary>
        public virtual System.Drawing.Font ItemFont
        {
            get { return itemFont; }
            set { itemFont = value; }
        }

        #endregion

        private StringAlignment horizontalAlign;
        /// <summary>
        /// 文本元素的横向对齐属性
        /// </summary>
        public virtual StringAlignment HorizontalAlign
        {
            get { return horizontalAlign; }
            set { horizontalAlign = value; }
        }

        private StringAlignment verticalAlign;
        /// <summary>
        /// 文本元素的纵向对齐属性
        /// </summary>
        public virtual StringAlignment VerticalAlign
        {
            get { return verticalAlign; }
            set { verticalAlign = value; }
        }

        private int firstLineIndent;
        /// <summary>
        /// 文本元素内部文本的首行缩进。
        /// </summary>
        public virtual int FirstLineIndent
        {
            get { return firstLineIndent; }
            set { firstLineIndent = value; }
        }

        private LineFeedType lineFeedType;
        /// <summary>
        /// 文本元素的换行方式。
        /// </summary>
        public virtual LineFeedType LineFeedType
        {
            get { return lineFeedType; }
            set { lineFeedType = value; }
        }
        #endregion

        #region 型录的单元格相关属性

        private int continuousCellNum;
        /// <summary>
        /// 标识连续单元格中包含单元格的数目。
        /// </summary>
        public virtual int ContinuousCellNum
        {
            get { return continuousCellNum; }
            set { continuousCellNum = value; }
        }

        private int disContinuousCellNum;
        /// <summary>
        /// 标识间隔单元格中包含间隔大小的数目。
        /// </summary>
        public virtual int DisContinuousCellNum
        {
            get { return disContinuousCellNum; }
            set { disContinuousCellNum = value; }
        }

        private float disContinuousCellWidth;
        /// <summary>
        /// 标识间隔线的宽度。
        /// </summary>
        public virtual float DisContinuousCellWidth
        {
            get { return disContinuousCellWidth; }
            set { disContinuousCellWidth = value; }
        }

        private bool isDisContinuousCell;
        /// <summary>
        /// 表示是否是间隔型录中的一个间隔
        /// </summary>
        public bool IsDisContinuousCell
        {
            get { return isDisContinuousCell; }
            set { isDisContinuousCell = value; }
        }

        private bool isContinuousCell;
        /// <summary>
        /// 表示是否是连续型录中的一个单元格
        /// </summary>
        public bool IsContinuousCell
        {
            get { return isContinuousCell; }
            set { isContinuousCell = value; }
        }
        #endregion

        #region 向其他元素对齐的相关属性


        private bool selected;
        /// <summary>
        /// 表示该元素是否已经被选中。
        /// </summary>
        public bool Selected
        {
            // This property has no setter. The tools and the designer change the selection state
            // through SetSelected.
            get { return selected; }
        }

        /// <summary>
        /// BillTemplateItemList.AlignDrawObject returns the first element in list order with this
        /// set; nothing here clears it on the others.
        /// </summary>
        private bool isAlignTarget;
        /// <summary>
        /// 表示该项对象为对齐的目标控件的属性
        /// </summary>
        public bool IsAlignTarget
        {
            get { return isAlignTarget; }
            set { isAlignTarget = value; }
        }

        #endregion

        private Color color;
        /// <summary>
        /// 元素的颜色。
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        private float penWidth;
        /// <summary>
        /// 元素的轮廓线的宽度。
        /// </summary>
        public float PenWidth
        {
            get { return penWidth; }
            set { penWidth = value; }
        }

        /// <summary>
        /// Zero unless a derived element overrides it.
        /// </summary>
        public virtual int HandleCount
        {
            get { return 0; }
        }

        private bool isLock;
        /// <summary>
        /// 元素是否被锁定，默认(false)为可编辑状态。
        /// </summary>
        public virtual bool IsLock
        {
            get { return isLock; }
            set { isLock = value; }
        }


        #endregion

        #endregion

        #region 静态可设置属性
        /// <summary>
        /// Static, so the last colour chosen is shared by every element; starts black.
        /// </summary>
        private static Color lastUsedColor = Color.Black;
        /// <summary>
        /// 静态属性，用来记录用户最近一次所用的元素颜色。
        /// </summary>
        public static Color LastUsedColor
        {
            get { return lastUsedColor; }
            set { lastUsedColor = value; }
        }

        /// <summary>
        /// Starts at 0.5 and is shared by all elements.
        /// </summary>
        private static float lastUsedPenWidth = 0.5f;
        /// <summary>
        /// 静态属性，用来记录用户最近一次所用的元素轮廓线宽。
        /// </summary>
        public static float LastUsedPenWidth
        {
            get { return lastUsedPenWidth; }
            set { lastUsedPenWidth = value; }
        }

        /// <summary>
        /// One mode for the whole process, shared by all elements.
        /// </summary>
        private static DesignMode currentMode;
        /// <summary>
        /// 当前所处的系统模式，单据设计器还是录入界面
        /// </summary>
        public static DesignMode CurrentMode
        {
            get { return currentMode; }
            set { currentMode = value; }
        }

        private static int fieldNum;
        /// <summary>
        /// 静态属性，记录域的数目。
        /// </summary>
        public static int FieldNum
        {
            get { return fieldNum; }
            set { fieldNum = value; }
        }

        /// <summary>
        /// Makes BillTemplate.ShowBill give the element a text box that opens a saved bill on
        /// double-click; an empty value marks the insert as failed.
        /// </summary>
        private bool isBillNo;
        /// <summary>
        /// 标识是否为单据号码。
        /// </summary>
        public bool IsBillNo
        {
            get { return isBillNo; }
            set { isBillNo = value; }
        }

        /// <summary>
        /// GetFieldValues checks the two switches in this order: the ungrouped list wins when the
        /// field has an entry there.
        /// </summary>
        private bool useNonSameIDPerception;

        private bool useSameIDPerception;

        /// <summary>
        /// 开启或关闭非同行感知自动录入特性
        /// </summary>
        public bool UseNonSameIDPerception
        {
            get { return useNonSameIDPerception; }
            set { useNonSameIDPerception = value; }
        }

        /// <summary>
        /// 开启或关闭同行感知自动录入特性
        /// </summary>
        public bool UseSameIDPerception
        {
            // Same-row filling also needs a SameRowID and BillTemplate.UseSameRowFill.
            get { return useSameIDPerception; }
            set { useSameIDPerception = value; }
        }
        #endregion

        #region 事件处理（或事件相关的方法）
        public event EventHandler ColumnNumChanged;

        public event EventHandler RowNumChanged;

        public event EventHandler TextChanged;
        public event EventHandler PictureChanged;
        #endregion

        #region 公共方法

        /// <summary>
        /// Width first, then height; each step reads the current bound, so the width change
        /// survives the height step. Example: this at (5, 5) sized 10 × 20 and a 30 × 40 target
        /// give 30 × 20, then 30 × 40, at (5, 5), provided SetBound is overridden.
        /// </summary>
        public virtual void SameSizeToTarget(BillTemplateItemBase targetObject)
        {
            this.SameWidthToTarget(targetObject);
            this.SameHeightToTarget(targetObject);
        }

        /// <summary>
        /// 保持位置，宽度取目标元素的宽度。
        /// </summary>
        public virtual void SameWidthToTarget(BillTemplateItemBase targetObject)
        {
            RectangleF rect = this.GetBound();
            rect.Width = targetObject.GetBound().Width;
            this.SetBound(rect);
        }

        /// <summary>
        /// 保持位置，高度取目标元素的高度。
        /// </summary>
        public virtual void SameHeightToTarget(BillTemplateItemBase targetObject)
        {
            RectangleF rect = this.GetBound();
            rect.Height = targetObject.GetBound().Height;
            this.SetBound(rect);
        }

        /// <summary>
        /// 设置元素的选中状态，供工具和设计器使用。
        /// </summary>
        internal void SetSelected(bool value)
        {
            // The only way to change Selected; internal keeps it within this assembly, where
            // BillDesignerCtrl's Paste and Select all call it.
            this.selected = value;
        }

        /// <summary>
        /// The base ignores rect and returns false; the callers shown ignore the result.
        /// </summary>
        public virtual bool SetBound(RectangleF rect)
        {
            return false;
        }

        public abstract RectangleF GetBound();

        /// <summary>
        /// Base elements accept no rows or columns and return false.
        /// </summary>
        public virtual bool AddRow(int rowNum)
        {
            return false;
        }

        public virtual bool AddColumn(int columnNum)
        {
            return false;
        }

        #region 绘制方法

        /// <summary>
        /// BillDesignerCtrl.OnPaint calls this overload, so an element that does not override it
        /// stays invisible in the designer.
        /// </summary>
        public virtual void Draw(Graphics g)
        {
        }

        public virtual void Draw(Graphics g, float leftOffset, float topOffset)
        {
        }

        public virtual void DrawBorder(Graphics g)
        {
        }

        public virtual void DrawContent(Graphics g, object content)
        {
        }

        public virtual void DrawBackGround(Graphics g)
        {
        }

        //显示在设计界面中的内容
        public virtual object GetDesignDrawContent()
        {
            return null;
        }

        public virtual string GetGroupStringContent()
        {
            return "";
        }
        #endregion

        #region 属性

        /// <summary>
        /// 默认的背景颜色，半透明的红色
        /// </summary>
        public virtual Color BackColor
        {
            // Alpha 65 of 255 is about 25% opacity, so content under the element stays visible.
            get { return Color.FromArgb(65, 255, 0, 0); }
        }

        #endregion

        #region HitDetect

        /// <summary>
        /// Returns -1 for any point unless overridden, as PointInObject returns false.
        /// </summary>
        public virtual int HitTest(PointF point, Graphics g)
        {
            return -1;
        }

        protected virtual bool PointInObject(PointF point)
        {
            return false;
        }

        /// <summary>
        /// Arrow cursor for any handle number unless overridden.
        /// </summary>
        public virtual Cursor GetHandleCursor(int handleNumber)
        {
            //default is ArrowCursor
            return Cursors.Default;
        }

        #endregion

        //页面范围搜寻元素
        public virtual bool IntersectsWith(RectangleF rectangle)
        {
            // Base elements never intersect, so a range search finds only derived elements that
            // override this.
            return false;
        }

        //改变元素位置
        public virtual void Move(float deltaX, float deltaY)
        {
        }

        //改变大小
        public virtual void MoveHandleTo(PointF point, int handleNumber)
        {
        }

        public virtual void MoveRowLineTo(Point point, int rowLineNumber)
        {
        }

        public virtual void MoveColumnLineTo(Point point, int ColumnLineNumber)
        {
        }

        public virtual void Normalize()
        {
        }

        #endregion
    }
}
