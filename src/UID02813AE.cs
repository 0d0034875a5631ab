/*
 * Holds one MMIHDTM header record as an EntityObject, along with unmapped state that the page
 * controller UID02813AUI reads after each model call. The mapped columns move to and from storage
 * through their AttributeMapping tags. Exceptions and DATA_STATUS_CODE report how a model
 * operation went: the controller adopts the entity only when Exceptions is empty, and on retrieve
 * only when DATA_STATUS_CODE is "Verified". PK_DATA derives a key token from MMI_NO, and the
 * remaining fields carry security codes, audit stamps and free-form data with fixed defaults.
 */
using System;
using System.Collections.Generic;

namespace Ixlelin.UserPanel
{
    using Dot.StreamObject;
    using Ixlelin.Framework.Util;
	public class UID02813AE : EntityObject
	{
        /// <summary>
        /// Only the nine properties from here through MMI_ODTP_RMKS carry an AttributeMapping, each
        /// to a column of table MMIHDTM; every member declared after them has none.
        /// </summary>
        [AttributeMapping(TableName = "MMIHDTM", ColumnName = "MMI_NO")]
        public string MMI_NO
        {
            get { return _MMI_NO; }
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
        /// TRANS_DATE is the one mapped value that is not a string, and the any-column lookup in
        /// UID02813AUI leaves it out of its column list.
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
        /// Each string backing field starts as "", so a new entity returns empty strings rather
        /// than null until a setter assigns something else; _TRANS_DATE has no initializer and
        /// starts at DateTime.MinValue.
        /// </summary>
        private string _MMI_NO = "";
        private string _COMP_CODE = "";
        private string _ODTP_STATUS = "";
        private string _TRANS_CODE = "";
        private string _WH_CODE = "";
        private DateTime _TRANS_DATE;
        private string _ODTP_CODE = "";
        private string _REFX_NO = "";
        private string _MMI_ODTP_RMKS = "";
        

        /// <summary>
        /// The model fills this list with LogisticException entries. UID02813AUI treats a count of
        /// zero as success, and after every handler it copies this list onto its view whether or
        /// not the list is empty.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();

        public string DATA_STATUS_CODE
		{
            get
			{ 
				return _DATA_STATUS_CODE; 
			}
            set { _DATA_STATUS_CODE = value; }
		}

		public string DATA_ATVT_CODE
		{
			get
			{ 
				return _DATA_ATVT_CODE; 
			}
			set { _DATA_ATVT_CODE = value; }
		}

		private string _DATA_ATVT_CODE = "";
		/// <summary>
		/// A new entity is "Unproven". OnRetrieve in UID02813AUI adopts a retrieved entity only
		/// when the model has set this to "Verified"; any other value leaves the view's previous
		/// entity in place.
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven";

		public string ATVT_CODE
		{
			get
			{ 
				return _ATVT_CODE; 
			}
			set { _ATVT_CODE = value; }
		}
		private string _ATVT_CODE = "";

		public string P_DATA
		{
			get
			{ 
				return _P_DATA; 
			}
			set { _P_DATA = value; }
		}
		private string _P_DATA = "";

		public Wxf Wxf
		{
			get
			{ 
				return _Wxf; 
			}
			set { _Wxf = value; }
		}
		private Wxf _Wxf = new Wxf();


		/// <summary>
		/// Built from the current MMI_NO on every read. For MMI_NO "A1", the text "MMI_NO=A1" is
		/// passed to ZZGeneral.Base64Encoder. This key=value form matches what the PICKUP branch of
		/// UID02813AUI.OnRetrieve reads back: it splits on '|' and '=' with base64 decoding and
		/// takes the "MMI_NO" entry.
		/// </summary>
		public string PK_DATA
		{ 
			get
			{
				return ZZGeneral.Base64Encoder("MMI_NO=" + this.MMI_NO); 
			}
		}

		public string USECURITY_CODE1
		{
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
		}
        private string _USECURITY_CODE1 = "";

        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }
        private string _USECURITY_CODE2 = "";

        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }
        private string _USECURITY_CODE3 = "";

        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }
        private string _USECURITY_CODE4 = "";

        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }
        private string _USECURITY_CODE5 = "";

        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        private string _USECURITY_CODE6 = "";

        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        /// <summary>
        /// USECURITY_RIGHT starts at 50, while the six USECURITY_CODE strings above start empty.
        /// </summary>
        private int _USECURITY_RIGHT = 50;

        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        /// <summary>
        /// The UZ add and change stamps are kept as plain strings with empty defaults rather than
        /// DateTime values.
        /// </summary>
        private string _UZADD_DATE = "";

        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        private string _UZADD_USER = "";

        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        private string _UZCHG_DATE = "";

        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }   
        private string _UZCHG_USER = "";

        public UID02813AE() { }
    }
}
