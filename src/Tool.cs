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
        /// <summary>
        /// Base class for the drawing tools. The designer forwards mouse input to the active tool,
        /// and the tool reports new items, selection changes and bound changes through these
        /// events.
        /// </summary>
        public event EventHandler AddingNewDrawObject;

        public event EventHandler SelectedChanged;

        public event EventHandler DrawObjectBoundChanged;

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
