/*
 * Check-box rectangle tool: inherits all behaviour from ToolRectangle and fills its own
 * DrawToolType slot.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using BillTemplateTools.TemplateControl;
using BillTemplateTools.HelpLib;

namespace BillTemplateTools
{
    public class ToolCheckBoxRectangle : ToolRectangle
    {
    }
}
