/*
 * A rectangular template item whose geometry lives in one RectangleF, which drawing, hit testing,
 * handle placement, moving, resizing and normalizing all read or rewrite. ToolRectangle creates it
 * at 1 by 1 and drags handle 5, and ToolPointer moves it or drags any handle. Both tools then call
 * Normalize, because a drag past the opposite edge leaves a negative width or height. Copies and
 * drawn items take IDs from the shared static FieldNum counter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BillTemplateTools
{
    /// <summary>
    /// 矩形模板元素，由矩形工具绘制。
    /// </summary>
    [Serializable]
    public class BillTemplateItemRectangle : BillTemplateItemBase
    {
        #region 构造函数

        private RectangleF rectangle;

        public BillTemplateItemRectangle(float x, float y, float width, float height)
        {
            this.rectangle = new RectangleF(x, y, width, height);
            // Styling comes from the base class's LastUsedColor and LastUsedPenWidth as they are
            // at construction.
            this.Color = LastUsedColor;
            this.PenWidth = LastUsedPenWidth;
        }

        /// <summary>
        /// 完全相同的副本（包括ID和选中状态）。
        /// </summary>
        public override BillTemplateItemBase Clone()
        {
            // A shallow copy: the RectangleF is a struct and is copied, but reference fields such
            // as ItemFont are shared with the original.
            return (BillTemplateItemBase)this.MemberwiseClone();
        }

        /// <summary>
        /// 新ID、未选中的副本。
        /// </summary>
        public override BillTemplateItemBase CopyBillTemplateItem()
        {
            BillTemplateItemBase copy = this.Clone();
            // Pre-increment takes the next number from the counter that ToolRectangle also uses;
            // with FieldNum at 7, the copy gets ID 8 and FieldNum becomes 8.
            copy.ID = ++FieldNum;
            copy.SetSelected(false);
            return copy;
        }

        #endregion

        #region 公共方法

        public override RectangleF GetBound()
        {
            return this.rectangle;
        }

        public override bool SetBound(RectangleF rect)
        {
            // Any rectangle is accepted as given, negative sizes included, and the call always
            // reports success.
            this.rectangle = rect;
            return true;
        }

        public override int HandleCount
        {
            get { return 8; }
        }

        public override void Draw(Graphics g)
        {
            // Paints fill, then outline, then text, then handles, so each layer goes over the one
            // before.
            using (Brush brush = new SolidBrush(this.BackColor))
                g.FillRectangle(brush, this.rectangle);
            using (Pen pen = new Pen(this.Color, this.PenWidth))
                g.DrawRectangle(pen, this.rectangle.X, this.rectangle.Y, this.rectangle.Width, this.rectangle.Height);

            object content = this.GetDesignDrawContent();
            // DrawString with a layout rectangle wraps the field name inside the item; the default
            // control font is used when ItemFont is null.
            if (content != null)
                using (Brush textBrush = new SolidBrush(this.Color))
                    g.DrawString(content.ToString(), this.ItemFont ?? Control.DefaultFont, textBrush, this.rectangle);

            if (this.Selected)
                for (int i = 1; i <= this.HandleCount; i++)
                    g.FillRectangle(Brushes.Black, this.GetHandleRectangle(i));
        }

        public override object GetDesignDrawContent()
        {
            return this.FieldName;
        }

        /// <summary>
        /// 控制点从左上角起顺时针编号 1-8。
        /// </summary>
        private PointF GetHandle(int handleNumber)
        {
            float xCenter = this.rectangle.X + this.rectangle.Width / 2;
            float yCenter = this.rectangle.Y + this.rectangle.Height / 2;
            switch (handleNumber)
            {
                case 1: return new PointF(this.rectangle.Left, this.rectangle.Top);
                case 2: return new PointF(xCenter, this.rectangle.Top);
                case 3: return new PointF(this.rectangle.Right, this.rectangle.Top);
                case 4: return new PointF(this.rectangle.Right, yCenter);
                case 5: return new PointF(this.rectangle.Right, this.rectangle.Bottom);
                case 6: return new PointF(xCenter, this.rectangle.Bottom);
                case 7: return new PointF(this.rectangle.Left, this.rectangle.Bottom);
                // The default case covers handle 8 and any number outside 1 to 8.
                default: return new PointF(this.rectangle.Left, yCenter);
            }
        }

        private RectangleF GetHandleRectangle(int handleNumber)
        {
            PointF point = this.GetHandle(handleNumber);
            // A 7 by 7 square around the handle point. Handle 5 of (20,15,50,30) sits at (70,45)
            // and hits anywhere in (67,42,7,7).
            return new RectangleF(point.X - 3, point.Y - 3, 7, 7);
        }

        #region HitDetect

        /// <summary>
        /// 返回选中元素的控制点编号，元素内部返回0，否则返回-1。
        /// </summary>
        public override int HitTest(PointF point, Graphics g)
        {
            // Handles are tried only on a selected item and in order 1 to 8, so where handles
            // overlap on a tiny rectangle the lowest number wins. An unselected item only reports
            // 0 or -1.
            if (this.Selected)
                for (int i = 1; i <= this.HandleCount; i++)
                    if (this.GetHandleRectangle(i).Contains(point))
                        return i;
            return this.PointInObject(point) ? 0 : -1;
        }

        protected override bool PointInObject(PointF point)
        {
            return this.rectangle.Contains(point);
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            switch (handleNumber)
            {
                case 1:
                case 5:
                    return Cursors.SizeNWSE;
                case 2:
                case 6:
                    return Cursors.SizeNS;
                case 3:
                case 7:
                    return Cursors.SizeNESW;
                case 4:
                case 8:
                    return Cursors.SizeWE;
                default:
                    return Cursors.Default;
            }
        }

        #endregion

        public override void Move(float deltaX, float deltaY)
        {
            this.rectangle.X += deltaX;
            this.rectangle.Y += deltaY;
        }

        /// <summary>
        /// 把指定控制点移到 point，对边不动。
        /// </summary>
        public override void MoveHandleTo(PointF point, int handleNumber)
        {
            // Each handle moves only the edges it touches: two for a corner, one for a middle
            // handle. Handle 5 dragged to (90,55) on (20,15,50,30) gives (20,15,70,40); dragging
            // past the opposite edge yields a negative size for Normalize to fix.
            float left = this.rectangle.Left;
            float top = this.rectangle.Top;
            float right = this.rectangle.Right;
            float bottom = this.rectangle.Bottom;

            if (handleNumber == 1 || handleNumber == 7 || handleNumber == 8)
                left = point.X;
            if (handleNumber == 3 || handleNumber == 4 || handleNumber == 5)
                right = point.X;
            if (handleNumber == 1 || handleNumber == 2 || handleNumber == 3)
                top = point.Y;
            if (handleNumber == 5 || handleNumber == 6 || handleNumber == 7)
                bottom = point.Y;

            this.rectangle = new RectangleF(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// 使宽度和高度为正。
        /// </summary>
        public override void Normalize()
        {
            // Swaps edges where needed: (50,40,-30,-30) has left 50 and right 20, so it becomes
            // (20,10,30,30).
            this.rectangle = RectangleF.FromLTRB(
                Math.Min(this.rectangle.Left, this.rectangle.Right),
                Math.Min(this.rectangle.Top, this.rectangle.Bottom),
                Math.Max(this.rectangle.Left, this.rectangle.Right),
                Math.Max(this.rectangle.Top, this.rectangle.Bottom));
        }

        #endregion
    }
}
