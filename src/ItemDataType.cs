/*
 * Five item kinds numbered from 0, so Text is 0 and Picture is 4.
 */
namespace BillTemplateTools
{
    /// <summary>
    /// 模板项目的类型。
    /// </summary>
    public enum ItemDataType
    {
        Text = 0,
        CheckBox,
        ContinuousCell,
        DiscontinuousCell,
        Picture
    }
}
