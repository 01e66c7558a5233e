/*
 * Pointer tool spread over one press, drag and release. MouseDown chooses the target and whether a
 * handle is grabbed, MouseMove moves or resizes it, and MouseUp normalizes it and reports the new
 * bounds. The fields carry that state between the three calls.
 */
using System.Drawing;
using System.Windows.Forms;

using BillTemplateTools.TemplateControl;

namespace BillTemplateTools
{
    /// <summary>
    /// 指针工具：选择、移动元素，拖动控制点改变大小。
    /// </summary>
    public class ToolPointer : Tool
    {
        private BillTemplateItemBase target;
        /// <summary>
        /// 0 表示移动元素，大于0 表示拖动该控制点。
        /// </summary>
        private int handleNumber;
        private Point lastPoint;
        private bool changed;

        public override void OnMouseDown(BillDesignerCtrl drawArea, MouseEventArgs e, Graphics g)
        {
            BillTemplateItemList list = drawArea.GraphicsList;
            this.target = null;
            this.changed = false;
            this.lastPoint = e.Location;

            // When items overlap, the first item in list order whose HitTest is 0 or more wins.
            for (int i = 0; i < list.Count && this.target == null; i++)
            {
                int hit = list[i].HitTest(e.Location, g);
                if (hit >= 0)
                {
                    this.target = list[i];
                    this.handleNumber = hit;
                }
            }

            // Grabbing a handle keeps the current selection. Any other press selects only the hit
            // item, or nothing, and reports it, with null for empty space.
            if (this.target == null || this.handleNumber == 0)
            {
                for (int i = 0; i < list.Count; i++)
                    list[i].SetSelected(false);
                if (this.target != null)
                    this.target.SetSelected(true);
                OnSelectedChanged(this.target);
            }
            drawArea.Refresh();
        }

        public override void OnMouseMove(BillDesignerCtrl drawArea, MouseEventArgs e, Graphics g)
        {
            if (e.Button != MouseButtons.Left || this.target == null || this.target.IsLock)
                return;

            // Moves are relative to the last mouse point: pressing at (20,20) and moving to
            // (30,25) moves the item by (10,5).
            if (this.handleNumber > 0)
                this.target.MoveHandleTo(e.Location, this.handleNumber);
            else
                this.target.Move(e.X - this.lastPoint.X, e.Y - this.lastPoint.Y);
            this.lastPoint = e.Location;
            this.changed = true;
            drawArea.Refresh();
        }

        public override void OnMouseUp(BillDesignerCtrl drawArea, MouseEventArgs e)
        {
            // A click without dragging, or a drag on a locked item, raises no bound change.
            if (this.target != null && this.changed)
            {
                this.target.Normalize();
                OnDrawObjectBoundChanged(this.target);
            }
            this.target = null;
            drawArea.Refresh();
        }
    }
}
