// Entity of table MMIDTLM, part of the rest of the ERP that this screen reads; written from its callers.
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>Detail line of MMIDTLM, keyed by MMI_NO and MMI_SEQ. 物主貨品異動單身</summary>
    public class MMIDTLMEntity : EntityObject
    {
        [AttributeMapping(TableName = "MMIDTLM", ColumnName = "MMI_NO")]
        public string MMI_NO
        {
            get { return _MMI_NO; }
            set { _MMI_NO = value; }
        }

        [AttributeMapping(TableName = "MMIDTLM", ColumnName = "MMI_SEQ")]
        public int MMI_SEQ
        {
            get { return _MMI_SEQ; }
            set { _MMI_SEQ = value; }
        }

        private string _MMI_NO = "";
        private int _MMI_SEQ;
    }
}
