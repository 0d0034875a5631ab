// Entity of table MMIHDTM, part of the rest of the ERP that this screen reads; written from its callers.
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>Header row of MMIHDTM, the inventory movement document. 物主貨品異動單頭</summary>
    public class MMIHDTMEntity : EntityObject
    {
        /// <summary>
        /// MMI_NO is the document number of this header. MMIDTLMEntity maps a column with the same
        /// name on MMIDTLM, the detail table, next to its line number MMI_SEQ.
        /// </summary>
        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "MMI_NO")]
        public string MMI_NO
        {
            get { return _MMI_NO; }
            // The setter stores the value as given, with no trim, length or null check. Assigning
            // null replaces the "" default, so a reader of MMI_NO can then get null.
            set { _MMI_NO = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "COMP_CODE")]
        public string COMP_CODE
        {
            get { return _COMP_CODE; }
            set { _COMP_CODE = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ODTP_STATUS")]
        public string ODTP_STATUS
        {
            get { return _ODTP_STATUS; }
            set { _ODTP_STATUS = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "TRANS_CODE")]
        public string TRANS_CODE
        {
            get { return _TRANS_CODE; }
            set { _TRANS_CODE = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "WH_CODE")]
        public string WH_CODE
        {
            get { return _WH_CODE; }
            set { _WH_CODE = value; }
        }

        /// <summary>
        /// TRANS_DATE is a non-nullable DateTime. A header whose date was never set holds
        /// DateTime.MinValue (0001-01-01 00:00:00), and that value is the only "no date" this
        /// property can express.
        /// </summary>
        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "TRANS_DATE")]
        public DateTime TRANS_DATE
        {
            get { return _TRANS_DATE; }
            set { _TRANS_DATE = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ODTP_CODE")]
        public string ODTP_CODE
        {
            get { return _ODTP_CODE; }
            set { _ODTP_CODE = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "REFX_NO")]
        public string REFX_NO
        {
            get { return _REFX_NO; }
            set { _REFX_NO = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "MMI_ODTP_RMKS")]
        public string MMI_ODTP_RMKS
        {
            get { return _MMI_ODTP_RMKS; }
            set { _MMI_ODTP_RMKS = value; }
        }

        /// <summary>
        /// ZADD_DATE with ZADD_USER and ZCHG_DATE with ZCHG_USER are four independent columns.
        /// Nothing in this class fills or links them, so callers must set each pair themselves.
        /// </summary>
        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }

        /// <summary>
        /// ZSECURITY_CODE1 to ZSECURITY_CODE6 are six separate string columns with identical
        /// handling. Each one starts as "" and is stored exactly as assigned.
        /// </summary>
        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }

        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }

        /// <summary>
        /// ZSECURITY_RIGHT is the only int column of the header. It reads 0 until it is set, so an
        /// unset value cannot be told apart from a stored 0.
        /// </summary>
        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }

        /// <summary>
        /// Every string backing field starts as "". A newly constructed header therefore returns ""
        /// rather than null from each string property until a caller assigns something else.
        /// </summary>
        private string _MMI_NO = "";
        private string _COMP_CODE = "";
        private string _ODTP_STATUS = "";
        private string _TRANS_CODE = "";
        private string _WH_CODE = "";
        /// <summary>
        /// _TRANS_DATE, _ZADD_DATE and _ZCHG_DATE have no initializer, so by C# default each starts
        /// at DateTime.MinValue.
        /// </summary>
        private DateTime _TRANS_DATE;
        private string _ODTP_CODE = "";
        private string _REFX_NO = "";
        private string _MMI_ODTP_RMKS = "";
        private DateTime _ZADD_DATE;
        private string _ZADD_USER = "";
        private DateTime _ZCHG_DATE;
        private string _ZCHG_USER = "";
        private string _ZSECURITY_CODE1 = "";
        private string _ZSECURITY_CODE2 = "";
        private string _ZSECURITY_CODE3 = "";
        private string _ZSECURITY_CODE4 = "";
        private string _ZSECURITY_CODE5 = "";
        private string _ZSECURITY_CODE6 = "";
        /// <summary>
        /// With no initializer, _ZSECURITY_RIGHT starts at the C# default of 0.
        /// </summary>
        private int _ZSECURITY_RIGHT;
    }
}
