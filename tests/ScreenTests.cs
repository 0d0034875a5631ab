// Tests of screen UID02813A from its page: UID02813AUI driven as the host drives it, one job or rule each.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.Framework.Util;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
    public class ScreenTests : IDisposable
    {
        private readonly TestDb _Db = new TestDb();
        /// <summary>
        /// The required header fields with known codes, led by '&amp;' so they can follow any other
        /// posted values. REFX_NO is left out, so a test can post its own.
        /// </summary>
        private const string FIELDS = "&Txt_MMIHDTM_COMP_CODE=C01&Txt_MMIHDTM_TRANS_CODE=T01&Txt_MMIHDTM_WH_CODE=W01"
            + "&Txt_MMIHDTM_TRANS_DATE=2026-12-13&Txt_MMIHDTM_ODTP_CODE=MI&Txt_MMIHDTM_ODTP_STATUS=Draft";

        public void Dispose() { _Db.Dispose(); }

        /// <summary>A post of the page by user DEMO's live block.</summary>
        private static string Post(string values, string liveBlock = "DEMO-LIVE")
        {
            // IsPostBack=1 makes this a post from a page already open. The UNKNOWN live block in
            // the last test is refused access.
            return Ixlelin.Host.Program.Page("http://127.0.0.1/UID02813A.aspx", "ZZLiveBlock=" + liveBlock + "&IsPostBack=1&" + values);
        }

        private static string Value(string page, string name)
        {
            // Takes the value of the named input only where value directly follows name,
            // HTML-decoded. It returns null when the field is absent.
            Match m = Regex.Match(page, "name=\"" + Regex.Escape(name) + "\" value=\"([^\"]*)\"");
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        private static string Grid(string page)
        {
            // Collects the first cell of each clickable grid row, which holds the document number,
            // comma-joined. A grid with no rows gives "".
            return string.Join(",", Regex.Matches(page, "<tr[^>]*onclick[^>]*><td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        private static string Errors(string page)
        {
            // Collects the text of each error list item, HTML-decoded, minus one trailing space,
            // e.g. "MMI_NO: DataEOF DataEOF".
            return string.Join(",", Regex.Matches(page, "<li>([^<]*?) ?</li>").Cast<Match>().Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)));
        }

        private void Docs(params string[] numbers)
        {
            // REFX_NO is "PO-" plus the number, so a lookup for PO-B finds B2 and B3 by reference.
            foreach (string no in numbers) _Db.Doc(no, refxNo: "PO-" + no);
        }

        [Fact]
        public void Opening_shows_the_form_toolbar_lookup_and_a_paged_grid()
        {
            // Sixteen documents fill a first page of fifteen, leaving A16 alone on page 2.
            for (int i = 1; i <= 16; i++) _Db.Doc("A" + i.ToString("D2"));
            // An opening without IsPostBack shows the view state: readonly fields, Edit disabled
            // and no Save.
            string page = Ixlelin.Host.Program.Page("http://127.0.0.1/UID02813A.aspx", "ZZLiveBlock=DEMO-LIVE");
            Assert.Contains("<th>Movement No.</th>", page);
            Assert.Contains("<th>Company *</th>", page);
            Assert.Contains("name=\"Txt_MMIHDTM_COMP_CODE\" value=\"\" maxlength=\"8\" readonly>", page);
            Assert.Contains(">First</button>", page);
            Assert.Contains("XPost('RETRIEVE','UPDATE')\" disabled>Edit</button>", page);
            Assert.DoesNotContain(">Save</button>", page);
            Assert.Equal("", Value(page, "Txt_Quick_Lookup"));
            Assert.Equal(15, Grid(page).Split(',').Length);
            Assert.Contains("Next page", page);
            Assert.Equal("A16", Grid(Post("Wxf_PAGE=2")));
            Assert.Equal("1", Value(page, "IsPostBack"));
            // On an opening, lnk_MMIHDTM_MMI_NO opens A07 and marks its row. The same link in a
            // postback is not followed, and A01 shows instead.
            page = Ixlelin.Host.Program.Page("http://127.0.0.1/UID02813A.aspx", "ZZLiveBlock=DEMO-LIVE&lnk_MMIHDTM_MMI_NO=A07&ZZEventArgs=RETRIEVE");
            Assert.Equal("A07", Value(page, "Txt_MMIHDTM_MMI_NO"));
            Assert.Contains("<tr class=\"marked\" onclick", page);
            Assert.Equal("A01", Value(Post("lnk_MMIHDTM_MMI_NO=A07&ZZEventArgs=RETRIEVE"), "Txt_MMIHDTM_MMI_NO"));
        }

        [Fact]
        public void Security_captions_need_their_right_and_site_fields_follow_their_type()
        {
            // Two site fields: type L renders as a checkbox and type C as a text box.
            // COLUMN_NULLABLE N adds " *" to the caption.
            _Db.Exec("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_LENGTH, STATUS_CODE, COLUMN_NULLABLE, CDF_NAME01, ORDINAL) VALUES "
                + "('UID02813A', 'D', 'L', 1, 'ADDNEW', 'Y', 'Checked', 111000), ('UID02813A', 'L', 'C', 4, 'ADDNEW', 'N', 'Code', 112000)");
            string page = Post("");
            Assert.Contains("<span id=\"Txt_MMIHDTM_USECURITY_CODE1\">", page);
            Assert.Contains("<th>Checked</th><td colspan=\"1\"><input type=\"checkbox\" name=\"Txt_CDF_D\"", page);
            Assert.Contains("<th>Code *</th><td colspan=\"1\"><input type=\"text\" name=\"Txt_CDF_L\"", page);
            // Without the SECURITY_CODE right the security caption is dropped, while XUID_CODE
            // still shows.
            _Db.Exec("DELETE FROM ZZDOCSAUTH WHERE RIGHT_CODE = 'SECURITY_CODE'");
            page = Post("");
            Assert.DoesNotContain("Txt_MMIHDTM_USECURITY_CODE1", page);
            Assert.Contains("<span id=\"Txt_MMIHDTM_XUID_CODE\">UID02813A</span>", page);
        }

        [Fact]
        public void Navigation_moves_and_reports_the_ends()
        {
            Assert.Equal("MMI_NO: DataBlank DataBlank", Errors(Post("ZZEventArgs=RETRIEVE;FIRST")));
            Docs("A1", "A2");
            Assert.Equal("A1", Value(Post("ZZEventArgs=RETRIEVE;FIRST"), "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("A2", Value(Post("ZZEventArgs=RETRIEVE;LAST"), "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("A2", Value(Post("ZZEventArgs=RETRIEVE;NEXT&Txt_MMIHDTM_MMI_NO=A1"), "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("A1", Value(Post("ZZEventArgs=RETRIEVE;PREV&Txt_MMIHDTM_MMI_NO=A2"), "Txt_MMIHDTM_MMI_NO"));
            // Past the end the form keeps A2 on screen beside the DataEOF error.
            string end = Post("ZZEventArgs=RETRIEVE;NEXT&Txt_MMIHDTM_MMI_NO=A2");
            Assert.Equal("MMI_NO: DataEOF DataEOF", Errors(end));
            Assert.Equal("A2", Value(end, "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("MMI_NO: DataBOF DataBOF", Errors(Post("ZZEventArgs=RETRIEVE;PREV&Txt_MMIHDTM_MMI_NO=A1")));
        }

        [Fact]
        public void Lookup_finds_by_any_column_or_by_the_chosen_column()
        {
            Docs("A1", "B2", "B3");
            // ZZLOOKUP_ANY_COLUMN searches every column, so PO-B matches B2 and B3 by reference.
            // The first opens, the grid narrows to both and the lookup text stays.
            string page = Post("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Lookup=PO-B");
            Assert.Equal("B2", Value(page, "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("B2,B3", Grid(page));
            Assert.Equal("PO-B", Value(page, "Txt_Quick_Lookup"));
            // With ZZLOOKUP_ANY_COLUMN set to NO the chosen column is searched and kept selected,
            // so "3" finds only B3.
            _Db.Exec("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO')");
            page = Post("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Field=MMIHDTM.MMI_NO&Txt_Quick_Lookup=3");
            Assert.Equal("B3", Value(page, "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("B3", Grid(page));
            Assert.Contains("<option value=\"MMIHDTM.MMI_NO\" selected>Movement No.</option>", page);
            // "PO" occurs in no MMI_NO, so the grid comes back empty.
            Assert.Equal("", Grid(Post("ZZEventArgs=RETRIEVE;LOOKUP&Txt_Quick_Field=MMIHDTM.MMI_NO&Txt_Quick_Lookup=PO")));
        }

        [Fact]
        public void A_click_on_a_grid_row_opens_that_document()
        {
            Docs("A1", "A2", "A3");
            // PICKUP reads the key from ZZEventOpts as base64 of "MMI_NO=A2", URL-encoded so
            // characters such as '+' survive the post. Exactly one row is then marked.
            string page = Post("ZZEventArgs=RETRIEVE;PICKUP&ZZEventStatus=VIEW&ZZEventOpts=" + HttpUtility.UrlEncode(ZZGeneral.Base64Encoder("MMI_NO=A2")));
            Assert.Equal("A2", Value(page, "Txt_MMIHDTM_MMI_NO"));
            Assert.Matches("<tr class=\"marked\" onclick=\"[^\"]*\"><td>A2</td>", page);
            Assert.Single(Regex.Matches(page, "class=\"marked\"").Cast<Match>());
        }

        [Fact]
        public void The_tab_restores_the_lookup_column_stage_and_document()
        {
            Docs("A1", "B2", "B3");
            // An empty Txt_Quick_Field finds B2 by "B", and the tab records MMI_NO as the lookup
            // column.
            string page = Post("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Field=&Txt_Quick_Lookup=B");
            Assert.Equal("B2", Value(page, "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("MMI_NO", Value(page, "ZZPANEL|UID02813A|column"));
            // The ZZPANEL|UID02813A fields carry the tab's lookup, column, stage and document,
            // with '|' sent as %7C. ACTIVETAB restores all four: B3 opens, the grid is B2,B3 and
            // the stage is S1.
            string panels = "&ZZPANEL|UID02813A|lookup=B&ZZPANEL|UID02813A|column=MMI_NO&ZZPANEL|UID02813A|stage=S1&ZZPANEL|UID02813A|XMMI_NO=B3";
            page = Post("ZZEventArgs=RETRIEVE;ACTIVETAB&ZZEventStatus=VIEW" + panels.Replace("|", "%7C"));
            Assert.Equal("B3", Value(page, "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("B", Value(page, "Txt_Quick_Lookup"));
            Assert.Equal("B2,B3", Grid(page));
            Assert.Contains("<span id=\"Txt_MMIHDTM_USTAGE_CODE\">S1</span>", page);
            Assert.Equal("S1", Value(page, "ZZVIEW_STAGEU_CODE"));
        }

        [Fact]
        public void New_fills_the_defaults_and_Save_creates_the_document()
        {
            // DEFAULT in ADDNEW makes the fields editable with onblur checks, fills COMP_CODE with
            // C01 and offers the known codes as datalists.
            string page = Post("ZZEventArgs=DEFAULT&ZZEventStatus=ADDNEW");
            Assert.Equal("ADDNEW", Value(page, "ZZVIEW_STATUS_CODE"));
            Assert.Contains("name=\"Txt_MMIHDTM_COMP_CODE\" value=\"C01\" maxlength=\"8\" onblur=", page);
            Assert.Contains("<datalist id=\"Txt_MMIHDTM_TRANS_CODE_list\"><option value=\"T01\"><option value=\"T02\"></datalist>", page);
            Assert.Contains("<datalist id=\"Txt_MMIHDTM_ODTP_CODE_list\"><option value=\"MI\"><option value=\"MO\"></datalist>", page);
            page = Post("ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_MMIHDTM_COMP_CODE=C01&Txt_MMIHDTM_WH_CODE=W09");
            // Missing fields come first, then each unknown code with its value. The page stays in
            // ADDNEW and keeps what was typed, e.g. W09.
            Assert.Equal("TRANS_CODE: DataMiss,TRANS_DATE: DataMiss,ODTP_CODE: DataMiss,WH_CODE: DataNotFd W09", Errors(page));
            Assert.Equal("ADDNEW", Value(page, "ZZVIEW_STATUS_CODE"));
            Assert.Contains("name=\"Txt_MMIHDTM_WH_CODE\" value=\"W09\" maxlength=\"8\" onblur=", page);
            page = Post("ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW" + FIELDS);
            Assert.Equal("", Errors(page));
            // A valid post gets the number C01MI0001, returns to VIEW and stores a Draft stamped
            // by DEMO.
            Assert.Equal("C01MI0001", Value(page, "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("VIEW", Value(page, "ZZVIEW_STATUS_CODE"));
            Assert.Equal("C01MI0001|Draft|DEMO", _Db.Scalar("SELECT MMI_NO || '|' || ODTP_STATUS || '|' || ZADD_USER FROM MMIHDTM"));
        }

        [Fact]
        public void Edit_and_Save_update_the_document_and_Cancel_returns_to_view()
        {
            Docs("A1", "A2");
            string page = Post("ZZEventArgs=RETRIEVE&ZZEventStatus=UPDATE&Txt_MMIHDTM_MMI_NO=A2");
            Assert.Equal("UPDATE", Value(page, "ZZVIEW_STATUS_CODE"));
            Assert.Contains("name=\"Txt_MMIHDTM_REFX_NO\" value=\"PO-A2\" maxlength=\"15\">", page);
            // In UPDATE, REFX_NO can be edited but COMP_CODE stays readonly.
            Assert.Contains("name=\"Txt_MMIHDTM_COMP_CODE\" value=\"C01\" maxlength=\"8\" readonly>", page);
            // FIELDS leaves out REFX_NO, so the R-NEW posted before it is what gets saved.
            page = Post("ZZEventArgs=UPDATE&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE&Txt_MMIHDTM_MMI_NO=A2&Txt_MMIHDTM_REFX_NO=R-NEW" + FIELDS);
            Assert.Equal("", Errors(page));
            Assert.Equal("VIEW", Value(page, "ZZVIEW_STATUS_CODE"));
            Assert.Equal("R-NEW|DEMO", _Db.Scalar("SELECT REFX_NO || '|' || ZCHG_USER FROM MMIHDTM WHERE MMI_NO = 'A2'"));
            // CANCEL from UPDATE returns to VIEW and brings back the Edit button.
            page = Post("ZZEventArgs=RETRIEVE;CANCEL&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE&Txt_MMIHDTM_MMI_NO=A2");
            Assert.Equal("VIEW", Value(page, "ZZVIEW_STATUS_CODE"));
            Assert.Contains(">Edit</button>", page);
        }

        [Fact]
        public void Delete_removes_the_document_and_shows_the_next()
        {
            Docs("A1", "A2");
            _Db.Exec("INSERT INTO MMIDTLM VALUES ('A1', 1), ('A2', 1)");
            // Deleting A1 removes its line as well, then shows A2 both in the form and as the only
            // grid row.
            string page = Post("ZZEventArgs=DELETE&Txt_MMIHDTM_MMI_NO=A1");
            Assert.Equal("", Errors(page));
            Assert.Equal("A2", Value(page, "Txt_MMIHDTM_MMI_NO"));
            Assert.Equal("A2", Grid(page));
            Assert.Equal("A2", _Db.Scalar("SELECT group_concat(MMI_NO) FROM MMIDTLM"));
        }

        [Fact]
        public void A_custom_action_reaches_UserDefine_and_keeps_the_entity()
        {
            // XREF;COMP_CODE goes to UserDefine, so the posted values come back untouched and the
            // page takes ADDNEW from ZZEventStatus.
            string page = Post("ZZEventArgs=XREF;COMP_CODE&ZZEventStatus=ADDNEW&ZZVIEW_STATUS_CODE=VIEW&Txt_MMIHDTM_COMP_CODE=C02&Txt_MMIHDTM_REFX_NO=R7");
            Assert.Equal("ADDNEW", Value(page, "ZZVIEW_STATUS_CODE"));
            Assert.Equal("C02", Value(page, "Txt_MMIHDTM_COMP_CODE"));
            Assert.Equal("R7", Value(page, "Txt_MMIHDTM_REFX_NO"));
            Assert.Contains("function RefreshData(c,m,x){XPost(m+';'+c,'ADDNEW');}", page);
        }

        [Fact]
        public void Without_a_right_nothing_is_read_or_written()
        {
            Docs("A1");
            Assert.Equal("UID02813A: NotAccessRight", Errors(Post("ZZEventArgs=RETRIEVE;FIRST", "UNKNOWN")));
            // With ADDNEW and DELETE rights gone the save is refused yet the page stays in ADDNEW.
            // The delete is refused too, and one header remains.
            _Db.Exec("DELETE FROM ZZDOCSAUTH WHERE RIGHT_CODE IN ('ADDNEW', 'DELETE')");
            string page = Post("ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW" + FIELDS);
            Assert.Equal("UID02813A: NotAddnewRight", Errors(page));
            Assert.Equal("ADDNEW", Value(page, "ZZVIEW_STATUS_CODE"));
            Assert.Equal("UID02813A: NotDeleteRight", Errors(Post("ZZEventArgs=DELETE&Txt_MMIHDTM_MMI_NO=A1")));
            Assert.Equal(1, _Db.Count("MMIHDTM"));
        }
    }
}
