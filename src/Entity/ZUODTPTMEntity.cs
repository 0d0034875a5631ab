// Entity of table ZUODTPTM, part of the rest of the ERP that this screen reads; written from its callers.
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>Order type master (ZUODTPTM). 單據類別</summary>
    public class ZUODTPTMEntity : EntityObject
    {
        [AttributeMapping(TableName = "ZUODTPTM", ColumnName = "ODTP_CODE")]
        public string ODTP_CODE
        {
            get { return _ODTP_CODE; }
            set { _ODTP_CODE = value; }
        }

        private string _ODTP_CODE = "";
    }
}
