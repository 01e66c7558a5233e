/*
 * Subclasses the designer control to reach its protected mouse handlers, so tests can press, drag
 * and pick context-menu entries without a real window or mouse.
 */
using System.Windows.Forms;
using BillTemplateTools.TemplateControl;

namespace BillTemplateTools.Tests
{
    /// <summary>
    /// Raises the designer's mouse events as a user's mouse would.
    /// </summary>
    internal class TestDesigner : BillDesignerCtrl
    {
        public void Down(int x, int y, MouseButtons button = MouseButtons.Left)
        {
            OnMouseDown(new MouseEventArgs(button, 1, x, y, 0));
        }

        public void Drag(int x1, int y1, int x2, int y2)
        {
            Down(x1, y1);
            // The move carries the left button, as a real drag would, and comes between the down
            // and the up events, which both occur at the two points.
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
        }

        /// <summary>
        /// Clicks every top-level context-menu item whose text matches exactly; submenus are not
        /// searched.
        /// </summary>
        public void ClickMenu(string text)
        {
            foreach (ToolStripItem item in this.ContextMenuStrip.Items)
                if (item.Text == text)
                    item.PerformClick();
        }
    }
}
