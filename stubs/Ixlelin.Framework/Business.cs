// Stand-in for the maker's business layer (Ixlelin.Framework.Business), written from its callers:
// rights, settings, defaults, order numbers, captions, queries and the toolbar, read from the framework
// tables in SQLite. 代用品：商業邏輯層。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string ZZLOGON_ID { get; set; }
    }

    /// <summary>A page handler: Process dispatches ZZEventArgs, "ACTION" or "ACTION;CODE", to its handlers.</summary>
    public class BaseAction
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public string ZZEventArgs { get; set; }
        public string ZZVIEW_STATUS_CODE { get; set; }

        public virtual void OnInit(HttpContext objHttpContext) { }
        public virtual void Render(HtmlTextWriter objTextWriter) { }
        public virtual void OnRetrieve(string cDefined_Code) { }
        public virtual void OnDefault() { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

        public virtual void Process()
        {
            string[] args = (ZZEventArgs ?? "").Split(new[] { ';' }, 2);
            string code = args.Length > 1 ? args[1] : "";
            switch (args[0])
            {
                case "": break;
                case "RETRIEVE": OnRetrieve(code); break;
                case "DEFAULT": OnDefault(); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                default: OnUserDef(args[0], code); break;
            }
        }
    }

    /// <summary>Document rights: a ZZDOCSAUTH row grants a right.</summary>
    public class ZZDocsPermission
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }

        public bool AccessRight(string uid, string logonId, string right)
        {
            return ZZData.Rows(Trans, "SELECT 1 FROM ZZDOCSAUTH WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
                uid, logonId, right).Count > 0;
        }
    }

    /// <summary>Data rights: the user's ZZDATAAUTH row for TABLE_NAME filters by its security codes.</summary>
    public class ZZDataPermission
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string ZZLOGON_ID { get; set; }
        public string TABLE_NAME { get; set; }
        public VContexts ACCESS_AUTH = new VContexts();

        public void DataAccessRight() { ACCESS_AUTH = UserRow(); }

        public void AccessCondition(Condition objCondition) { Filter(objCondition); }
        public void UpdateCondition(Condition objCondition) { Filter(objCondition); }
        public void DeleteCondition(Condition objCondition) { Filter(objCondition); }

        private VContexts UserRow()
        {
            return ZZData.Row(Trans, "SELECT * FROM ZZDATAAUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
        }

        private void Filter(Condition objCondition)
        {
            VContexts row = UserRow();
            for (int i = 1; i <= 6; i++)
            {
                string code = row.getValue("SECURITY_CODE" + i);
                if (code != "") objCondition.Equals("ZSECURITY_CODE" + i, code);
            }
        }
    }

    public class ZZSetting
    {
        public StreamContext Trans { get; set; }
        public string ZZLOGON_ID { get; set; }

        /// <summary>The ZZSETTING value, else the default; true for YES.</summary>
        public bool getBoolean(string name, string defaultValue)
        {
            List<VContexts> rows = ZZData.Rows(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_NAME = @p0", name);
            string value = rows.Count > 0 ? rows[0].getValue("SETTING_VALUE") : defaultValue;
            return string.Equals(value, "YES", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>A screen's default values (ZZDEFAULT), used where the current value is empty.</summary>
    public class ZZDefault
    {
        private readonly XConvert _Convert = new XConvert();

        public string UID_CODE { get; set; }
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string ZZLOGON_ID { get; set; }

        public string getDefault(string column, string current)
        {
            return string.IsNullOrEmpty(current) ? Lookup(column) ?? current : current;
        }

        public DateTime getDefault(string column, DateTime current)
        {
            string value = current == DateTime.MinValue ? Lookup(column) : null;
            return value == null ? current : _Convert.ToDateTime(value);
        }

        private string Lookup(string column)
        {
            List<VContexts> rows = ZZData.Rows(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column);
            return rows.Count > 0 && rows[0].getValue("DEFAULT_VALUE") != "" ? rows[0].getValue("DEFAULT_VALUE") : null;
        }
    }

    /// <summary>Running order numbers (ZZHDKEY): ORD_NO is COMP_CODE, ODTP_CODE and the next number in 4 digits.</summary>
    public class ZZHDKeyLib
    {
        public StreamContext Trans { get; set; }
        public string COMP_CODE { get; set; }
        public string ODTP_CODE { get; set; }
        public string ODTP_CLASS_CODE { get; set; }
        public string ORD_NO { get; private set; }

        public void Process()
        {
            int next = ZZData.Row(Trans, "SELECT LAST_NO FROM ZZHDKEY WHERE COMP_CODE = @p0 AND ODTP_CLASS_CODE = @p1 AND ODTP_CODE = @p2",
                COMP_CODE, ODTP_CLASS_CODE, ODTP_CODE).getInteger("LAST_NO") + 1;
            ZZData.Execute(Trans, "INSERT OR REPLACE INTO ZZHDKEY (COMP_CODE, ODTP_CLASS_CODE, ODTP_CODE, LAST_NO) VALUES (@p0, @p1, @p2, @p3)",
                COMP_CODE, ODTP_CLASS_CODE, ODTP_CODE, next);
            ORD_NO = COMP_CODE + ODTP_CODE + next.ToString("D4");
        }
    }

    /// <summary>Captions (ZZCAPTION); the label id itself where there is none.</summary>
    public class ZZCaptions
    {
        private readonly Dictionary<string, string> _Captions = new Dictionary<string, string>();

        public string DbName { get; set; }

        public void LoadCaption()
        {
            StreamContext trans = new StreamContext(DbName);
            try
            {
                foreach (VContexts row in ZZData.Rows(trans, "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
                    _Captions[row["UID_CODE"] + "|" + row["LABEL_ID"]] = row["CAPTION"];
            }
            finally { trans.Close(); }
        }

        public string Caption(string uid, string labelId)
        {
            string caption;
            return _Captions.TryGetValue(uid + "|" + labelId, out caption) ? caption : labelId;
        }

        public string Caption(string labelId) { return Caption("", labelId); }
    }

    /// <summary>Builds a query (ZZQLite) from the ZZUSQL rows of a code.</summary>
    public class ZZSQLStatement
    {
        public StreamContext Trans { get; set; }
        public string UID_CODE { get; set; }
        public string ZZLiveBlock { get; set; }
        /// <summary>Rows at most, 0 = all.</summary>
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string usqlCode)
        {
            oZZQLite = new ZZQLite();
            oZZQLite.Restrict = Restrict;
            foreach (VContexts row in ZZData.Rows(Trans, "SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", usqlCode))
                oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = row["TABLE_NAME"], ColumnName = row["COLUMN_NAME"] });
        }
    }

    /// <summary>A query: its columns, search clauses and the SQL it makes.</summary>
    public class ZZQLite
    {
        private readonly List<Condition> _Clauses = new List<Condition>();

        public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
        public int Restrict { get; set; }
        public SQLText SQLStatement { get; private set; }

        /// <summary>Mode "" filters one column; "ZZLOOKUP_ANY_COLUMN" any of the ';'-separated columns.</summary>
        public void AddXWhereClause(string mode, string columns, string text)
        {
            if (string.IsNullOrEmpty(columns) || string.IsNullOrEmpty(text)) return;
            Condition clause = new Condition();
            if (mode == "ZZLOOKUP_ANY_COLUMN")
                foreach (string column in columns.Split(';').Where(c => c != ""))
                    clause.NewCondition().Expression(column, text);
            else
                clause.Expression(columns, text);
            _Clauses.Add(clause);
        }

        /// <summary>Builds SQLStatement, ordered by the first column.</summary>
        public void Make()
        {
            SQLText sql = new SQLText();
            List<string> where = _Clauses.Select(c => c.Build(sql)).Where(s => s != "").ToList();
            string first = SQLText.Name(AttributeMappings[0].TableName) + "." + SQLText.Name(AttributeMappings[0].ColumnName);
            sql.Text = "SELECT " + string.Join(", ", AttributeMappings.Select(m => SQLText.Name(m.TableName) + "." + SQLText.Name(m.ColumnName)))
                + " FROM " + SQLText.Name(AttributeMappings[0].TableName)
                + (where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", where))
                + " ORDER BY " + first + (Restrict > 0 ? " LIMIT " + Restrict : "");
            SQLStatement = sql;
        }
    }

    public class ZZCOLUMN
    {
        public StreamContext Trans { get; set; }
        /// <summary>Whether the column of the last getDefault is in its table's key.</summary>
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Trans.Keys(table).Contains(column);
        }
    }

    /// <summary>A screen's site-defined fields (ZZCDF), one VContexts each, by ORDINAL.</summary>
    public class ZZCDF
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<VContexts> ZZCDFS = new List<VContexts>();

        public void Process()
        {
            ZZCDFS = ZZData.Rows(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    /// <summary>The panels of a screen, holding its own tab.</summary>
    public class dbTab
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public WebPanels Panels { get; private set; }

        public void Create()
        {
            Panels = new WebPanels();
            Panels.Tabs.Add(UID_CODE);
        }
    }

    /// <summary>The BASIC_POST toolbar for the view status and the data status.</summary>
    public class dbToolbar
    {
        public string BTNS_CODE { get; set; }
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public string DATA_STATUS_CODE { get; set; }
        public WebBTNS XWebBTNS { get; private set; }

        public void Process()
        {
            bool verified = DATA_STATUS_CODE == "Verified";
            XWebBTNS = new WebBTNS();
            XWebBTNS.Add("First", "RETRIEVE;FIRST", "", "VIEW,", true);
            XWebBTNS.Add("Prev", "RETRIEVE;PREV", "", "VIEW,", true);
            XWebBTNS.Add("Next", "RETRIEVE;NEXT", "", "VIEW,", true);
            XWebBTNS.Add("Last", "RETRIEVE;LAST", "", "VIEW,", true);
            XWebBTNS.Add("New", "DEFAULT", "ADDNEW", "VIEW,", true);
            XWebBTNS.Add("Edit", "RETRIEVE", "UPDATE", "VIEW,", verified);
            XWebBTNS.Add("Delete", "DELETE", "", "VIEW,", verified);
            XWebBTNS.Add("Save", "ADDNEW", "VIEW", "ADDNEW", true);
            XWebBTNS.Add("Save", "UPDATE", "VIEW", "UPDATE", true);
            XWebBTNS.Add("Cancel", "RETRIEVE;CANCEL", "VIEW", "ADDNEW,UPDATE", true);
        }
    }

    /// <summary>Plain stand-in: holds what it is given; no job of this screen uses its result.</summary>
    public class ZZBTNS
    {
        public string BTNS_CODE { get; set; }
        public string UID_CODE { get; set; }
        public string BTN_CLASS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public string DATA_STATUS_CODE { get; set; }
        public StreamContext Trans { get; set; }

        public void Process() { }
    }

    /// <summary>Plain stand-in: holds what it is given; no job of this screen uses it.</summary>
    public class XOption
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
    }

    /// <summary>Plain stand-in: field dependencies, an empty list here.</summary>
    public class XDepend
    {
        public string UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<string> Depends = new List<string>();

        public void Process() { }
    }
}
