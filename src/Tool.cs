/*
 * Abstract base for the designer's drawing tools. BillDesignerCtrl calls the active tool's mouse
 * methods with itself and, for down and move, a Graphics it disposes after the call; the base
 * versions do nothing. A derived tool reports changes through the protected On methods, since a C#
 * event can be raised only inside its declaring class. Each passes the element as sender, and the
 * designer re-raises them to its own subscribers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using BillTemplateTools.TemplateControl;
using BillTemplateTools.HelpLib;

namespace BillTemplateTools
{
    // This class serves as a base class for various drawing tools used in
    // the Drawing application.
    public abstract class Tool
    {
        #region Public Events
        public event EventHandler AddingNewDrawObject;

        public event EventHandler SelectedChanged;

        public event EventHandler DrawObjectBoundChanged;

        /// <summary>
        /// 供派生工具引发事件，元素作为 sender。
        /// </summary>
        protected void OnAddingNewDrawObject(BillTemplateItemBase drawObject)
        {
            if (AddingNewDrawObject != null)
                AddingNewDrawObject(drawObject, EventArgs.Empty);
        }

        protected void OnSelectedChanged(BillTemplateItemBase drawObject)
        {
            if (SelectedChanged != null)
                SelectedChanged(drawObject, EventArgs.Empty);
        }

        protected void OnDrawObjectBoundChanged(BillTemplateItemBase drawObject)
        {
            if (DrawObjectBoundChanged != null)
                DrawObjectBoundChanged(drawObject, EventArgs.Empty);
        }

        #endregion

        #region Mouse Events

        // The MouseDown event handler.
        public virtual void OnMouseDown(BillTemplateTools.TemplateControl.BillDesignerCtrl drawArea, MouseEventArgs e, Graphics g)
        {
        }

        // The MouseMove event handler.
        public virtual void OnMouseMove(BillTemplateTools.TemplateControl.BillDesignerCtrl drawArea, MouseEventArgs e, Graphics g)
        {
        }

        // The MouseUp event handler.
        public virtual void OnMouseUp(BillTemplateTools.TemplateControl.BillDesignerCtrl drawArea, MouseEventArgs e)
        {
        }
        #endregion
    }
}
