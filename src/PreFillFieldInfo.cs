/*
 * Serializable description of a preset field: the template field it serves and the provider,
 * connection string, table and column its values come from, with IsPreConn switching it on.
 */
using System;

namespace BillTemplateTools 
{
    [Serializable]
    public class PreFillFieldInfo
    {
        public string PreFillFieldName;
        public string PreFillConnStr;
        public string PreFillProvider;
        public string PreFillTableName;
        public string PreFillDBFieldName;
        public bool IsPreConn;

        public override int GetHashCode()
        {
            return this.PreFillFieldName.GetHashCode();
        }
    }
}
