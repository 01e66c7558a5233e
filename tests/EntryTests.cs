/*
 * Runs designed templates through entry against the database from Sqlite.NewDatabase.
 * DesignInvoice draws four named fields and creates a matching Invoice table, ShowBill fills the
 * entry controls, and SaveBill inserts with the template's own SQL and parameters. The tests then
 * check what later entries offer and fill from saved bills, and what double-clicking the bill
 * number loads. They also check what an entry field's context menu changes and what DesignBill
 * hands the designer. Static settings such as BillConfig.CurrentConfig and
 * BillTemplate.UseSameRowFill carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BillTemplateTools.HelpLib;
using BillTemplateTools.TemplateControl;
using Xunit;

namespace BillTemplateTools.Tests
{
    public class EntryTests
    {
        /// <summary>
        /// Draws BillNo, Customer, and Goods with Price in the same-row group "g".
        /// </summary>
        private static TestDesigner DesignInvoice()
        {
            TestDesigner designer = new TestDesigner();
            designer.Size = new Size(500, 300);
            designer.SetTemplateName("Invoice");
            string[] names = { "BillNo", "Customer", "Goods", "Price" };
            for (int i = 0; i < names.Length; i++)
            {
                designer.ActiveTool = BillDesignerCtrl.DrawToolType.Rectangle;
                // Each field is a 100 by 20 rectangle, 40 pixels below the last: BillNo at (10,10)
                // through Price at (10,130).
                designer.Drag(10, 10 + i * 40, 110, 30 + i * 40);
                BillTemplateItemBase item = designer.GraphicsList[0];
                item.FieldName = names[i];
                item.IsBillNo = i == 0;
                // Customer gets the non-same-ID setting; Goods and Price share SameRowID "g", the
                // group that is filled together in the first test.
                item.UseNonSameIDPerception = i == 1;
                item.UseSameIDPerception = i > 1;
                item.SameRowID = i > 1 ? "g" : null;
            }
            // Points the shared config at a database from Sqlite.NewDatabase and creates an
            // Invoice table there with the four fields plus BillState, the same column layout
            // MainForm.Entry creates.
            BillConfig.CurrentConfig.ConnectionString = Sqlite.NewDatabase();
            Sqlite.Execute(BillConfig.CurrentConfig.ConnectionString,
                "CREATE TABLE [Invoice] ([BillNo] TEXT, [Customer] TEXT, [Goods] TEXT, [Price] TEXT, [BillState] TEXT)");
            return designer;
        }

        private static Control Entry(BackGroundPanel panel, string fieldName)
        {
            // ShowBill gives each item one control whose Tag is the item, so exactly one control
            // must match the field name.
            return panel.Panel1.Controls.Cast<Control>().Single(c => ((BillTemplateItemBase)c.Tag).FieldName == fieldName);
        }

        private static BackGroundPanel ShowBill(BillTemplate template, params string[] values)
        {
            BackGroundPanel panel = new BackGroundPanel();
            template.ShowBill(panel);
            string[] names = { "BillNo", "Customer", "Goods", "Price" };
            // Values fill fields in the order BillNo, Customer, Goods, Price; fewer values leave
            // the remaining fields untouched.
            for (int i = 0; i < values.Length; i++)
                Entry(panel, names[i]).Text = values[i];
            return panel;
        }

        private static void SaveBill(BillTemplate template)
        {
            List<ParameterDataTypeAndParameterValue> parameters = null;
            bool isSucess = false;
            string sql = template.GetAccessInsertSqlAndParameters(ref parameters, ref isSucess, "Saved");
            Assert.True(isSucess);
            // Mirrors MainForm.SaveBill, but runs the insert through the test's Sqlite helper.
            Sqlite.Execute(BillConfig.CurrentConfig.ConnectionString, sql, parameters.ConvertAll(p => p.ParameterValue).ToArray());
        }

        [Fact]
        public void TypedBillsAreSavedOfferedAgainAndFillTheirSameRowGroup()
        {
            TestDesigner designer = DesignInvoice();
            BillTemplate template = designer.GetTemplate();
            ShowBill(template, "B-1", "ACME", "Tea", "3");
            // Four typed values give a ValueModifyID of 4.
            Assert.Equal(4, template.ValueModifyID);
            SaveBill(template);
            ShowBill(template, "B-2", "Bolt", "Rice", "5");
            SaveBill(template);

            // With same-row filling off, typing Tea into Goods must not fill Price; the setting is
            // static.
            BillTemplate.UseSameRowFill = false;
            template = designer.GetTemplate();
            BackGroundPanel panel = ShowBill(template, "", "", "Tea");
            // The two saved bills come back as choices: Customer offers ACME and Bolt, and Price,
            // in the group, offers 3 and 5.
            Assert.Equal(new object[] { "ACME", "Bolt" }, ((ComboBox)Entry(panel, "Customer")).Items.Cast<object>());
            Assert.Equal(new object[] { "3", "5" }, ((ComboBox)Entry(panel, "Price")).Items.Cast<object>());
            Assert.Equal("", Entry(panel, "Price").Text);

            template.EnableAutoSameID();
            // After EnableAutoSameID, Rice matches the B-2 bill, so Price in its group becomes 5,
            // both on screen and in the template's field value.
            Entry(panel, "Goods").Text = "Rice";
            Assert.Equal("5", Entry(panel, "Price").Text);
            Assert.Equal("5", template.Fields["Price"][0].ItemValue);
        }

        [Fact]
        public void DoubleClickingTheBillNumberOpensTheSavedBill()
        {
            BillTemplate template = DesignInvoice().GetTemplate();
            ShowBill(template, "B-7", "ACME", "Tea", "3");
            SaveBill(template);
            // The bill number matches the saved bill while the other fields differ, so the test
            // can see them replaced.
            BackGroundPanel panel = ShowBill(template, "B-7", "", "Rice");
            int changed = 0;
            EventHandler handler = (s, e) => changed++;
            BillTemplate.RecordChanged += handler;
            try
            {
                // Reflection calls the protected OnDoubleClick so the DoubleClick handlers run
                // without a real mouse.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Entry(panel, "BillNo"), new object[] { EventArgs.Empty });
            }
            finally
            {
                // RecordChanged is static, so the handler is removed even if the call throws.
                BillTemplate.RecordChanged -= handler;
            }
            Assert.Equal(1, changed);
            Assert.IsType<TextBox>(Entry(panel, "BillNo"));
            // Rice is replaced by the saved Tea, and Customer and Price are loaded from B-7.
            Assert.Equal(new[] { "ACME", "Tea", "3" }, new[] { "Customer", "Goods", "Price" }.Select(f => Entry(panel, f).Text));
        }

        [Fact]
        public void EntryMenuMovesTheFieldInTheDesignerAndSetsPrinting()
        {
            TestDesigner designer = DesignInvoice();
            BillTemplate template = designer.GetTemplate();
            // DesignBill ties the template to this designer, so moves made from entry reach it and
            // raise its bound events.
            template.DesignBill(designer, new BackGroundPanel());
            List<object> moved = new List<object>();
            designer.DrawObjectBoundChanged += (s, e) => moved.Add(s);
            BackGroundPanel panel = ShowBill(template);
            Control customer = Entry(panel, "Customer");
            BillTemplateItemBase item = (BillTemplateItemBase)customer.Tag;
            RectangleF bound = item.GetBound();
            ContextMenuStrip menu = customer.ContextMenuStrip;
            // WM_CONTEXTMENU from the keyboard, as a user opens the field's menu.
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(customer, new object[] { Message.Create(customer.Handle, 0x7B, customer.Handle, new IntPtr(-1)) });

            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Move right").PerformClick();
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Move up").PerformClick();
            // Move right adds 1 to X and Move up subtracts 1 from Y, on both the item and its
            // control.
            Assert.Equal(new PointF(bound.X + 1, bound.Y - 1), item.GetBound().Location);
            Assert.Equal(new Point((int)bound.X + 1, (int)bound.Y - 1), customer.Location);
            Assert.Equal(new object[] { item, item }, moved);

            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Cancel print").PerformClick();
            Assert.False(item.CanPrint);
            Assert.Equal(SystemColors.GrayText, customer.ForeColor);
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Enable print").PerformClick();
            Assert.True(item.CanPrint);
            menu.Close();
        }

        [Fact]
        public void DesignBillSizesTheDesignerAndHandsItTheTemplate()
        {
            BillTemplate template = new BillTemplate();
            template.TemplateName = "Receipt";
            template.Width = 320;
            template.Height = 240;
            template.DrawObjectList.Add(new BillTemplateItemRectangle(5, 5, 50, 20));
            PreFillFieldInfo info = new PreFillFieldInfo();
            template.PreFillFieldInfos = new List<PreFillFieldInfo> { info };
            BillDesignerCtrl designer = new BillDesignerCtrl();
            int loaded = 0;
            designer.LoadedTemplate += (s, e) => loaded++;
            BackGroundPanel panel = new BackGroundPanel();

            template.DesignBill(designer, panel);
            // The designer takes the template's 320 by 240 size and becomes the first control in
            // Panel1.
            Assert.Equal(new Size(320, 240), designer.Size);
            Assert.Same(designer, panel.Panel1.Controls[0]);
            // The designer works on the template's own list, not a copy, so items drawn in it
            // change DrawObjectList.
            Assert.Same(template.DrawObjectList, designer.GraphicsList);
            Assert.Same(info, Assert.Single(designer.PreFillFieldInfos));
            Assert.Equal(1, loaded);
            Assert.Equal("Receipt", designer.GetTemplate().TemplateName);
        }
    }
}
