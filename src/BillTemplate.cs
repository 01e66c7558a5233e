/*
 * Holds one bill template (page size, background, paper settings, its elements and a per-field
 * index) and serializes it through ISerializable. DesignBill hands the template to a
 * BillDesignerCtrl for editing. ShowBill turns each element that has a field name into an input
 * control on the panel and tags the control with its element. Those controls drive the rest: each
 * edit records a value, can pull a matching row from the template's table to fill the other
 * controls of the same row group, and a double-click on the bill-number box loads a saved bill.
 * Lookup data is fetched lazily on first use, and GetAccessInsertSqlAndParameters turns the
 * recorded values into an INSERT.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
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
        /// Also returned as DBName, the table name in every query this class builds.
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
        /// Starts at 4; the deserialization constructor overwrites it with the stored value.
        /// </summary>
        private int rawKind = 4;

        /// <summary>
        /// With ISerializable, only the values named in GetObjectData are stored, so these runtime
        /// fields come back with default values after deserialization whatever their attribute.
        /// </summary>
        [NonSerialized]
        private Control currentFocusControl;
        [NonSerialized]
        private TextBox preFocusControl;
        /// <summary>
        /// One DataTable per SameRowID group, filled by LoadSameRowIDDatas; each holds the distinct
        /// value combinations of that group's columns.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, System.Data.DataTable> sameRowIDDataTables;
        [NonSerialized]
        private List<string> billNoLists;
        /// <summary>
        /// Field name to its distinct values, for fields outside any row group; built by Load.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, string[]> nonSameRowIDFieldAutoCompleteSource;
        /// <summary>
        /// These flags guard the lazy loads and are set only after a load completes, so a failing
        /// query leaves the flag false and the next access tries again.
        /// </summary>
        [NonSerialized]
        private bool isLoadedNonSameRowIDDatas;
        [NonSerialized]
        private bool isLoadedSameRowIDDatas;
        [NonSerialized]
        private bool isLoadedBillNoLists;
        [NonSerialized]
        private bool isPreView;
        /// <summary>
        /// Static, so one switch governs every template in the process; it starts false, so
        /// same-row filling stays off until EnableAutoSameID runs.
        /// </summary>
        [NonSerialized]
        public static bool UseSameRowFill;
        /// <summary>
        /// 录入控件中值被修改的次数。
        /// </summary>
        [NonSerialized]
        private int valueModifyID;
        /// <summary>
        /// 正在由程序填充录入控件时为 true，此时不做同行填充。
        /// </summary>
        [NonSerialized]
        private bool isFillingControls;

        #region 构造函数和序列化

        /// <summary>
        /// Creates only the element list; Fields is created on first access and preFillFieldInfos
        /// stays null until set.
        /// </summary>
        public BillTemplate()
        {
            this.drawObjectList = new BillTemplateItemList();
        }

        /// <summary>
        /// Reads back exactly the keys GetObjectData writes, so a key added to one must be added to
        /// the other; a stream lacking a key makes its Get call throw SerializationException.
        /// </summary>
        protected BillTemplate(SerializationInfo info, StreamingContext context)
        {
            this.templateName = info.GetString("templateName");
            this.width = info.GetSingle("width");
            this.height = info.GetSingle("height");
            this.backgroundImage = (Image)info.GetValue("backgroundImage", typeof(Image));
            this.backgroundImageAlign = info.GetInt32("backgroundImageAlign");
            this.billCatalog = info.GetString("billCatalog");
            this.drawObjectList = (BillTemplateItemList)info.GetValue("drawObjectList", typeof(BillTemplateItemList));
            this.htFields = (Dictionary<string, List<BillTemplateItemBase>>)info.GetValue("htFields", typeof(Dictionary<string, List<BillTemplateItemBase>>));
            this.preFillFieldInfos = (List<PreFillFieldInfo>)info.GetValue("preFillFieldInfos", typeof(List<PreFillFieldInfo>));
            this.customPaperWidth = info.GetSingle("customPaperWidth");
            this.customPaperHeight = info.GetSingle("customPaperHeight");
            this.kind = (System.Drawing.Printing.PaperKind)info.GetValue("kind", typeof(System.Drawing.Printing.PaperKind));
            this.rawKind = info.GetInt32("rawKind");
            this.paperDirection = info.GetInt32("paperDirection");
        }

        /// <summary>
        /// Key names are the contract with the deserialization constructor; the image and lists go
        /// in as object graphs, so every element type they hold must itself be serializable.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("templateName", this.templateName);
            info.AddValue("width", this.width);
            info.AddValue("height", this.height);
            info.AddValue("backgroundImage", this.backgroundImage);
            info.AddValue("backgroundImageAlign", this.backgroundImageAlign);
            info.AddValue("billCatalog", this.billCatalog);
            info.AddValue("drawObjectList", this.drawObjectList);
            info.AddValue("htFields", this.htFields);
            info.AddValue("preFillFieldInfos", this.preFillFieldInfos);
            info.AddValue("customPaperWidth", this.customPaperWidth);
            info.AddValue("customPaperHeight", this.customPaperHeight);
            info.AddValue("kind", this.kind);
            info.AddValue("rawKind", this.rawKind);
            info.AddValue("paperDirection", this.paperDirection);
        }

        #endregion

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
        /// Created on first access, so it never returns null; GetTemplate fills it, keyed by
        /// FieldName, with the elements sharing that name.
        /// </summary>
        public Dictionary<string, List<BillTemplateItemBase>> Fields
        {
            get { if (htFields == null) htFields = new Dictionary<string, List<BillTemplateItemBase>>(); return htFields; }
        }
        /// <summary>
        /// First access runs LoadSameRowIDDatas, which queries the database once per row group.
        /// </summary>
        public Dictionary<string, System.Data.DataTable> SameRowIDDatas
        {
            get { if (isLoadedSameRowIDDatas == false) LoadSameRowIDDatas(); return sameRowIDDataTables; }
        }
        /// <summary>
        /// First access runs Load, which queries once per ungrouped field and then raises
        /// LoadedAutoCompleteDatas.
        /// </summary>
        public Dictionary<string, string[]> NonSameRowIDDatas
        {
            get { if (isLoadedNonSameRowIDDatas == false) Load(); return nonSameRowIDFieldAutoCompleteSource; }
        }
        /// <summary>
        /// Counts every value recorded by control_SelectedIndexChanged, including those written by
        /// FillControls, so comparing two readings tells whether anything was edited in between.
        /// </summary>
        public int ValueModifyID
        {
            get { return valueModifyID; }
        }
        /// <summary>
        /// 模板内预置字段的抓取信息。
        /// </summary>
        public List<PreFillFieldInfo> PreFillFieldInfos
        {
            // Set-only; Load reads the list to choose a field's data source and DesignBill copies
            // it into the designer.
            set { preFillFieldInfos = value; }
        }
        public string DBName
        {
            get { return templateName; }//数据库名称即为模板名称
        }
        /// <summary>
        /// Raised by Load once the cache is complete, with the template as sender.
        /// </summary>
        public event EventHandler LoadedAutoCompleteDatas;

        /// <summary>
        /// Raised by MoveItem with the moved element as sender; DesignBill, through
        /// InitializeContainerPanel, replaces its handlers with the designer's BillPanle_Move.
        /// </summary>
        public event EventHandler BillTemplateItemBaseMoved;

        int paperDirection = 1;
        public int PaperDirection
        {
            get { return paperDirection; }
            set { paperDirection = value; }
        }

        /// <summary>
        /// Read from the current config when the object is constructed; the deserialization
        /// constructor runs this initializer too.
        /// </summary>
        [NonSerialized]
        private BillConfig myConfig = HelpLib.BillConfig.CurrentConfig;
        /// <summary>
        /// Reads straight from the config captured when the template was constructed.
        /// </summary>
        public string CustomerNameField
        {
            get 
            {
                return this.myConfig.CustomerNameField; 
            }
        }

        /// <summary>
        /// Turns off same-row filling for all templates, since the flag is static.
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
        /// <summary>
        /// Each menu handler forwards to one shared method; the number tells MoveItem the
        /// direction.
        /// </summary>
        private void tsmMoveToLeft_Click(object sender, EventArgs e)
        {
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

        /// <summary>
        /// 右键菜单所在的录入控件。
        /// </summary>
        private static Control GetMenuSourceControl(object sender)
        {
            // The clicked item's Owner is the shared menu, and SourceControl is the input control
            // the menu was opened on, which tells the handlers which element to change.
            return ((ContextMenuStrip)((ToolStripItem)sender).Owner).SourceControl;
        }

        /// <summary>
        /// 把录入控件及其元素移动一个像素：1 左，2 右，3 上，4 下。
        /// </summary>
        private void MoveItem(object sender, int direction)
        {
            Control control = GetMenuSourceControl(sender);
            BillTemplateItemBase item = (BillTemplateItemBase)control.Tag;
            // Example: direction 3 gives deltaX 0 and deltaY -1; any code other than 1–4 moves
            // nothing but still raises the event.
            int deltaX = direction == 1 ? -1 : (direction == 2 ? 1 : 0);
            int deltaY = direction == 3 ? -1 : (direction == 4 ? 1 : 0);
            // Element and control move by the same amount so the control stays over its element.
            item.Move(deltaX, deltaY);
            control.Left += deltaX;
            control.Top += deltaY;
            if (BillTemplateItemBaseMoved != null)
                BillTemplateItemBaseMoved(item, EventArgs.Empty);
        }

        /// <summary>
        /// 设置元素是否打印，不打印的控件文本显示为灰色。
        /// </summary>
        private void SetCanPrint(object sender, bool canPrint)
        {
            Control control = GetMenuSourceControl(sender);
            ((BillTemplateItemBase)control.Tag).CanPrint = canPrint;
            // Grey text is the only on-screen sign that the element is excluded from printing.
            control.ForeColor = canPrint ? SystemColors.WindowText : SystemColors.GrayText;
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
            // Scale 1 keeps the template's own size.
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
                // SizeF.ToSize truncates: a 600.7 × 400.2 template at scale 1 gives a 600 × 400
                // control.
                target.Size = new SizeF(this.width * scale, this.height * scale).ToSize();

                p.Panel1.Controls.Add(target);
            }

            //为容器控件的尺寸相关属性赋值
            p.Size = target.Size;
            // Lets Panel1 scroll when it is shown smaller than the bill.
            p.Panel1.AutoScrollMinSize = p.Size;

            // The outer panel is widened to at least Panel1's width and then to its preferred
            // width, so it never ends up narrower than its content needs.
            if (p.Panel1.Width > p.Width)
                p.Width = p.Panel1.Width;

            if (p.Size.Width < p.GetPreferredSize(p.Size).Width)
                p.Size = p.GetPreferredSize(p.Size);

            // When target is not p it must be a BillDesignerCtrl; assigning with = drops any
            // earlier handlers, so only this designer hears element moves.
            if (p != target)
                this.BillTemplateItemBaseMoved = new EventHandler((target as BillDesignerCtrl).BillPanle_Move);

            // Reading Handle creates the window if needed; the returned Graphics must be disposed
            // by the caller, as DesignBill and ShowBill do at once.
            return Graphics.FromHwnd(target.Handle);
        }

        /// <summary>
        /// 在设计器中设计单据。
        /// </summary>
        public void DesignBill(BillDesignerCtrl designer, BackGroundPanel p)
        {
            // Sizing comes before LoadTemplate so the designer already has the template's size
            // when it repaints.
            InitializeContainerPanel(designer, p).Dispose();
            // The designer takes this template's own DrawObjectList instance, so its edits change
            // these elements directly.
            designer.LoadTemplate(this);
            // Cleared first so loading into a reused designer does not add the presets twice.
            designer.PreFillFieldInfos.Clear();
            if (this.preFillFieldInfos != null)
                designer.PreFillFieldInfos.AddRange(this.preFillFieldInfos);
        }

        /// <summary>
        /// 显示单据的录入界面：每个有域名的元素一个录入控件，单据号码用文本框，其余用组合框。
        /// </summary>
        public void ShowBill(BackGroundPanel p)
        {
            // Here target and p are the same panel, so the panel keeps its own size and no move
            // handler is attached.
            InitializeContainerPanel(p, p).Dispose();
            // FillControls later walks this container and skips any control whose Tag is not an
            // element.
            this.container = p.Panel1;

            // One menu serves every input control; GetMenuSourceControl finds which one was
            // clicked.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("Move left", null, new EventHandler(tsmMoveToLeft_Click));
            menu.Items.Add("Move right", null, new EventHandler(tsmMoveToRight_Click));
            menu.Items.Add("Move up", null, new EventHandler(tsmMoveToUp_Click));
            menu.Items.Add("Move down", null, new EventHandler(tsmMoveToBottom_Click));
            menu.Items.Add("Cancel print", null, new EventHandler(tsmCancelPrint_Click));
            menu.Items.Add("Enable print", null, new EventHandler(tsmEnablePrint_Click));

            for (int i = 0; i < this.drawObjectList.Count; i++)
            {
                BillTemplateItemBase item = this.drawObjectList[i];
                // Elements without a field name get no input control and are never filled or
                // saved.
                if (string.IsNullOrEmpty(item.FieldName))
                    continue;
                Control control;
                if (item.IsBillNo)
                {
                    // 组合框不引发 DoubleClick，单据号码用文本框。
                    control = new TextBox();
                    control.DoubleClick += new EventHandler(DoubleClicked);
                }
                else
                {
                    ComboBox comboBox = new ComboBox();
                    // GetFieldValues may trigger the lazy database loads, so the first ShowBill
                    // can issue queries.
                    comboBox.Items.AddRange(GetFieldValues(item));
                    // A combo box gets both this and TextChanged, so choosing an item can run the
                    // handler twice and raise ValueModifyID by two.
                    comboBox.SelectedIndexChanged += new EventHandler(control_SelectedIndexChanged);
                    control = comboBox;
                }
                // Rectangle.Round maps the element's float bounds to whole pixels, e.g. a location
                // of 10.4, 20.6 becomes 10, 21.
                control.Bounds = Rectangle.Round(item.GetBound());
                // Tag is how every handler gets back to the element.
                control.Tag = item;
                control.TextChanged += new EventHandler(control_TextChanged);
                control.ContextMenuStrip = menu;
                this.container.Controls.Add(control);
            }
            this.controlCreated = true;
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
            control.Text = "";
        }

        /// <summary>
        /// 录入控件的下拉项：非同行感知取 NonSameRowIDDatas，同行感知取同行数据表中的该列。
        /// </summary>
        private object[] GetFieldValues(BillTemplateItemBase item)
        {
            List<object> values = new List<object>();
            // The first test short-circuits, so the ungrouped cache is loaded only for elements
            // that use it; a field missing from it, such as one in a row group, falls through to
            // the same-row branch.
            if (item.UseNonSameIDPerception && this.NonSameRowIDDatas.ContainsKey(item.FieldName))
                values.AddRange(this.NonSameRowIDDatas[item.FieldName]);
            else if (item.UseSameIDPerception && !string.IsNullOrEmpty(item.SameRowID))
                foreach (DataRow row in this.SameRowIDDatas[item.SameRowID].Rows)
                    if (!values.Contains(row[item.FieldName].ToString()))
                        values.Add(row[item.FieldName].ToString());
            return values.ToArray();
        }

        /// <summary>
        /// 用 row 中的值填充录入控件（source 除外）；sameRowID 不为 null 时只填充该同行组。
        /// </summary>
        private void FillControls(DataRow row, Control source, string sameRowID)
        {
            // Setting Text below raises TextChanged; this flag lets control_SelectedIndexChanged
            // record the value without starting another fill.
            this.isFillingControls = true;
            foreach (Control control in this.container.Controls)
            {
                BillTemplateItemBase item = control.Tag as BillTemplateItemBase;
                // Skips non-element controls, the control the user edited, columns absent from the
                // row and, for a group fill, elements of other groups.
                if (item == null || control == source || !row.Table.Columns.Contains(item.FieldName)
                    || (sameRowID != null && item.SameRowID != sameRowID))
                    continue;
                // A DBNull cell clears the box instead of showing text.
                if (row[item.FieldName] == DBNull.Value)
                    SetControlEmptyText(control);
                else
                    control.Text = row[item.FieldName].ToString();
            }
            this.isFillingControls = false;
        }

        /// <summary>
        /// 用指定的数据提供程序执行查询，参数按顺序对应 SQL 中的 ?。
        /// </summary>
        private DataTable GetDataTable(string provider, string connectionString, string sql, params object[] parameterValues)
        {
            // provider is an invariant name registered with DbProviderFactories; connection and
            // command are disposed on leaving, after the reader has filled the table.
            using (DbConnection conn = DbProviderFactories.GetFactory(provider).CreateConnection())
            {
                conn.ConnectionString = connectionString;
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    // Parameters carry no names, so they bind by position: the first value to the
                    // first ?, as in OpenData's one-parameter query.
                    foreach (object value in parameterValues)
                    {
                        DbParameter parameter = cmd.CreateParameter();
                        parameter.Value = value;
                        cmd.Parameters.Add(parameter);
                    }
                    DataTable table = new DataTable();
                    using (DbDataReader reader = cmd.ExecuteReader())
                        table.Load(reader);
                    return table;
                }
            }
        }

        /// <summary>
        /// 按同行标识读取各同行组中域的不同值。
        /// </summary>
        private void LoadSameRowIDDatas()
        {
            // Maps each SameRowID to its field names, each listed once. Example: fields Name and
            // Phone on elements with SameRowID A give A → [Name, Phone] and one query SELECT
            // DISTINCT [Name], [Phone] FROM [table].
            Dictionary<string, List<string>> rowFields = new Dictionary<string, List<string>>();
            foreach (KeyValuePair<string, List<BillTemplateItemBase>> field in this.Fields)
                foreach (BillTemplateItemBase item in field.Value)
                {
                    if (string.IsNullOrEmpty(item.SameRowID))
                        continue;
                    if (!rowFields.ContainsKey(item.SameRowID))
                        rowFields.Add(item.SameRowID, new List<string>());
                    if (!rowFields[item.SameRowID].Contains(field.Key))
                        rowFields[item.SameRowID].Add(field.Key);
                }

            // A fresh dictionary on each call, so a reload discards earlier tables.
            this.sameRowIDDataTables = new Dictionary<string, DataTable>();
            foreach (KeyValuePair<string, List<string>> row in rowFields)
                this.sameRowIDDataTables.Add(row.Key, GetDataTable(this.myConfig.DataProvider, this.myConfig.ConnectionString,
                    "SELECT DISTINCT [" + string.Join("], [", row.Value) + "] FROM [" + this.DBName + "]"));
            // Set only after every group's query has succeeded.
            this.isLoadedSameRowIDDatas = true;
        }

        /// <summary>
        /// 读取不属于同行组的各域的不同值；有预置信息的域从预置的数据源读取。
        /// </summary>
        private void Load()
        {
            // Rebuilt from scratch on each call.
            this.nonSameRowIDFieldAutoCompleteSource = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, List<BillTemplateItemBase>> field in this.Fields)
            {
                // A field with any grouped element is served by the same-row tables and gets no
                // entry here, which is why GetFieldValues falls back for it.
                if (field.Value.Exists(item => !string.IsNullOrEmpty(item.SameRowID)))
                    continue;
                DataTable table;
                // A preset applies only when IsPreConn is set and its PreFillFieldName equals the
                // field name; the first match in list order wins.
                PreFillFieldInfo info = this.preFillFieldInfos == null ? null
                    : this.preFillFieldInfos.Find(i => i.IsPreConn && i.PreFillFieldName == field.Key);
                if (info != null)
                    table = GetDataTable(info.PreFillProvider, info.PreFillConnStr,
                        "SELECT DISTINCT [" + info.PreFillDBFieldName + "] FROM [" + info.PreFillTableName + "]");
                else
                    table = GetDataTable(this.myConfig.DataProvider, this.myConfig.ConnectionString,
                        "SELECT DISTINCT [" + field.Key + "] FROM [" + this.DBName + "]");

                // Only the first column is used; a DBNull value becomes an empty string through
                // ToString.
                string[] values = new string[table.Rows.Count];
                for (int i = 0; i < values.Length; i++)
                    values[i] = table.Rows[i][0].ToString();
                this.nonSameRowIDFieldAutoCompleteSource.Add(field.Key, values);
            }
            this.isLoadedNonSameRowIDDatas = true;
            // Raised after the flag is set, so handlers that read NonSameRowIDDatas get the cache
            // without another load.
            if (LoadedAutoCompleteDatas != null)
                LoadedAutoCompleteDatas(this, EventArgs.Empty);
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
            // A null table name makes the overload use DBName.
            return GetAccessInsertSqlAndParameters(ref insertParameterTypeAndValueList, ref iSucess, billState, null);
        }

        /// <summary>
        /// Access保存：每个域一列一个参数，最后是单据状态；单据号码为空时 iSucess 为 false。
        /// </summary>
        /// <param name="tableName">为空时使用 DBName。</param>
        public string GetAccessInsertSqlAndParameters(ref List<ParameterDataTypeAndParameterValue> insertParameterTypeAndValueList, ref bool iSucess, string billState, string tableName)
        {
            // Both ref arguments are overwritten: a new list is created whatever was passed in,
            // and iSucess starts true.
            insertParameterTypeAndValueList = new List<ParameterDataTypeAndParameterValue>();
            iSucess = true;
            List<string> columns = new List<string>();
            foreach (KeyValuePair<string, List<BillTemplateItemBase>> field in this.Fields)
            {
                // Only the field's first element supplies the value; Convert.ToString turns a null
                // ItemValue into an empty string.
                string value = Convert.ToString(field.Value[0].ItemValue);
                // An empty bill number sets iSucess false, but the SQL and parameters are still
                // built and returned.
                if (value == "" && field.Value.Exists(item => item.IsBillNo))
                    iSucess = false;
                columns.Add(field.Key);
                insertParameterTypeAndValueList.Add(new ParameterDataTypeAndParameterValue { ParameterDataType = DbType.String, ParameterValue = value });
            }
            // The bill state is always the last column and the last parameter.
            columns.Add("BillState");
            insertParameterTypeAndValueList.Add(new ParameterDataTypeAndParameterValue { ParameterDataType = DbType.String, ParameterValue = billState });

            // Example: fields No and Name with table Orders give INSERT INTO [Orders] ([No],
            // [Name], [BillState]) VALUES (?, ?, ?); parameters were added in the same loop, so
            // their order matches the columns.
            return "INSERT INTO [" + (string.IsNullOrEmpty(tableName) ? this.DBName : tableName) + "] (["
                + string.Join("], [", columns) + "]) VALUES (" + string.Join(", ", columns.ConvertAll(column => "?")) + ")";
        }
        #endregion

        #region 公共属性和方法

        /// <summary>
        /// Set by ShowBill to Panel1; FillControls walks its controls.
        /// </summary>
        public System.Windows.Forms.Control Container
        {
            get { return container; }
            set { container = value; }
        }

        #endregion

        #region Item事件

        /// <summary>
        /// Text edits take the same path as list selections.
        /// </summary>
        private void control_TextChanged(object sender, EventArgs e)
        {
            control_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// 记下录入的值；开启同行填充时，用同行数据中该列等于此值的第一行填充同行的其他控件。
        /// </summary>
        private void control_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Recording happens even during FillControls; only the follow-on fill is suppressed.
            Control control = (Control)sender;
            BillTemplateItemBase item = (BillTemplateItemBase)control.Tag;
            item.ItemValue = control.Text;
            this.valueModifyID++;
            // Filling needs the global switch, the element's same-row switch and a group id.
            if (this.isFillingControls || !UseSameRowFill || !item.UseSameIDPerception || string.IsNullOrEmpty(item.SameRowID))
                return;

            // Example: picking Smith in the Name box of group A finds the first row whose Name is
            // Smith and copies its Phone into the Phone box; with no matching row the other boxes
            // stay unchanged.
            foreach (DataRow row in this.SameRowIDDatas[item.SameRowID].Rows)
                if (row[item.FieldName].ToString() == control.Text)
                {
                    FillControls(row, control, item.SameRowID);
                    break;
                }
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

        /// <summary>
        /// 按单据号码读取单据，填充所有录入控件。
        /// </summary>
        private void OpenData(object sender, EventArgs args)
        {
            // sender is the bill-number text box, and its text is the key looked up.
            Control control = (Control)sender;
            string billNoField = ((BillTemplateItemBase)control.Tag).FieldName;
            DataTable table = GetDataTable(this.myConfig.DataProvider, this.myConfig.ConnectionString,
                "SELECT * FROM [" + this.DBName + "] WHERE [" + billNoField + "] = ?", control.Text);
            // An unknown bill number changes nothing and raises no event.
            if (table.Rows.Count == 0)
                return;
            // Null source and group fill every input control, the bill-number box included.
            FillControls(table.Rows[0], null, null);
            // RecordChanged is static, so its subscribers hear loads from every template, with the
            // template as sender.
            if (RecordChanged != null)
                RecordChanged(this, EventArgs.Empty);
        }

        #region 生成单据搜索条件

        /// <summary>
        /// 记录改变事件
        /// </summary>
        public static event EventHandler RecordChanged;

        #endregion


    }
}
