/*
 * Discontinuous-cell tool adding nothing to ToolRectangle; registered under DiscontinuousCell.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using BillTemplateTools.TemplateControl;

namespace BillTemplateTools
{
    public class ToolDiscontinuous : ToolRectangle
    {

    }
}
