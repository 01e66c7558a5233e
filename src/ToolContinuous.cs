/*
 * Continuous-cell tool with no members of its own; the designer registers it under ContinuousCell.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BillTemplateTools.TemplateControl;

namespace BillTemplateTools
{
    public class ToolContinuous : ToolRectangle
    {
    }
}
