// Stand-in for the maker's web UI (Ixlelin.Framework.UI), written from its callers: the status, panels,
// controls, form, lookup, grid, toolbar and the window that renders them as one HTML page. 代用品：網頁介面。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    internal static class Html
    {
        public static string Encode(object value) { return HttpUtility.HtmlEncode(Convert.ToString(value) ?? ""); }

        public static string Hidden(string name, string value)
        {
            return "<input type=\"hidden\" name=\"" + Encode(name) + "\" value=\"" + Encode(value) + "\">";
        }

        /// <summary>Whether a comma list of statuses holds the status.</summary>
        public static bool Holds(string list, string status) { return (list ?? "").Split(',').Contains(status ?? ""); }
    }

    /// <summary>The page status, read from the request and written back by the Window.</summary>
    public class XStatus : VContexts
    {
        internal static readonly string[] Events = { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts" };

        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string key in new[] { "ZZLiveBlock", "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" }.Concat(Events))
                this[key] = objHttpContext.Request[key] ?? "";
        }
    }

    /// <summary>Values kept per screen across requests as hidden inputs; the screen's tabs.</summary>
    public class WebPanels
    {
        private const string PREFIX = "ZZPANEL|";
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();
        public readonly List<string> Tabs = new List<string>();

        public string this[string uid, string key]
        {
            get { string value; return _Values.TryGetValue(uid + "|" + key, out value) ? value : ""; }
            set { _Values[uid + "|" + key] = value ?? ""; }
        }

        public void setValue(string uid, string key, VContexts values)
        {
            this[uid, key] = string.Join("&", values.Keys.Select(k => HttpUtility.UrlEncode(k) + "=" + HttpUtility.UrlEncode(values[k])));
        }

        public VContexts getVContexts(string uid, string key)
        {
            VContexts values = new VContexts();
            System.Collections.Specialized.NameValueCollection pairs = HttpUtility.ParseQueryString(this[uid, key]);
            foreach (string name in pairs.AllKeys.Where(k => k != null)) values[name] = pairs[name];
            return values;
        }

        internal void OnInit(HttpRequest request)
        {
            foreach (string name in request.QueryString.AllKeys.Concat(request.Form.AllKeys).Where(k => k != null && k.StartsWith(PREFIX)))
                _Values[name.Substring(PREFIX.Length)] = request[name];
        }

        internal void Render(HtmlTextWriter writer)
        {
            foreach (KeyValuePair<string, string> value in _Values) writer.Write(Html.Hidden(PREFIX + value.Key, value.Value));
        }
    }

    /// <summary>A form control: editable when STATUS_CODE holds the view status, else read-only; HIDDEN is a hidden input.</summary>
    public class AComponent
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string Caption { get; set; }
        public string STATUS_CODE { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public bool Compulsory { get; set; }
        public int COLSPAN { get; set; }
        public int ROWSPAN { get; set; }
        public int Index { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }

        public AComponent()
        {
            Name = Text = Caption = STATUS_CODE = "";
            COLSPAN = ROWSPAN = 1;
        }

        internal virtual void Render(HtmlTextWriter writer, string viewStatus, XForm form)
        {
            writer.Write("<input type=\"text\" name=\"" + Html.Encode(Name) + "\" value=\"" + Html.Encode(Text) + "\""
                + (Html.Holds(STATUS_CODE, viewStatus) ? "" : " readonly") + ">");
        }
    }

    public class WebTextBox : AComponent
    {
        public string OnBlurEvents { get; set; }
        public string UGET_CODE { get; set; }
        public WebBrowser Browser { get; set; }

        /// <summary>The type, size and events of the input.</summary>
        internal virtual string Attributes(bool editable, HtmlTextWriter writer, XForm form)
        {
            string attributes = Length > 0 ? " maxlength=\"" + Length + "\"" : "";
            if (!editable) attributes += " readonly";
            else if (!string.IsNullOrEmpty(OnBlurEvents)) attributes += " onblur=\"" + Html.Encode(OnBlurEvents) + "\"";
            if (Browser != null && editable)
            {
                form.RenderList(writer, Name + "_list", Browser.ACTIVE_FIELD);
                attributes += " list=\"" + Html.Encode(Name) + "_list\"";
            }
            return attributes;
        }

        internal override void Render(HtmlTextWriter writer, string viewStatus, XForm form)
        {
            string attributes = Attributes(Html.Holds(STATUS_CODE, viewStatus), writer, form);
            writer.Write("<input type=\"text\" name=\"" + Html.Encode(Name) + "\" value=\"" + Html.Encode(Text) + "\"" + attributes + ">");
        }
    }

    public class WebDateBox : WebTextBox
    {
        public string Title { get; set; }

        internal override void Render(HtmlTextWriter writer, string viewStatus, XForm form)
        {
            string attributes = Attributes(Html.Holds(STATUS_CODE, viewStatus), writer, form);
            writer.Write("<input type=\"date\" name=\"" + Html.Encode(Name) + "\" value=\"" + Html.Encode(Text) + "\" title=\"" + Html.Encode(Title) + "\"" + attributes + ">");
        }
    }

    public class WebMemoBox : WebTextBox
    {
        internal override void Render(HtmlTextWriter writer, string viewStatus, XForm form)
        {
            string attributes = Attributes(Html.Holds(STATUS_CODE, viewStatus), writer, form);
            writer.Write("<textarea name=\"" + Html.Encode(Name) + "\" cols=\"" + Math.Max(Length, 20) + "\"" + attributes + ">" + Html.Encode(Text) + "</textarea>");
        }
    }

    public class WebFloatBox : WebTextBox { }

    public class WebCheckBox : AComponent
    {
        internal override void Render(HtmlTextWriter writer, string viewStatus, XForm form)
        {
            writer.Write("<input type=\"checkbox\" name=\"" + Html.Encode(Name) + "\" value=\"Y\"" + (Text == "Y" ? " checked" : "")
                + (Html.Holds(STATUS_CODE, viewStatus) ? "" : " onclick=\"return false\"") + ">");
        }
    }

    public class WebHideBox : AComponent { }

    public class WebCaption : AComponent
    {
        internal override void Render(HtmlTextWriter writer, string viewStatus, XForm form)
        {
            writer.Write("<span id=\"" + Html.Encode(Name) + "\">" + Html.Encode(Text) + "</span>");
        }
    }

    /// <summary>Offers the values of ACTIVE_FIELD ("TABLE.COLUMN") as a list on its text box.</summary>
    public class WebBrowser
    {
        public string UGET_CODE { get; set; }
        public string Data_Viewer { get; set; }
        public string ACTIVE_FIELD { get; set; }
    }

    /// <summary>The form: controls laid out by Index, NEW_LINE starting a row, each with its caption.</summary>
    public class XForm
    {
        private readonly List<AComponent> _Objects = new List<AComponent>();
        private readonly List<AComponent> _AuthObjects = new List<AComponent>();

        public string UID_CODE { get; set; }
        public string DbName { get; set; }

        public void AddObject(AComponent objComponent) { _Objects.Add(objComponent); }
        public void AuthObject(WebCaption objCaption) { _AuthObjects.Add(objCaption); }
        public void AddXDepend(List<string> depends) { }

        internal IEnumerable<AComponent> Objects { get { return _Objects.Concat(_AuthObjects); } }

        internal void Render(HtmlTextWriter writer, string viewStatus)
        {
            foreach (AComponent hidden in _Objects.Where(c => c.STATUS_CODE == "HIDDEN")) writer.Write(Html.Hidden(hidden.Name, hidden.Text));
            writer.Write("<table class=\"form\">");
            bool open = false;
            foreach (AComponent c in _Objects.Where(c => c.STATUS_CODE != "HIDDEN").OrderBy(c => c.Index).Concat(_AuthObjects))
            {
                if (!open || c.NEW_LINE) writer.Write(open ? "</tr><tr>" : "<tr>");
                open = true;
                writer.Write("<th>" + Html.Encode(c.Caption) + (c.Compulsory ? " *" : "") + "</th><td colspan=\"" + c.COLSPAN + "\">");
                c.Render(writer, viewStatus, this);
                writer.Write("</td>");
            }
            writer.Write((open ? "</tr>" : "") + "</table>");
        }

        /// <summary>A datalist of the values of a "TABLE.COLUMN".</summary>
        internal void RenderList(HtmlTextWriter writer, string id, string activeField)
        {
            string[] field = activeField.Split('.');
            StreamContext trans = new StreamContext(DbName);
            try
            {
                writer.Write("<datalist id=\"" + Html.Encode(id) + "\">");
                foreach (VContexts row in ZZData.Rows(trans, "SELECT DISTINCT " + SQLText.Name(field[1]) + " AS V FROM " + SQLText.Name(field[0]) + " ORDER BY 1"))
                    writer.Write("<option value=\"" + Html.Encode(row["V"]) + "\">");
                writer.Write("</datalist>");
            }
            finally { trans.Close(); }
        }
    }

    /// <summary>The search columns; with STATUS_CODE HIDDEN a hidden input holding the first key.</summary>
    public class WebOption
    {
        private readonly List<KeyValuePair<string, string>> _Items = new List<KeyValuePair<string, string>>();

        public string Name { get; set; }
        public string STATUS_CODE { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public string Text { get; set; }

        public WebOption() { Name = Text = ""; }

        public void Add(string key, string caption) { _Items.Add(new KeyValuePair<string, string>(key, caption)); }

        internal void Render(HtmlTextWriter writer)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                writer.Write(Html.Hidden(Name, _Items.Count > 0 ? _Items[0].Key : ""));
                return;
            }
            writer.Write("<select name=\"" + Html.Encode(Name) + "\">");
            foreach (KeyValuePair<string, string> item in _Items)
                writer.Write("<option value=\"" + Html.Encode(item.Key) + "\"" + (item.Key == Text ? " selected" : "") + ">" + Html.Encode(item.Value) + "</option>");
            writer.Write("</select>");
        }
    }

    /// <summary>The search box (Txt_Quick_Lookup) and its button (RETRIEVE;LOOKUP).</summary>
    public class WebLookup
    {
        public string UGET_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public WebOption XWebOption { get; set; }
        public string Text { get; set; }

        public WebLookup() { Text = ""; }

        internal void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"lookup\">");
            if (XWebOption != null) XWebOption.Render(writer);
            writer.Write("<input type=\"text\" name=\"Txt_Quick_Lookup\" value=\"" + Html.Encode(Text) + "\">"
                + "<button type=\"button\" onclick=\"XPost('RETRIEVE;LOOKUP','VIEW')\">Lookup</button></div>");
        }
    }

    /// <summary>The grid of query USQL_CODE, a page of PageSize rows; a click on a row picks it up.</summary>
    public class WebCellsPanel
    {
        private readonly List<string[]> _Clauses = new List<string[]>();
        private Wxf _Wxf = new Wxf();
        private bool _More;

        public string ZZMUKI_EDITION { get; set; }
        public string Name { get; set; }
        public string UID_CODE { get; set; }
        public string USQL_CODE { get; set; }
        public string STATUS_CODE { get; set; }
        public bool IsRender { get; set; }
        public string DbName { get; set; }
        public int PageSize { get; set; }
        public bool WxfLook_Up { get; set; }
        public StreamContext Trans { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public string ZZEventArgs { get; set; }
        public string Pointer_Value { get; set; }
        /// <summary>The grid's own status: its PAGE.</summary>
        public VContexts VIEW_STATUS { get; set; }

        public WebCellsPanel() { VIEW_STATUS = new VContexts(); }

        private int Page { get { return Math.Max(1, VIEW_STATUS.getInteger("PAGE")); } }

        public void OnInit(HttpContext objHttpContext)
        {
            VIEW_STATUS["PAGE"] = objHttpContext.Request[Name + "_PAGE"] ?? "1";
        }

        public void AddXWhereClause(string mode, string columns, string text) { _Clauses.Add(new[] { mode, columns, text }); }

        public void Process()
        {
            ZZSQLStatement statement = new ZZSQLStatement();
            statement.Trans = Trans;
            statement.UID_CODE = UID_CODE;
            statement.Process(USQL_CODE);
            ZZQLite query = statement.oZZQLite;
            foreach (string[] clause in _Clauses) query.AddXWhereClause(clause[0], clause[1], clause[2]);
            query.Make();

            _Wxf = new Wxf();
            _Wxf.XDeclareStart();
            ZZCOLUMN column = new ZZCOLUMN();
            column.Trans = Trans;
            List<bool> keys = new List<bool>();
            foreach (AttributeMapping mapping in query.AttributeMappings)
            {
                _Wxf.XDeclare(mapping);
                column.getDefault(mapping.TableName, mapping.ColumnName);
                keys.Add(column.PK_COLUMN_BIT);
            }
            _Wxf.XDeclareFinal();
            QueryRows rows = new QueryRows(Trans);
            rows.CommandText = query.SQLStatement;
            rows.Open();
            int skip = (Page - 1) * PageSize;
            _More = false;
            for (int n = 0; !rows.EOF; rows.MoveNext(), n++)
            {
                if (n < skip) continue;
                if (n >= skip + PageSize) { _More = true; break; }
                _Wxf.AddNew();
                string pk = "";
                for (int i = 0; i < query.AttributeMappings.Count; i++)
                {
                    AttributeMapping mapping = query.AttributeMappings[i];
                    _Wxf[mapping.Name] = rows[i];
                    if (keys[i]) pk += (pk == "" ? "" : "|") + ZZGeneral.Base64Encoder(mapping.ColumnName + "=" + rows[i]);
                }
                _Wxf.PK_DATA = pk;
                _Wxf.Update();
            }
            rows.Close();
        }

        internal void Render(HtmlTextWriter writer)
        {
            ZZCaptions captions = new ZZCaptions();
            captions.DbName = DbName;
            captions.LoadCaption();
            writer.Write(Html.Hidden(Name + "_PAGE", Page.ToString()) + "<table class=\"grid\"><tr>");
            foreach (AttributeMapping mapping in _Wxf.Columns) writer.Write("<th>" + Html.Encode(captions.Caption(UID_CODE, "lbl_" + mapping.ColumnName)) + "</th>");
            writer.Write("</tr>");
            foreach (Wxf.Row row in _Wxf.Rows)
            {
                writer.Write("<tr" + (row.PK_DATA == Pointer_Value ? " class=\"marked\"" : "")
                    + (WxfLook_Up ? " onclick=\"XPost('RETRIEVE;PICKUP','VIEW','" + Html.Encode(row.PK_DATA) + "')\"" : "") + ">");
                foreach (AttributeMapping mapping in _Wxf.Columns) writer.Write("<td>" + Html.Encode(row.Values[mapping.Name]) + "</td>");
                writer.Write("</tr>");
            }
            writer.Write("</table><div class=\"paging\">");
            if (Page > 1) writer.Write(PageLink(Page - 1, "Previous page"));
            if (_More) writer.Write(PageLink(Page + 1, "Next page"));
            writer.Write("</div>");
        }

        private string PageLink(int page, string caption)
        {
            return "<a href=\"#\" onclick=\"document.forms[0].elements['" + Html.Encode(Name) + "_PAGE'].value='" + page
                + "';XPost('RETRIEVE','VIEW');return false\">" + caption + "</a> ";
        }
    }

    /// <summary>Toolbar buttons: each posts its ZZEventArgs and ZZEventStatus, shown in its view statuses.</summary>
    public class WebBTNS
    {
        private readonly List<string[]> _Buttons = new List<string[]>();

        public void Add(string caption, string eventArgs, string eventStatus, string viewStatuses, bool enabled)
        {
            _Buttons.Add(new[] { caption, eventArgs, eventStatus, viewStatuses, enabled ? "" : " disabled" });
        }

        internal void Render(HtmlTextWriter writer, string viewStatus)
        {
            writer.Write("<div class=\"toolbar\">");
            foreach (string[] b in _Buttons.Where(b => Html.Holds(b[3], viewStatus)))
                writer.Write("<button type=\"button\" onclick=\"XPost('" + Html.Encode(b[1]) + "','" + Html.Encode(b[2]) + "')\"" + b[4] + ">" + Html.Encode(b[0]) + "</button>");
            writer.Write("</div>");
        }
    }

    /// <summary>The page: status and panels, the tab, the toolbar, the messages, the lookup, the form and the grid.
    /// New (DEFAULT) posts an empty form, so that the defaults fill it.</summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private XForm _Form;
        private WebCellsPanel _Grid;
        private WebBTNS _Toolbar;

        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string LOGON_LANG { get; set; }
        public string DbName { get; set; }
        public string UID_CODE { get; set; }
        public string Template { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public XStatus WindowsStatus { get; set; }
        public List<LogisticException> Exceptions { get; set; }

        public void AddPanels(WebPanels objWebPanels) { _Panels = objWebPanels; }
        public void AddLookUp(WebLookup objWebLookup) { _Lookup = objWebLookup; }
        public void AddWebForm(XForm objXForm) { _Form = objXForm; }
        public void AddWxfPanel(WebCellsPanel objWebCellsPanel) { _Grid = objWebCellsPanel; }
        public void AddToolBar(WebBTNS objWebBTNS) { _Toolbar = objWebBTNS; }

        /// <summary>Loads the posted values into every control by Name, the lookup, the option and the panels.</summary>
        public void OnInit(HttpContext objHttpContext)
        {
            HttpRequest request = objHttpContext.Request;
            if (_Form != null)
                foreach (AComponent c in _Form.Objects.Where(c => request[c.Name] != null)) c.Text = request[c.Name];
            if (_Lookup != null)
            {
                _Lookup.Text = request["Txt_Quick_Lookup"] ?? "";
                if (_Lookup.XWebOption != null) _Lookup.XWebOption.Text = request[_Lookup.XWebOption.Name] ?? "";
            }
            _Panels.OnInit(request);
        }

        public void Render(HtmlTextWriter writer)
        {
            writer.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Html.Encode(UID_CODE) + "</title>"
                + "<style>.marked{background:#ffd}.grid tr[onclick]{cursor:pointer}.exceptions{color:#b00}th{text-align:left}</style>"
                + "<script>function XPost(a,s,o){var f=document.forms[0];f.elements['ZZEventArgs'].value=a;f.elements['ZZEventStatus'].value=s;"
                + "if(a=='DEFAULT')f.querySelectorAll('.form input[type=text],.form input[type=date],.form textarea').forEach(function(e){e.value='';});"
                + "if(o!==undefined)f.elements['ZZEventOpts'].value=o;f.submit();}"
                + "function RefreshData(c,m,x){XPost(m+';'+c,'" + Html.Encode(VIEW_STATUS_CODE) + "');}</script></head><body>"
                + "<form method=\"post\" action=\"" + Html.Encode(UID_CODE) + ".aspx\">");
            if (WindowsStatus != null)
                foreach (string key in WindowsStatus.Keys)
                    writer.Write(Html.Hidden(key, XStatus.Events.Contains(key) ? "" : key == "IsPostBack" ? "1" : WindowsStatus[key]));
            _Panels.Render(writer);
            writer.Write("<div class=\"tab\">");
            foreach (string tab in _Panels.Tabs) writer.Write("<a href=\"#\" onclick=\"XPost('RETRIEVE;ACTIVETAB','VIEW');return false\">" + Html.Encode(tab) + "</a>");
            writer.Write("</div>");
            if (_Toolbar != null) _Toolbar.Render(writer, VIEW_STATUS_CODE);
            writer.Write("<ul class=\"exceptions\">");
            foreach (LogisticException e in Exceptions ?? new List<LogisticException>())
                writer.Write("<li>" + Html.Encode(e.Name) + ": " + Html.Encode(e.Logistic) + " " + Html.Encode(e.Refx) + "</li>");
            writer.Write("</ul>");
            if (_Lookup != null) _Lookup.Render(writer);
            if (_Form != null) _Form.Render(writer, VIEW_STATUS_CODE);
            if (_Grid != null) _Grid.Render(writer);
            writer.Write("</form></body></html>");
        }
    }
}
