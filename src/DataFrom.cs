namespace BillTemplateTools
{
    /// <summary>
    /// 元素数据来源：录入或数据库。
    /// </summary>
    public enum DataFrom
    {
        Input = 0,
        DataBase
    }
}
