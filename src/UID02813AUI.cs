/*
 * Drives one page of MMIHDTM records by wiring a view (UID02813AV) to a model (UID02813AM). OnInit
 * loads the request into the view and copies the database name, event arguments, view status and
 * logon id onward. Process opens a writable StreamContext, shares it with the model and runs
 * base.Process inside a rollback guard. Each handler passes the view's entity to one model call;
 * when the returned entity has no exceptions, the handler adopts it and moves the view status and
 * stage to the event's, and all but OnRetrieve and OnUserDef commit base.Trans. OnInit must come
 * before Process, because Process opens the transaction on the base.DbName that OnInit sets.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Ixlelin.UserPanel
{
    using Dot.StreamObject;
    using Ixlelin.Framework;
    using Ixlelin.Framework.UI;
    using Ixlelin.Framework.Util;
    using Ixlelin.Framework.Business;

    public class UID02813AUI : Ixlelin.Framework.Business.BaseAction
	{
        private const string ZFILE_NAME = "UID02813AC";
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// One instance serves the whole action object, so LOOKUP data that OnRetrieve writes into
		/// Data is still present if OnUserDef later sends these args to the model.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		private UID02813AM _UID02813AM = new UID02813AM();
        private WebLookup objWebLookup = new WebLookup();
        private WebOption objWebOption = new WebOption();
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private ZZCaptions _Captions = new ZZCaptions();
        private UID02813AV _UID02813AV = new UID02813AV();

        public UID02813AUI() { }

		/// <summary>
		/// cDefined_Code decides how the search is prepared before the common Retrieves call.
		/// LOOKUP builds a search from the typed text, while PICKUP and ACTIVETAB seed
		/// entity.MMI_NO. Any other code, such as the "NEXT" that OnDelete passes, reaches the
		/// model with only UDEF_CODE set.
		/// </summary>
		public override void OnRetrieve(string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
            UID02813AE entity = _UID02813AV.Entity;
            if (cDefined_Code == "LOOKUP")
            {
                // An empty ZZWebOption means no column was chosen, so the else branch below
                // searches MMI_NO. Any other value except the ZZLOOKUP_ANY_COLUMN marker is passed
                // through as the single column to search.
                if (this._UID02813AV.ZZWebOption != "")
                {
                    if (this._UID02813AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        this._XEventArgs.Data["LOOKUP_DATA"] = this._UID02813AV.ZZLookup;
                        this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = this._UID02813AV.ZZWebOption;
                        this._UID02813AV.ZZPanels["UID02813A", "lookup"] = this._UID02813AV.ZZLookup;
                        this._UID02813AV.ZZPanels["UID02813A", "column"] = this._UID02813AV.ZZWebOption;
                    }
                    else
                    {
                        // The list is built with a leading separator, giving
                        // ";MMIHDTM.MMI_NO;MMIHDTM.COMP_CODE;…" through MMI_ODTP_RMKS. The panel
                        // stores the marker instead of this list, so ACTIVETAB restores the marker
                        // and a later lookup with it rebuilds the list.
                        string columns = "";
                        columns = columns + ";MMIHDTM.MMI_NO";
                        columns = columns + ";MMIHDTM.COMP_CODE";
                        columns = columns + ";MMIHDTM.ODTP_STATUS";
                        columns = columns + ";MMIHDTM.TRANS_CODE";
                        columns = columns + ";MMIHDTM.WH_CODE";
                        columns = columns + ";MMIHDTM.ODTP_CODE";
                        columns = columns + ";MMIHDTM.REFX_NO";
                        columns = columns + ";MMIHDTM.MMI_ODTP_RMKS";
                       
                        this._XEventArgs.Data["LOOKUP_DATA"] = this._UID02813AV.ZZLookup;
                        
                        this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = columns;
                        this._UID02813AV.ZZPanels["UID02813A", "lookup"] = this._UID02813AV.ZZLookup;
                        this._UID02813AV.ZZPanels["UID02813A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    this._XEventArgs.Data["LOOKUP_DATA"] = this._UID02813AV.ZZLookup;
                    this._XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "MMI_NO";
                    this._UID02813AV.ZZPanels["UID02813A", "lookup"] = this._UID02813AV.ZZLookup;
                    // The column searched, "MMI_NO", is stored so that a later ACTIVETAB restores it
                    // into ZZWebOption.
                    this._UID02813AV.ZZPanels["UID02813A", "column"] = "MMI_NO";
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // Reads the chosen record key from ZZEventOpts as '|'-separated key=value pairs
                // with base64 decoding switched on, the same MMI_NO= form that UID02813AE.PK_DATA
                // produces; only the MMI_NO entry is used.
                Spliter spliter = new Spliter(this._UID02813AV.ZZEventOpts);
                spliter.Separator = '|';
                spliter.Separatorb = '=';
                spliter.DecodeBase64 = true;
                spliter.Split();
                entity.MMI_NO = spliter["MMI_NO"];
            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                // Restores lookup text, column, stage, view status and key from the "UID02813A"
                // panel context; of these keys, this class writes only "lookup" and "column", in
                // the LOOKUP branch.
                this._UID02813AV.ZZLookup = this._UID02813AV.ZZPanels["UID02813A", "lookup"]; 
                this._UID02813AV.ZZWebOption = this._UID02813AV.ZZPanels["UID02813A", "column"];
                this._UID02813AV.ZZEventStage = this._UID02813AV.ZZPanels["UID02813A", "stage"]; 
                this.oWebWxfPanel.VIEW_STATUS = this._UID02813AV.ZZPanels.getVContexts("UID02813A", "view_status");
                entity.MMI_NO = this._UID02813AV.ZZPanels["UID02813A", "XMMI_NO"];
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
            UID02813AE a_UID02813AE = _UID02813AM.Retrieves(_XEventArgs, entity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + a_UID02813AE.DATA_STATUS_CODE);
            foreach (LogisticException _oMeException in a_UID02813AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + _oMeException.Name + " - " + _oMeException.Logistic + " - " + _oMeException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + a_UID02813AE.Exceptions.Count);

            ZZTrace.Debug(ZFILE_NAME, a_UID02813AE.MMI_NO);
            
            // Both branches apply the same rule: only a "Verified" result replaces the view's
            // entity and moves status and stage to the event's, and otherwise the view keeps what
            // it had. No commit is made on retrieve.
            if (cDefined_Code == "LOOKUP")
            {
                if (a_UID02813AE.DATA_STATUS_CODE == "Verified")
                {
                    this._UID02813AV.Entity = a_UID02813AE;
                    this._UID02813AV.ZZVIEW_STATUS_CODE = this._UID02813AV.ZZEventStatus;
                    this._UID02813AV.ZZVIEW_STAGEU_CODE = this._UID02813AV.ZZEventStage;
                }
            }
            else
            {
                if (a_UID02813AE.DATA_STATUS_CODE == "Verified")
                {
                    this._UID02813AV.Entity = a_UID02813AE;
                    this._UID02813AV.ZZVIEW_STATUS_CODE = this._UID02813AV.ZZEventStatus;
                    this._UID02813AV.ZZVIEW_STAGEU_CODE = this._UID02813AV.ZZEventStage;
                }
            }
            // Copied even after a verified retrieve, so the view always holds the latest
            // retrieve's list, possibly empty.
            this._UID02813AV.Exceptions = a_UID02813AE.Exceptions;
		}

		public override void OnDefault()
		{
            // OnDefault, OnUpdate and OnAddNew follow one pattern. They commit and adopt the
            // returned entity only when its Exceptions list is empty, and they copy that list to
            // the view in either case; when there are exceptions, the transaction is left
            // uncommitted until Process closes it.
            UID02813AE a_UID02813AE = _UID02813AM.Default(this._UID02813AV.Entity);
            if (a_UID02813AE.Exceptions.Count == 0)
            {
                base.Trans.Commit();
                this._UID02813AV.Entity = a_UID02813AE;
                this._UID02813AV.ZZVIEW_STATUS_CODE = this._UID02813AV.ZZEventStatus;
                this._UID02813AV.ZZVIEW_STAGEU_CODE = this._UID02813AV.ZZEventStage;
            }
            this._UID02813AV.Exceptions = a_UID02813AE.Exceptions;
		}

		public override void OnUpdate()
		{
            UID02813AE a_UID02813AE = _UID02813AM.Update(this._UID02813AV.Entity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + a_UID02813AE.DATA_STATUS_CODE);

            foreach (LogisticException _oMeException in a_UID02813AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + _oMeException.Name + " - " + _oMeException.Logistic + " - " + _oMeException.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + a_UID02813AE.Exceptions.Count);
			if (a_UID02813AE.Exceptions.Count == 0)
			{
				base.Trans.Commit();
				this._UID02813AV.Entity = a_UID02813AE;
				this._UID02813AV.ZZVIEW_STATUS_CODE = this._UID02813AV.ZZEventStatus;
				this._UID02813AV.ZZVIEW_STAGEU_CODE = this._UID02813AV.ZZEventStage;
			}
            this._UID02813AV.Exceptions = a_UID02813AE.Exceptions;
		}

		public override void OnAddNew()
		{
            UID02813AE a_UID02813AE = _UID02813AM.AddNew(this._UID02813AV.Entity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + a_UID02813AE.DATA_STATUS_CODE);

            foreach (LogisticException _oMeException in a_UID02813AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + _oMeException.Name + " - " + _oMeException.Logistic + " - " + _oMeException.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + a_UID02813AE.Exceptions.Count);
			if (a_UID02813AE.Exceptions.Count == 0)
			{
				base.Trans.Commit();
				this._UID02813AV.Entity = a_UID02813AE;
				this._UID02813AV.ZZVIEW_STATUS_CODE = this._UID02813AV.ZZEventStatus;
				this._UID02813AV.ZZVIEW_STAGEU_CODE = this._UID02813AV.ZZEventStage;
			}
            this._UID02813AV.Exceptions = a_UID02813AE.Exceptions;
		}

		public override void OnDelete()
		{
            UID02813AE a_UID02813AE = _UID02813AM.Delete(this._UID02813AV.Entity);
            if (a_UID02813AE.Exceptions.Count == 0)
			{
				base.Trans.Commit();
                // With the delete committed, OnRetrieve runs with the "NEXT" code to load the
                // record to show next, and the view's entity changes only if that retrieve comes
                // back "Verified". OnRetrieve sets the view's Exceptions to the retrieve's list,
                // but the assignment after this block then replaces it with the delete's empty
                // list.
                this.OnRetrieve("NEXT");
				this._UID02813AV.ZZVIEW_STATUS_CODE = this._UID02813AV.ZZEventStatus;
				this._UID02813AV.ZZVIEW_STAGEU_CODE = this._UID02813AV.ZZEventStage;
			}
            this._UID02813AV.Exceptions = a_UID02813AE.Exceptions;
		}

		public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			// Unlike OnRetrieve, this sends the action code, the current view status and a fixed
			// Sender of "UID02813A" along with UDEF_CODE. A result with no exceptions replaces the
			// view's entity and advances status and stage, and this handler calls no Commit.
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = this._UID02813AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02813A";
            UID02813AE a_UID02813AE = _UID02813AM.UserDefine(_XEventArgs, this._UID02813AV.Entity);
            if (a_UID02813AE.Exceptions.Count == 0)
			{
				this._UID02813AV.Entity = a_UID02813AE;
				this._UID02813AV.ZZVIEW_STATUS_CODE = this._UID02813AV.ZZEventStatus;
				this._UID02813AV.ZZVIEW_STAGEU_CODE = this._UID02813AV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
            this._UID02813AV.Exceptions = a_UID02813AE.Exceptions;
		}

		public override void Process()
		{
			try
			{
                // A new writable StreamContext is opened on each Process call and handed to the
                // model before Initialize, so the model and the handlers' Commit calls share one
                // transaction.
                base.Trans = new StreamContext(base.DbName);
                base.Trans.Writeable = true;
                this._UID02813AM.Trans = base.Trans;
                this._UID02813AM.ZZLiveBlock = _UID02813AV.ZZLiveBlock;
				this._UID02813AM.Initialize();
				base.Process();
				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch (LogisticException Ex)
			{
				// The LogisticException is added to the view's Exceptions so the page can show it,
				// and then the transaction is rolled back; a failed rollback is only logged.
				this._UID02813AV.Exceptions.Add(Ex);
				ZZTrace.Error(ZFILE_NAME, Ex);
				try { base.Trans.RollBack(); }
				catch (Exception e) { ZZTrace.Error(ZFILE_NAME, e); }
			}
			catch (Exception e)
			{
				// Any other exception is logged but not added to the view's Exceptions, and a
				// failed rollback here is silently ignored.
				ZZTrace.Error(ZFILE_NAME, e);
				try { base.Trans.RollBack(); } catch (Exception) { }
			}
			finally
			{
				// Close runs on every path, including after a handler has already committed.
				base.Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}

		public override void OnInit(System.Web.HttpContext objHttpContext)
		{
            // The view has to read the HTTP context first, because each following line copies
            // values out of it; setValue runs last, after base and the model have their inputs.
            this._UID02813AV.OnInit(objHttpContext);
			base.DbName = this._UID02813AV.DbName;
			base.ZZEventArgs = this._UID02813AV.ZZEventArgs;
			base.ZZVIEW_STATUS_CODE = this._UID02813AV.ZZVIEW_STATUS_CODE;
			this._UID02813AM.ZZLOGON_ID = this._UID02813AV.ZZLOGON_ID;
            this._UID02813AV.setValue();
		}

		public override void Render(HtmlTextWriter objTextWriter)
		{
            // The view's getValue runs before its Render, mirroring the setValue call at the end
            // of OnInit.
            this._UID02813AV.getValue();
            this._UID02813AV.Render(objTextWriter);
        }
    }
}
