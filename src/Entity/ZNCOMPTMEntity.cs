// Entity of table ZNCOMPTM, part of the rest of the ERP that this screen reads; written from its callers.
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>Company code master (ZNCOMPTM). 公司代碼</summary>
    public class ZNCOMPTMEntity : EntityObject
    {
        [AttributeMapping(TableName = "ZNCOMPTM", ColumnName = "COMP_CODE")]
        public string COMP_CODE
        {
            get { return _COMP_CODE; }
            set { _COMP_CODE = value; }
        }

        private string _COMP_CODE = "";
    }
}
