/*
 * Drives the designer and its tools through TestDesigner's Drag, Down and ClickMenu and through
 * the properties dialog. The tests check item bounds, selection, IDs and the events raised. Newly
 * drawn items show up at GraphicsList index 0. Parallel runs are turned off for the whole assembly
 * because the tests share static state such as the ID counter and BillConfig.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using BillTemplateTools.TemplateControl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BillTemplateTools.Tests
{
    public class DesignerTests
    {
        [Fact]
        public void ToolRectangleDrawsASelectedItemIntoTheGraphicsList()
        {
            BillDesignerCtrl designer = new BillDesignerCtrl();
            // The tool is driven directly, so its own events are watched rather than the
            // designer's.
            ToolRectangle tool = new ToolRectangle();
            List<object> added = new List<object>(), bounded = new List<object>();
            tool.AddingNewDrawObject += (s, e) => added.Add(s);
            tool.DrawObjectBoundChanged += (s, e) => bounded.Add(s);
            designer.ActiveTool = BillDesignerCtrl.DrawToolType.Rectangle;

            using (Graphics g = designer.CreateGraphics())
            {
                tool.OnMouseDown(designer, new MouseEventArgs(MouseButtons.Left, 1, 50, 40, 0), g);
                // Moving up and left from (50,40) to (20,10) gives a negative size, which release
                // must normalize to (20,10,30,30).
                tool.OnMouseMove(designer, new MouseEventArgs(MouseButtons.Left, 0, 20, 10, 0), g);
            }
            tool.OnMouseUp(designer, new MouseEventArgs(MouseButtons.Left, 1, 20, 10, 0));

            BillTemplateItemBase item = Assert.Single(added) as BillTemplateItemBase;
            Assert.Same(item, designer.GraphicsList[0]);
            Assert.Same(item, Assert.Single(bounded));
            Assert.True(item.Selected);
            Assert.Equal(new RectangleF(20, 10, 30, 30), item.GetBound());
            // OnMouseUp switches the designer it was given back to Pointer.
            Assert.Equal(BillDesignerCtrl.DrawToolType.Pointer, designer.ActiveTool);
        }

        [Fact]
        public void SameSizeToTargetKeepsLocationAndTakesTargetSize()
        {
            BillTemplateItemRectangle item = new BillTemplateItemRectangle(5, 6, 10, 10);
            item.SameSizeToTarget(new BillTemplateItemRectangle(100, 100, 40, 25));
            // Only the size is taken: (5,6) stays, and the 40 by 25 size comes from the target.
            Assert.Equal(new RectangleF(5, 6, 40, 25), item.GetBound());
        }

        [Fact]
        public void MouseDrawsSelectsMovesAndResizesItems()
        {
            TestDesigner designer = new TestDesigner();
            designer.Size = new Size(400, 300);
            List<object> selected = new List<object>(), bounded = new List<object>();
            designer.SelectedDrawObjectChanged += (s, e) => selected.Add(s);
            designer.DrawObjectBoundChanged += (s, e) => bounded.Add(s);

            designer.ActiveTool = BillDesignerCtrl.DrawToolType.ContinuousCell;
            designer.Drag(10, 10, 60, 40);
            BillTemplateItemBase first = designer.GraphicsList[0];
            // Each drawing tool hands back to the pointer, so the tool is set again before the
            // second drag.
            designer.ActiveTool = BillDesignerCtrl.DrawToolType.Rectangle;
            designer.Drag(100, 100, 150, 130);
            // The newer item is now at index 0.
            BillTemplateItemBase second = designer.GraphicsList[0];
            Assert.Equal(new object[] { first, second }, selected);
            Assert.Equal(new object[] { first, second }, bounded);
            Assert.False(first.Selected);

            // The pointer: click selects, drag moves, the bottom-right handle resizes.
            designer.Drag(20, 20, 30, 25);
            Assert.True(first.Selected);
            Assert.False(second.Selected);
            // The press at (20,20) hits the unselected first item's body, so the drag moves
            // (10,10,50,30) by (10,5).
            Assert.Equal(new RectangleF(20, 15, 50, 30), first.GetBound());
            // (70,45) is handle 5 of (20,15,50,30); dragging it to (90,55) makes the item 70 by 40
            // without a new selection event.
            designer.Drag(70, 45, 90, 55);
            Assert.Equal(new RectangleF(20, 15, 70, 40), first.GetBound());
            Assert.Same(first, designer.FirstSelectedDrawObject);
            Assert.Equal(new object[] { first, first }, bounded.Skip(2));

            // A locked item is selected but stays put; a click on nothing unselects.
            second.IsLock = true;
            // The press still selects the locked item, but OnMouseMove skips it, so its bounds
            // stay and no bound event follows.
            designer.Drag(110, 110, 200, 200);
            Assert.True(second.Selected);
            Assert.Equal(new RectangleF(100, 100, 50, 30), second.GetBound());
            // Nothing is under (300,250), so every item is unselected and the change reports null.
            designer.Down(300, 250);
            Assert.Null(designer.FirstSelectedDrawObject);
            Assert.Null(selected.Last());
        }

        [Fact]
        public void ContextMenuDeletesCopiesPastesAndSelectsAll()
        {
            TestDesigner designer = new TestDesigner();
            designer.ActiveTool = BillDesignerCtrl.DrawToolType.Rectangle;
            designer.Drag(10, 10, 40, 30);
            designer.ActiveTool = BillDesignerCtrl.DrawToolType.Rectangle;
            designer.Drag(100, 10, 140, 30);
            // The earlier rectangle sits at index 1 because the newer one was put ahead of it. The
            // newer one is still selected, and it is what Delete removes.
            BillTemplateItemBase kept = designer.GraphicsList[1];
            kept.FieldName = "Customer";

            designer.ClickMenu("Delete");
            Assert.Same(kept, Assert.Single(GraphicsItems(designer)));

            designer.Down(15, 15);
            designer.ClickMenu("Copy");
            // The right press picks the paste position: the copy keeps the 30 by 20 size and lands
            // at (200,150).
            designer.Down(200, 150, MouseButtons.Right);
            designer.ClickMenu("Paste");
            BillTemplateItemBase pasted = designer.GraphicsList[0];
            Assert.NotSame(kept, pasted);
            Assert.NotEqual(kept.ID, pasted.ID);
            Assert.Equal("Customer", pasted.FieldName);
            Assert.Equal(new RectangleF(200, 150, 30, 20), pasted.GetBound());
            Assert.True(pasted.Selected);
            Assert.False(kept.Selected);

            designer.ClickMenu("Select all");
            Assert.Equal(2, designer.GraphicsList.SelectionCount);
        }

        [Fact]
        public void TemplatePropertiesDialogStoresNameCatalogAndPaper()
        {
            TestDesigner designer = new TestDesigner();
            // The dialog is filled from a timer tick that fires while it is showing, then closed
            // with its accept button before the properties are read back.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Template properties");
                if (dialog == null)
                    return;
                timer.Stop();
                // Relies on control order: the first text box takes the name and the second takes
                // the catalog.
                TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
                boxes[0].Text = "Invoice";
                boxes[1].Text = "Sales";
                dialog.Controls.OfType<ComboBox>().Single().SelectedItem = PaperKind.A5;
                dialog.Controls.OfType<NumericUpDown>().First().Value = 21.5m;
                ((Button)dialog.AcceptButton).PerformClick();
            };
            timer.Start();
            designer.ClickMenu("Template properties");

            BillTemplate template = designer.GetTemplate();
            Assert.Equal("Invoice", template.TemplateName);
            Assert.Equal("Sales", template.BillCatalog);
            Assert.Equal(PaperKind.A5, template.Kind);
            Assert.Equal(21.5f, template.CustomPaperWidth);
        }

        /// <summary>
        /// GraphicsList offers Count and an indexer; this wraps them as a sequence so Assert.Single
        /// can be used.
        /// </summary>
        private static IEnumerable<BillTemplateItemBase> GraphicsItems(BillDesignerCtrl designer)
        {
            for (int i = 0; i < designer.GraphicsList.Count; i++)
                yield return designer.GraphicsList[i];
        }
    }
}
