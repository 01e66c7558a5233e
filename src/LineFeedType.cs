namespace BillTemplateTools
{
    /// <summary>
    /// 文本元素的换行方式。
    /// </summary>
    public enum LineFeedType
    {
        NoWrap = 0,
        Wrap
    }
}
