/*
 * Rectangle tool. A press adds a selected 1 by 1 rectangle with the next ID, and dragging pulls
 * its bottom-right corner. Release normalizes it, reports its bounds and hands control back to the
 * pointer tool.
 */
using System.Drawing;
using System.Windows.Forms;

using BillTemplateTools.TemplateControl;

namespace BillTemplateTools
{
    /// <summary>
    /// 矩形工具：按下鼠标新建元素，拖动确定其大小。
    /// </summary>
    public class ToolRectangle : Tool
    {
        private BillTemplateItemBase newObject;

        public override void OnMouseDown(BillDesignerCtrl drawArea, MouseEventArgs e, Graphics g)
        {
            // Every other item is unselected, so the new one is the only selection.
            for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                drawArea.GraphicsList[i].SetSelected(false);

            this.newObject = new BillTemplateItemRectangle(e.X, e.Y, 1, 1);
            this.newObject.ID = ++BillTemplateItemBase.FieldNum;
            this.newObject.SetSelected(true);
            drawArea.GraphicsList.Add(this.newObject);
            OnAddingNewDrawObject(this.newObject);
            drawArea.Refresh();
        }

        public override void OnMouseMove(BillDesignerCtrl drawArea, MouseEventArgs e, Graphics g)
        {
            if (e.Button == MouseButtons.Left && this.newObject != null)
            {
                // 5 是右下角的控制点。
                this.newObject.MoveHandleTo(e.Location, 5);
                drawArea.Refresh();
            }
        }

        public override void OnMouseUp(BillDesignerCtrl drawArea, MouseEventArgs e)
        {
            if (this.newObject == null)
                return;
            // Dragging up or left leaves a negative size; pressing at (50,40) and releasing at
            // (20,10) ends as (20,10,30,30).
            this.newObject.Normalize();
            OnDrawObjectBoundChanged(this.newObject);
            this.newObject = null;
            drawArea.ActiveTool = BillDesignerCtrl.DrawToolType.Pointer;
            drawArea.Refresh();
        }
    }
}
