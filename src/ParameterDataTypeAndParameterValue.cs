/*
 * Serializable type and value of one insert parameter, as returned by
 * GetAccessInsertSqlAndParameters.
 */
using System;
using System.Data;

namespace BillTemplateTools
{
    /// <summary>
    /// 保存单据时一个参数的类型和值。
    /// </summary>
    [Serializable]
    public class ParameterDataTypeAndParameterValue
    {
        public DbType ParameterDataType;
        public object ParameterValue;
    }
}
