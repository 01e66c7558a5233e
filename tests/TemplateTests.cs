/*
 * Tests BillTemplate's serialisation, its insert SQL builder and its auto-complete data loading.
 * NewTemplate and Field build templates in memory, with each field both drawn and indexed by name.
 * The last test sets up two SQLite databases: a bills table, read through BillConfig's connection
 * string, and a separate source for a pre-filled field. The test then checks which store feeds
 * each field, how rows are grouped and whether results are cached.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace BillTemplateTools.Tests
{
    public class TemplateTests
    {
        /// <summary>
        /// Each item goes into DrawObjectList and also into Fields as a one-element list under its
        /// FieldName, so both views hold the same object.
        /// </summary>
        private static BillTemplate NewTemplate(string name, params BillTemplateItemBase[] items)
        {
            BillTemplate template = new BillTemplate();
            template.TemplateName = name;
            foreach (BillTemplateItemBase item in items)
            {
                template.DrawObjectList.Add(item);
                template.Fields[item.FieldName] = new List<BillTemplateItemBase> { item };
            }
            return template;
        }

        private static BillTemplateItemRectangle Field(string name, string sameRowID = null)
        {
            // Every field gets the same 80×20 bound at the origin, because these tests only care
            // about names and values.
            BillTemplateItemRectangle item = new BillTemplateItemRectangle(0, 0, 80, 20);
            item.FieldName = name;
            item.SameRowID = sameRowID;
            return item;
        }

        [Fact]
        public void TemplateIsWrittenAndReadBackWithBinaryFormatter()
        {
            BillTemplateItemRectangle item = Field("Customer");
            item.UseNonSameIDPerception = true;
            BillTemplate template = NewTemplate("Invoice", item);
            template.Width = 600;
            template.Height = 400;
            template.Kind = PaperKind.A5;
            template.PaperDirection = 2;

            // The stream is rewound before reading, otherwise Deserialize would start at the end
            // of the written data.
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, template);
            stream.Position = 0;
            BillTemplate read = (BillTemplate)new BinaryFormatter().Deserialize(stream);

            Assert.Equal("Invoice", read.TemplateName);
            Assert.Equal(new SizeF(600, 400), new SizeF(read.Width, read.Height));
            Assert.Equal(PaperKind.A5, read.Kind);
            Assert.Equal(2, read.PaperDirection);
            BillTemplateItemBase readItem = read.DrawObjectList[0];
            Assert.Equal(new RectangleF(0, 0, 80, 20), readItem.GetBound());
            Assert.True(readItem.UseNonSameIDPerception);
            // Assert.Same shows that the formatter keeps object identity, so the Fields index and
            // DrawObjectList still share one item after reading.
            Assert.Same(readItem, read.Fields["Customer"][0]);
        }

        [Fact]
        public void InsertSqlHasAParameterPerFieldAndFailsWithoutBillNumber()
        {
            BillTemplateItemRectangle billNo = Field("BillNo");
            billNo.IsBillNo = true;
            BillTemplateItemRectangle customer = Field("Customer");
            customer.ItemValue = "ACME";
            BillTemplate template = NewTemplate("Invoice", billNo, customer);
            List<ParameterDataTypeAndParameterValue> parameters = null;
            // isSucess starts as true so the test can show the method setting it to false.
            bool isSucess = true;

            // BillNo is marked as the bill number but has no value yet, so the call reports
            // failure but still returns SQL. The SQL has one "?" per field in drawing order, then
            // a BillState column for the "New" argument.
            string sql = template.GetAccessInsertSqlAndParameters(ref parameters, ref isSucess, "New");
            Assert.False(isSucess);
            Assert.Equal("INSERT INTO [Invoice] ([BillNo], [Customer], [BillState]) VALUES (?, ?, ?)", sql);

            billNo.ItemValue = "B-1";
            // The extra argument replaces the template name as the target table.
            sql = template.GetAccessInsertSqlAndParameters(ref parameters, ref isSucess, "New", "Archive");
            Assert.True(isSucess);
            Assert.StartsWith("INSERT INTO [Archive] (", sql);
            // The parameter values follow the column order, and the state value comes last.
            Assert.Equal(new object[] { "B-1", "ACME", "New" }, parameters.ConvertAll(p => p.ParameterValue));
            Assert.All(parameters, p => Assert.Equal(DbType.String, p.ParameterDataType));
        }

        [Fact]
        public void AutoCompleteDataIsReadFromTheBillsTableAndPreFillSources()
        {
            string bills = Sqlite.NewDatabase();
            Sqlite.Execute(bills, "CREATE TABLE [Invoice] ([Customer] TEXT, [City] TEXT, [Goods] TEXT, [Price] TEXT, [BillState] TEXT)");
            // The first two rows are identical, so the assertions below can show that duplicates
            // collapse.
            foreach (object[] row in new[] { new object[] { "ACME", "Paris", "Tea", "3" }, new object[] { "ACME", "Paris", "Tea", "3" }, new object[] { "Bolt", "Rome", "Rice", "5" } })
                Sqlite.Execute(bills, "INSERT INTO [Invoice] ([Customer], [City], [Goods], [Price]) VALUES (?, ?, ?, ?)", row);
            string stock = Sqlite.NewDatabase();
            Sqlite.Execute(stock, "CREATE TABLE [Cities] ([Name] TEXT)");
            Sqlite.Execute(stock, "INSERT INTO [Cities] ([Name]) VALUES (?)", "Oslo");
            BillTemplateTools.HelpLib.BillConfig.CurrentConfig.ConnectionString = bills;

            // Goods and Price share the same-row ID "g", so they load together as one table.
            // Customer and City have no ID and each get their own list of values.
            BillTemplate template = NewTemplate("Invoice", Field("Customer"), Field("City"), Field("Goods", "g"), Field("Price", "g"));
            PreFillFieldInfo city = new PreFillFieldInfo();
            city.PreFillFieldName = "City";
            city.IsPreConn = true;
            city.PreFillProvider = Sqlite.Provider;
            city.PreFillConnStr = stock;
            city.PreFillTableName = "Cities";
            city.PreFillDBFieldName = "Name";
            template.PreFillFieldInfos = new List<PreFillFieldInfo> { city };
            int loaded = 0;
            template.LoadedAutoCompleteDatas += (s, e) => loaded++;

            // Customer is read from the bills table with duplicates removed. City comes from the
            // pre-fill database, so Paris from the bills is absent. Goods and Price are not in
            // this dictionary, so it holds two keys.
            Dictionary<string, string[]> values = template.NonSameRowIDDatas;
            Assert.Equal(new[] { "ACME", "Bolt" }, values["Customer"]);
            Assert.Equal(new[] { "Oslo" }, values["City"]);
            Assert.Equal(2, values.Count);
            // A second read returns the same dictionary, and the load event fires only once, so
            // the data is cached after the first load.
            Assert.Same(values, template.NonSameRowIDDatas);
            Assert.Equal(1, loaded);

            DataTable goods = template.SameRowIDDatas["g"];
            // The three Tea/Rice rows reduce to two distinct rows, and only the grouped columns
            // Goods and Price are present.
            Assert.Equal(2, goods.Rows.Count);
            Assert.Equal(new object[] { "Rice", "5" }, goods.Select("[Goods] = 'Rice'")[0].ItemArray);
        }
    }
}
