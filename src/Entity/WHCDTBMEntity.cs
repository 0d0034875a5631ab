// Entity of table WHCDTBM, part of the rest of the ERP that this screen reads; written from its callers.
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>Warehouse code master (WHCDTBM). 倉庫代碼</summary>
    public class WHCDTBMEntity : EntityObject
    {
        [AttributeMapping(TableName = "WHCDTBM", ColumnName = "WH_CODE")]
        public string WH_CODE
        {
            get { return _WH_CODE; }
            set { _WH_CODE = value; }
        }

        private string _WH_CODE = "";
    }
}
