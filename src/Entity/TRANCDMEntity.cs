// Entity of table TRANCDM, part of the rest of the ERP that this screen reads; written from its callers.
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>Transaction code master (TRANCDM). 異動代碼</summary>
    public class TRANCDMEntity : EntityObject
    {
        [AttributeMapping(TableName = "TRANCDM", ColumnName = "TRANS_CODE")]
        public string TRANS_CODE
        {
            get { return _TRANS_CODE; }
            set { _TRANS_CODE = value; }
        }

        private string _TRANS_CODE = "";
    }
}
