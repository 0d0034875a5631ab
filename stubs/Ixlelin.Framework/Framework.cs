// Stand-in for the maker's framework core (Ixlelin.Framework), written from its callers. 代用品：框架核心。
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
    /// <summary>What a handler passes to the model: the codes, the view status and the data.</summary>
    public class XEventArgs
    {
        public string UDEF_CODE = "";
        public string Events = "";
        public string STATUS_CODE = "";
        public string Sender = "";
        public VContexts Data = new VContexts();
        /// <summary>Rows read at most, 0 = no limit.</summary>
        public int Top = 0;
    }

    /// <summary>The signed-in sessions (ZZLIVE). It stands in for sign-in: nothing signs in here.</summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance() { return _Instance; }

        public string DbName { get; set; }

        /// <summary>LOGON_ID and LOGON_LANG of the live block; an unknown block gives empty values.</summary>
        public VContexts this[string liveBlock]
        {
            get
            {
                StreamContext trans = new StreamContext(DbName);
                try { return ZZData.Row(trans, "SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0", liveBlock); }
                finally { trans.Close(); }
            }
        }
    }
}
