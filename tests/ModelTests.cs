// Tests of the model of screen UID02813A (UID02813AM) on the framework stand-in, one job or rule each.
using System;
using System.Collections.Generic;
using System.Linq;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
    public class ModelTests : IDisposable
    {
        private readonly TestDb _Db = new TestDb();

        public void Dispose() { _Db.Dispose(); }

        /// <summary>
        /// Runs one Retrieves call with a fresh model from _Db.Model(), so settings or rights
        /// changed earlier in the test apply to it. The code picks the move, mmiNo is the current
        /// document, and pData, when set, wins over it. For example, NEXT from A1 gives A2, but
        /// NEXT with pData A2 gives A3.
        /// </summary>
        private UID02813AE Retrieve(string code, string mmiNo = "", string pData = "", VContexts data = null)
        {
            XEventArgs args = new XEventArgs();
            args.UDEF_CODE = code;
            if (data != null) args.Data = data;
            UID02813AE entity = new UID02813AE();
            entity.MMI_NO = mmiNo;
            entity.P_DATA = pData;
            entity = _Db.Model().Retrieves(args, entity);
            // The model is closed after its single call, so every Retrieve in a test stands alone
            // and none shares a model with the next.
            _Db.Close();
            return entity;
        }

        /// <summary>
        /// Flattens the entity's exceptions into "Name Logistic" pairs joined by commas, so a whole
        /// error list compares as one string. One missing number reads "MMI_NO DataMiss", and an
        /// entity with no errors gives "".
        /// </summary>
        private static string Errors(UID02813AE entity)
        {
            return string.Join(",", entity.Exceptions.Select(e => e.Name + " " + e.Logistic));
        }

        /// <summary>
        /// Fills the five fields AddNew reports as DataMiss when empty, using codes the tests treat
        /// as known. Passing C09, T09, W09 or M9 makes AddNew report DataNotFd.
        /// </summary>
        private static UID02813AE NewEntity(string comp = "C01", string trans = "T01", string wh = "W01", string odtp = "MI")
        {
            UID02813AE entity = new UID02813AE();
            entity.COMP_CODE = comp;
            entity.TRANS_CODE = trans;
            entity.WH_CODE = wh;
            // A fixed date keeps the stored TRANS_DATE comparable as text, as in the AddNew stamp
            // check.
            entity.TRANS_DATE = new DateTime(2026, 12, 13);
            entity.ODTP_CODE = odtp;
            return entity;
        }

        [Fact]
        public void Retrieves_moves_through_the_documents_in_key_order()
        {
            // The keys in order are A1, A2, A3, so FIRST gives A1 and LAST gives A3.
            _Db.Doc("A1"); _Db.Doc("A2"); _Db.Doc("A3");
            Assert.Equal("A1", Retrieve("FIRST").MMI_NO);
            Assert.Equal("A3", Retrieve("LAST").MMI_NO);
            Assert.Equal("A2", Retrieve("NEXT", "A1").MMI_NO);
            // pData A2 overrides the current A1, so NEXT steps from A2 to A3.
            Assert.Equal("A3", Retrieve("NEXT", "A1", "A2").MMI_NO);
            Assert.Equal("A1", Retrieve("PREV", "A2").MMI_NO);
            // CANCEL from A3 lands on A1, not back on A3.
            Assert.Equal("A1", Retrieve("CANCEL", "A3").MMI_NO);
            Assert.Equal("A2", Retrieve("ACTIVETAB", "A2").MMI_NO);
            // An empty code reads the given document itself and fills its status, date and
            // security caption.
            UID02813AE found = Retrieve("", "A2");
            Assert.Equal("Verified", found.DATA_STATUS_CODE);
            Assert.Equal(new DateTime(2026, 12, 1), found.TRANS_DATE);
            Assert.Equal("HQ", found.USECURITY_CODE1);
        }

        [Fact]
        public void Retrieves_reports_the_ends()
        {
            // On an empty table FIRST and LAST report DataBlank on MMI_NO in Exceptions rather
            // than throwing.
            Assert.Equal("MMI_NO DataBlank", Errors(Retrieve("FIRST")));
            Assert.Equal("MMI_NO DataBlank", Errors(Retrieve("LAST")));
            Assert.Equal("Verified", Retrieve("CANCEL").DATA_STATUS_CODE);
            _Db.Doc("A1");
            UID02813AE end = Retrieve("NEXT", "A1");
            // Stepping past the last document reports DataEOF and leaves the status Unproven
            // instead of Verified.
            Assert.Equal("MMI_NO DataEOF", Errors(end));
            Assert.Equal("Unproven", end.DATA_STATUS_CODE);
            Assert.Equal("MMI_NO DataBOF", Errors(Retrieve("PREV", "A1")));
        }

        [Fact]
        public void Retrieves_reverses_the_order_with_ZZOrderByAsc_NO()
        {
            _Db.Doc("A1"); _Db.Doc("A2"); _Db.Doc("A3");
            // With ZZOrderByAsc set to NO every move runs on descending keys: FIRST gives A3, NEXT
            // from A2 gives A1, and PREV from A2 gives A3.
            _Db.Exec("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
            Assert.Equal("A3", Retrieve("FIRST").MMI_NO);
            Assert.Equal("A1", Retrieve("NEXT", "A2").MMI_NO);
            Assert.Equal("A3", Retrieve("PREV", "A2").MMI_NO);
        }

        [Fact]
        public void Retrieves_looks_up_one_column_or_any_column()
        {
            // A1's REFX_NO holds a 7 and B7's MMI_NO does, so the searched columns decide which of
            // the two is found.
            _Db.Doc("A1", refxNo: "PO-77"); _Db.Doc("A2", refxNo: "X"); _Db.Doc("B7");
            VContexts one = new VContexts();
            one["LOOKUP_DATA"] = "7";
            // A bare column name searches that column alone for a part of its value, so "7" finds
            // B7.
            one["LOOKUP_COLUMN_NAME"] = "MMI_NO";
            Assert.Equal("B7", Retrieve("LOOKUP", data: one).MMI_NO);
            VContexts any = new VContexts();
            any["LOOKUP_DATA"] = "7";
            // A list led by ';' searches every listed column, and the first match in key order
            // wins. Here that is A1, through REFX_NO PO-77, ahead of B7.
            any["LOOKUP_COLUMN_NAME"] = ";MMIHDTM.MMI_NO;MMIHDTM.REFX_NO";
            Assert.Equal("A1", Retrieve("LOOKUP", data: any).MMI_NO);
            any["LOOKUP_DATA"] = "none";
            // A lookup that finds nothing leaves the status Unproven and adds no exception, unlike
            // FIRST on an empty table.
            UID02813AE missed = Retrieve("LOOKUP", "A2", data: any);
            Assert.Equal("Unproven", missed.DATA_STATUS_CODE);
            Assert.Empty(missed.Exceptions);
        }

        [Fact]
        public void Retrieves_skips_documents_outside_the_data_rights()
        {
            // Security code XX lies outside the user's data rights, so A1 is skipped: FIRST gives
            // A2, and PREV from A2 has nothing before it.
            _Db.Doc("A1", security: "XX"); _Db.Doc("A2");
            Assert.Equal("A2", Retrieve("FIRST").MMI_NO);
            Assert.Equal("MMI_NO DataBOF", Errors(Retrieve("PREV", "A2")));
            // With no ZZDATAAUTH rows no document is filtered out, so A1 shows again.
            _Db.Exec("DELETE FROM ZZDATAAUTH");
            Assert.Equal("A1", Retrieve("FIRST").MMI_NO);
        }

        [Fact]
        public void Every_action_needs_its_right()
        {
            _Db.Doc("A1");
            _Db.Exec("DELETE FROM ZZDOCSAUTH");
            Assert.Equal("UID02813A NotAccessRight", Errors(Retrieve("FIRST")));
            UID02813AM model = _Db.Model();
            UID02813AE entity = NewEntity();
            entity.MMI_NO = "A1";
            // Each action names its own missing right against UID02813A.
            Assert.Equal("UID02813A NotAccessRight", Errors(model.Search(new XEventArgs(), new UID02813AE())));
            Assert.Equal("UID02813A NotAddnewRight", Errors(model.AddNew(NewEntity())));
            Assert.Equal("UID02813A NotUpdateRight", Errors(model.Update(entity)));
            // Update left its error on this entity, so the list is cleared to read only what
            // Delete adds.
            entity.Exceptions.Clear();
            Assert.Equal("UID02813A NotDeleteRight", Errors(model.Delete(entity)));
            // After a commit a single header remains, so none of the refused calls wrote anything.
            model.Trans.Commit();
            Assert.Equal(1, _Db.Count("MMIHDTM"));
        }

        [Fact]
        public void AddNew_saves_a_draft_with_the_next_number_and_the_users_security()
        {
            // The user's data right supplies the second security code and the right level that end
            // up stamped on the new row.
            _Db.Exec("UPDATE ZZDATAAUTH SET SECURITY_CODE2 = 'S2', SECURITY_RIGHT = 30");
            // The counter for company C01 and type MO stands at 41. The new number is company,
            // type and the next count in four digits: C01MO0042.
            _Db.Exec("INSERT INTO ZZHDKEY VALUES ('C01', 'MMI', 'MO', 41)");
            UID02813AM model = _Db.Model();
            UID02813AE entity = NewEntity(odtp: "MO");
            // The given MMI_NO and status are overwritten: the number comes from the counter and
            // the stored status is Draft.
            entity.MMI_NO = "IGNORED";
            entity.ODTP_STATUS = "C";
            UID02813AE saved = model.AddNew(entity);
            Assert.Empty(saved.Exceptions);
            Assert.Equal("C01MO0042", saved.MMI_NO);
            // With no counter row the count starts at 0001, and company C02 keeps its own count
            // apart from C01.
            Assert.Equal("C01MI0001", model.AddNew(NewEntity()).MMI_NO);
            Assert.Equal("C02MI0001", model.AddNew(NewEntity(comp: "C02")).MMI_NO);
            model.Trans.Commit();
            Assert.Equal("Draft|2026-12-13 00:00:00|DEMO|HQ|S2|30", _Db.Scalar(
                "SELECT ODTP_STATUS || '|' || TRANS_DATE || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_CODE2 || '|' || ZSECURITY_RIGHT FROM MMIHDTM WHERE MMI_NO = 'C01MO0042'"));
            // UZADD_DATE is text that begins with today's date in yyyy-MM-dd form.
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), saved.UZADD_DATE.Substring(0, 10));
            // The counter keeps the last number handed out, 42, so the next MO document in C01
            // gets 0043.
            Assert.Equal(42L, _Db.Scalar("SELECT LAST_NO FROM ZZHDKEY WHERE COMP_CODE = 'C01' AND ODTP_CODE = 'MO'"));
        }

        [Fact]
        public void AddNew_reports_missing_and_unknown_codes()
        {
            UID02813AE empty = new UID02813AE();
            // All five required fields are reported, in this order, each as DataMiss.
            Assert.Equal("COMP_CODE DataMiss,TRANS_CODE DataMiss,WH_CODE DataMiss,TRANS_DATE DataMiss,ODTP_CODE DataMiss",
                Errors(_Db.Model().AddNew(empty)));
            UID02813AE unknown = _Db.Model().AddNew(NewEntity("C09", "T09", "W09", "M9"));
            // TRANS_DATE is not among the DataNotFd errors, and each error's Refx holds the value
            // that was not found.
            Assert.Equal("COMP_CODE DataNotFd,TRANS_CODE DataNotFd,WH_CODE DataNotFd,ODTP_CODE DataNotFd", Errors(unknown));
            Assert.Equal("C09", unknown.Exceptions[0].Refx);
            Assert.Equal(0, _Db.Count("MMIHDTM"));
            // A refused entity creates no header and no counter row.
            Assert.Equal(0, _Db.Count("ZZHDKEY"));
        }

        [Fact]
        public void AddNew_refuses_a_number_that_exists()
        {
            // C01MI0001 already exists and is the first number C01/MI would get, so AddNew reports
            // DataExist with that number in Refx.
            _Db.Doc("C01MI0001");
            UID02813AE entity = _Db.Model().AddNew(NewEntity());
            Assert.Equal("MMI_NO DataExist", Errors(entity));
            Assert.Equal("C01MI0001", entity.Exceptions[0].Refx);
        }

        [Fact]
        public void Update_saves_with_the_change_stamp()
        {
            _Db.Doc("A1");
            UID02813AM model = _Db.Model();
            UID02813AE entity = NewEntity(trans: "T02");
            entity.MMI_NO = "A1";
            // The posted status Draft is not the posted value C, so the update is allowed.
            entity.ODTP_STATUS = "Draft";
            entity.REFX_NO = "R9";
            UID02813AE saved = model.Update(entity);
            Assert.Empty(saved.Exceptions);
            Assert.Equal("Verified", saved.DATA_STATUS_CODE);
            Assert.Equal("DEMO", saved.UZCHG_USER);
            Assert.Equal("HQ", saved.USECURITY_CODE1);
            model.Trans.Commit();
            Assert.Equal("T02|R9|DEMO|HQ", _Db.Scalar("SELECT TRANS_CODE || '|' || REFX_NO || '|' || ZCHG_USER || '|' || ZSECURITY_CODE1 FROM MMIHDTM"));
        }

        [Fact]
        public void Update_refuses_an_empty_posted_or_missing_document()
        {
            // Status C marks the document as posted.
            _Db.Doc("P1", status: "C");
            UID02813AM model = _Db.Model();
            Assert.Equal("MMI_NO DataMiss", Errors(model.Update(NewEntity())));
            UID02813AE posted = NewEntity();
            posted.MMI_NO = "P1";
            // A posted or missing document throws a LogisticException instead of adding to
            // Exceptions, while an empty number is only reported.
            Assert.Equal("Posted", Assert.Throws<LogisticException>(() => model.Update(posted)).Logistic);
            UID02813AE missing = NewEntity();
            missing.MMI_NO = "NONE";
            Assert.Equal("DataNotFd", Assert.Throws<LogisticException>(() => model.Update(missing)).Logistic);
        }

        [Fact]
        public void Update_is_narrowed_by_the_data_rights()
        {
            // A document outside the data rights reads as not found and is reported in Exceptions,
            // whereas an unknown number throws.
            _Db.Doc("A1", security: "XX");
            UID02813AE entity = NewEntity();
            entity.MMI_NO = "A1";
            Assert.Equal("MMI_NO DataNotFd", Errors(_Db.Model().Update(entity)));
        }

        [Fact]
        public void Delete_removes_the_header_and_its_lines_only_on_commit()
        {
            _Db.Doc("A1"); _Db.Doc("A2");
            // The line table keys lines by MMI_NO, giving A1 two lines and A2 one.
            _Db.Exec("INSERT INTO MMIDTLM VALUES ('A1', 1), ('A1', 2), ('A2', 1)");
            UID02813AM model = _Db.Model();
            UID02813AE entity = new UID02813AE();
            entity.MMI_NO = "A1";
            Assert.Empty(model.Delete(entity).Exceptions);
            // Closing without Commit keeps both headers, so Delete writes only through the model's
            // transaction.
            _Db.Close();
            Assert.Equal(2, _Db.Count("MMIHDTM"));
            model = _Db.Model();
            model.Delete(entity);
            model.Trans.Commit();
            // After the commit A1 is gone together with its two lines, and A2 and its line stay.
            Assert.Equal("A2", _Db.Scalar("SELECT group_concat(MMI_NO) FROM MMIHDTM"));
            Assert.Equal("A2", _Db.Scalar("SELECT group_concat(MMI_NO) FROM MMIDTLM"));
        }

        [Fact]
        public void Delete_refuses_an_empty_posted_or_forbidden_document()
        {
            _Db.Doc("P1", status: "C"); _Db.Doc("X1", security: "XX");
            UID02813AM model = _Db.Model();
            Assert.Equal("MMI_NO DataMiss", Errors(model.Delete(new UID02813AE())));
            UID02813AE posted = new UID02813AE();
            posted.MMI_NO = "P1";
            Assert.Equal("Posted", Assert.Throws<LogisticException>(() => model.Delete(posted)).Logistic);
            UID02813AE forbidden = new UID02813AE();
            forbidden.MMI_NO = "X1";
            // A forbidden document is reported as not found rather than thrown, and after the
            // commit both headers remain.
            Assert.Equal("MMI_NO DataNotFd", Errors(model.Delete(forbidden)));
            model.Trans.Commit();
            Assert.Equal(2, _Db.Count("MMIHDTM"));
        }

        [Fact]
        public void Default_fills_only_the_empty_fields()
        {
            // Only the UID02813A rows apply, so the UID02813B default for TRANS_CODE leaves
            // TRANS_CODE empty.
            _Db.Exec("INSERT INTO ZZDEFAULT VALUES ('UID02813A', 'TRANS_DATE', '2026-01-31'), ('UID02813A', 'REFX_NO', 'R0'), ('UID02813B', 'TRANS_CODE', 'T01')");
            UID02813AE entity = new UID02813AE();
            entity.WH_CODE = "W02";
            UID02813AE other = new UID02813AE();
            other.COMP_CODE = "C02";
            List<UID02813AE> filled = _Db.Model().Default(new List<UID02813AE> { entity, other });
            // Set fields such as WH_CODE W02 and COMP_CODE C02 are kept, and empty ones take
            // defaults: C01, W01, the date and R0.
            Assert.Equal("C01|W02|2026-01-31|R0|", filled[0].COMP_CODE + "|" + filled[0].WH_CODE + "|" + filled[0].TRANS_DATE.ToString("yyyy-MM-dd") + "|" + filled[0].REFX_NO + "|" + filled[0].TRANS_CODE);
            Assert.Equal("C02|W01", filled[1].COMP_CODE + "|" + filled[1].WH_CODE);
        }

        [Fact]
        public void Verify_checks_each_entity_and_stops_on_a_missing_header()
        {
            _Db.Doc("A1");
            UID02813AE good = NewEntity();
            // Verify trims the spaces from " A1 ", so the header is found and the number comes
            // back as A1.
            good.MMI_NO = " A1 ";
            UID02813AE bad = NewEntity(wh: "W09");
            bad.MMI_NO = "A1";
            List<UID02813AE> verified = _Db.Model().Verify(new List<UID02813AE> { good, bad });
            Assert.Equal("A1", verified[0].MMI_NO);
            Assert.Empty(verified[0].Exceptions);
            // An unknown warehouse fails only its own entity, and checking goes on to the rest.
            Assert.Equal("WH_CODE DataNotFd", Errors(verified[1]));
            UID02813AE missing = NewEntity();
            missing.MMI_NO = "NONE";
            // A missing header throws and stops the whole list.
            Assert.Throws<LogisticException>(() => _Db.Model().Verify(new List<UID02813AE> { missing }));
        }

        [Fact]
        public void Search_lists_the_query_columns_with_filters_and_keys()
        {
            // This seeds twelve documents: A1 to A3, B1 and C1 to C8. Only A3 has REFX_NO Z and
            // all the others have R.
            foreach (string no in new[] { "A1", "A2", "A3", "B1" }.Concat(Enumerable.Range(1, 8).Select(i => "C" + i))) _Db.Doc(no, refxNo: no == "A3" ? "Z" : "R");
            XEventArgs args = new XEventArgs();
            args.Top = 5;
            // Each Tn/Vn pair filters column Tn by a part of its value Vn. "A" keeps A1 to A3 and
            // "R" then drops A3, leaving A1 and A2.
            args.Data["T1"] = "MMIHDTM.MMI_NO";
            args.Data["V1"] = "A";
            args.Data["T2"] = "MMIHDTM.REFX_NO";
            args.Data["V2"] = "R";
            Wxf rows = _Db.Model().Search(args, new UID02813AE()).Wxf;
            Assert.Equal("MMI_NO,COMP_CODE,ODTP_STATUS,TRANS_CODE,WH_CODE,TRANS_DATE,ODTP_CODE,REFX_NO", string.Join(",", rows.Columns.Select(c => c.Name)));
            Assert.Equal("A1,A2", string.Join(",", rows.Rows.Select(r => r.Values["MMI_NO"])));
            UID02813AE a1 = new UID02813AE();
            a1.MMI_NO = "A1";
            // Each row's PK_DATA equals that of an entity with the same MMI_NO, so a row can be
            // matched to its document.
            Assert.Equal(a1.PK_DATA, rows.Rows[0].PK_DATA);
            args.Top = 1;
            args.Data["V2"] = "";
            // A page of one reads one extra row, so two of the three A matches come back.
            Assert.Equal(2, _Db.Model().Search(args, new UID02813AE()).Wxf.Rows.Count);
            // A page of ten or more reads one row past the page, as a page of one does.
            args.Top = 10;
            args.Data["V1"] = "";
            // With no filters twelve documents match, and ten plus one gives eleven rows.
            Assert.Equal(11, _Db.Model().Search(args, new UID02813AE()).Wxf.Rows.Count);
        }

        [Fact]
        public void UserDefine_returns_the_entity_unchanged()
        {
            UID02813AE entity = NewEntity();
            // UserDefine hands back the very instance it was given, with its fields as they were.
            Assert.Same(entity, _Db.Model().UserDefine(new XEventArgs(), entity));
            Assert.Equal("C01", entity.COMP_CODE);
        }
    }
}
