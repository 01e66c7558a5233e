/*
 * Picture tool with no members beyond ToolRectangle; the designer stores it under Picture.
 */
using System.Windows.Forms;

using BillTemplateTools.TemplateControl;
using BillTemplateTools.HelpLib;
namespace BillTemplateTools
{
    public class ToolDrawPicture : ToolRectangle
    {
    }
}
