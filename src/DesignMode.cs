/*
 * Two modes; Design is set to 0, so Input is 1.
 */
namespace BillTemplateTools
{
    /// <summary>
    /// 系统模式：单据设计器或录入界面。
    /// </summary>
    public enum DesignMode
    {
        Design = 0,
        Input
    }
}
