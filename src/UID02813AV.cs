/*
 * Builds the web screen for one MMIHDTM record and renders it as a form above a paged grid. OnInit
 * runs first. It reads the request status values, opens the StreamContext held in Trans, and loads
 * panels and captions. It then builds the quick-search option list, the form controls (the fixed
 * fields, site-defined fields and, if permitted, the security captions) and the grid panel, and
 * hands them all to oWindow. setValue copies control text into the entity and getValue copies
 * entity values back into the controls. Render builds the toolbar, applies the view status and
 * stage, turns the search text into a grid filter and writes the window.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
 public class UID02813AV
{
    /// <summary>
    /// Used as the source name for every ZZTrace call in this class.
    /// </summary>
    private const string ZFILE_NAME = "UID02813AV";

    /// <summary>
    /// Given to the grid panel as its ZZMUKI_EDITION in OnInit.
    /// </summary>
    private const string IXLELIN_EDITION = "MIN";

    private XForm oXForm;

    /// <summary>
    /// Stays null until OnInit creates it from DbName. After that the same instance is shared with
    /// the converter, permission check, captions-related loaders, form, grid, toolbars and window,
    /// so Render depends on OnInit having run.
    /// </summary>
    private StreamContext Trans;

    /// <summary>
    /// Replaced in OnInit by the panels that dbTab builds. getValue writes "XMMI_NO" into it and
    /// Render writes "view_status" and "stage", all keyed by UID_CODE.
    /// </summary>
    private WebPanels objWebPanels = new WebPanels();

    private XEventArgs objXEventArgs = new XEventArgs();
    
    /// <summary>
    /// Its AccessRight result decides whether OnInit adds the block of security and audit captions
    /// to the form.
    /// </summary>
    private ZZDocsPermission _DocsPermission = new ZZDocsPermission();

    /// <summary>
    /// Key/value request status. OnInit fills it from the HttpContext and reads it, and Render
    /// writes the view status and stage back into it. An empty "IsPostBack" entry is what setValue
    /// treats as a first request.
    /// </summary>
    private XStatus _STATUS_DATA = new XStatus();

    /// <summary>
    /// Holds the search text typed by the user. Render filters the grid only when both this text
    /// and _WebOption's text are non-empty.
    /// </summary>
    private WebLookup _WebLookup = new WebLookup();

    /// <summary>
    /// List of columns the quick search can target; its Text is the chosen entry that Render turns
    /// into a where clause.
    /// </summary>
    private WebOption _WebOption = new WebOption();

    /// <summary>
    /// Receives the panels, lookup, form, grid and toolbar in turn, and its own OnInit runs only
    /// after all of these are added.
    /// </summary>
    private Window oWindow = new Window();

    /// <summary>
    /// Overwritten in Render by the buttons that dbToolbar produces, and that result is what goes
    /// to the window.
    /// </summary>
    private WebBTNS objWebBTNS = new WebBTNS();

    /// <summary>
    /// Grid panel bound to query "QID02813A". Render passes it the record pointer and the search
    /// filter before processing it.
    /// </summary>
    private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

    // User Security Fields Define
    private WebCaption objMMIHDTM_USECURITY_CODE1 = new WebCaption();

    private WebCaption objMMIHDTM_USECURITY_CODE2 = new WebCaption();

    private WebCaption objMMIHDTM_USECURITY_CODE3 = new WebCaption();

    private WebCaption objMMIHDTM_USECURITY_CODE4 = new WebCaption();

    private WebCaption objMMIHDTM_USECURITY_CODE5 = new WebCaption();

    private WebCaption objMMIHDTM_USECURITY_CODE6 = new WebCaption();

    private WebCaption objMMIHDTM_UZADD_DATE = new WebCaption();

    private WebCaption objMMIHDTM_UZADD_USER = new WebCaption();

    private WebCaption objMMIHDTM_UZCHG_DATE = new WebCaption();

    private WebCaption objMMIHDTM_UZCHG_USER = new WebCaption();

    private WebCaption objMMIHDTM_USECURITY_RIGHT = new WebCaption();

    private WebCaption objMMIHDTM_USTAGE_CODE = new WebCaption();

    /// <summary>
    /// Unlike the security captions, this hidden box is added in every case, whatever the
    /// permission result.
    /// </summary>
    private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
    // User Security Fields Define ( END )

    private WebCaption objMMIHDTM_XUID_CODE = new WebCaption();

    /// <summary>
    /// Collects each control built from a site-defined field, in the order the definitions are
    /// loaded.
    /// </summary>
    private List<AComponent> _ZZCDFElect = new List<AComponent>();

    /// <summary>
    /// Handed to oWindow in Render, so exceptions added before Render reach the rendered window.
    /// </summary>
    public List<LogisticException> Exceptions=new List<LogisticException>();

    private string _ATVT_CODE = "";

    /// <summary>
    /// Scopes captions, panels, permissions, toolbars and the grid. OnInit sets it again to the
    /// same value.
    /// </summary>
    private string UID_CODE = "UID02813A";

    private string _DbName = "";

    /// <summary>
    /// Starts as "NONE" and is only exposed through its property. The toolbars in Render read the
    /// entity's DATA_STATUS_CODE instead.
    /// </summary>
    private string _DATA_STATUS_CODE = "NONE";

    /// <summary>
    /// Taken from the request status. If that is empty, OnInit reads it from the live block
    /// instead.
    /// </summary>
    private string _LOGON_LANG = "";

    /// <summary>
    /// Key into XLiveManagement for the logon id and language, and is also passed to the converter
    /// and window.
    /// </summary>
    private string _ZZLiveBlock = "";

    private string _ZZEventOpts = "";

    private string _ZZVIEW_STATUS_CODE = "";

    private string _ZZVIEW_STAGEU_CODE = "";

    private string _ZZEventStatus = "";

    private string _ZZEventStage = "";

    private string _ZZEventArgs = "";

    private string _ZZLOGON_ID = "";

    /// <summary>
    /// Bound to the live block and Trans in OnInit. It does the text conversions in both directions
    /// between controls and entity.
    /// </summary>
    private XConvert _Convert = new XConvert();

    /// <summary>
    /// Replaced in OnInit by a fresh instance bound to DbName, and LoadCaption runs before any
    /// caption is looked up.
    /// </summary>
    private ZZCaptions _Captions = new ZZCaptions();

    /// <summary>
    /// Each editable control below has a same-named entity property. setValue and getValue copy
    /// between the two, so a new field needs both directions added.
    /// </summary>
    private WebTextBox objMMIHDTM_MMI_NO = new WebTextBox();

    private WebTextBox objMMIHDTM_COMP_CODE = new WebTextBox();

    /// <summary>
    /// The browser objects are attached to their text boxes in OnInit and share the text box's
    /// UGET_CODE.
    /// </summary>
    private WebBrowser objMMIHDTM_COMP_CODEBrw = new WebBrowser();

    private WebTextBox objMMIHDTM_ODTP_STATUS = new WebTextBox();

    private WebTextBox objMMIHDTM_TRANS_CODE = new WebTextBox();

    private WebBrowser objMMIHDTM_TRANS_CODEBrw = new WebBrowser();

    private WebTextBox objMMIHDTM_WH_CODE = new WebTextBox();

    private WebBrowser objMMIHDTM_WH_CODEBrw = new WebBrowser();

    /// <summary>
    /// Converted with ToDateTime when read and with ToString when written back, unlike the plain
    /// text fields.
    /// </summary>
    private WebDateBox objMMIHDTM_TRANS_DATE = new WebDateBox();

    private WebTextBox objMMIHDTM_ODTP_CODE = new WebTextBox();

    private WebBrowser objMMIHDTM_ODTP_CODEBrw = new WebBrowser();

    private WebTextBox objMMIHDTM_REFX_NO = new WebTextBox();

    private WebMemoBox objMMIHDTM_MMI_ODTP_RMKS = new WebMemoBox();

    /// <summary>
    /// Current record shared by setValue, getValue and Render. Render reads its DATA_STATUS_CODE
    /// and PK_DATA, and the Entity property can swap it out.
    /// </summary>
    private UID02813AE _UID02813AEntity = new UID02813AE();

    /// <summary>
    /// Fills the entity from the current control text, one property per control. On a first request
    /// a non-empty lnk_MMIHDTM_MMI_NO request value takes precedence over the text box for MMI_NO.
    /// </summary>
    public void setValue()
    {
        this._UID02813AEntity.MMI_NO = this._Convert.ToString(this.objMMIHDTM_MMI_NO.Text);
        // Example: a first request carrying lnk_MMIHDTM_MMI_NO=A100 sets MMI_NO to A100 whatever
        // the box holds. On a postback the box value is kept.
        if (this._STATUS_DATA["IsPostBack"] == "")
        {
            if (ZZGeneral.XRequest("lnk_MMIHDTM_MMI_NO") != "")
            {
                this._UID02813AEntity.MMI_NO = ZZGeneral.XRequest("lnk_MMIHDTM_MMI_NO");
            }
        }
        this._UID02813AEntity.COMP_CODE = this._Convert.ToString(this.objMMIHDTM_COMP_CODE.Text);
        this._UID02813AEntity.ODTP_STATUS = this._Convert.ToString(this.objMMIHDTM_ODTP_STATUS.Text);
        this._UID02813AEntity.TRANS_CODE = this._Convert.ToString(this.objMMIHDTM_TRANS_CODE.Text);
        this._UID02813AEntity.WH_CODE = this._Convert.ToString(this.objMMIHDTM_WH_CODE.Text);
        // The only field converted to a date rather than a string.
        this._UID02813AEntity.TRANS_DATE = this._Convert.ToDateTime(this.objMMIHDTM_TRANS_DATE.Text);
        this._UID02813AEntity.ODTP_CODE = this._Convert.ToString(this.objMMIHDTM_ODTP_CODE.Text);
        this._UID02813AEntity.REFX_NO = this._Convert.ToString(this.objMMIHDTM_REFX_NO.Text);
        this._UID02813AEntity.MMI_ODTP_RMKS = this._Convert.ToString(this.objMMIHDTM_MMI_ODTP_RMKS.Text);
    }

    /// <summary>
    /// Reverse of setValue. It also publishes MMI_NO to the panels as "XMMI_NO" and fills the
    /// security and audit captions straight from the entity without going through _Convert.
    /// </summary>
    public void getValue()
    {
        // The panel copy of MMI_NO is written before the text box and is kept by the panels, apart
        // from the form controls.
        this.objWebPanels[UID_CODE, "XMMI_NO"] = this._Convert.ToString(this._UID02813AEntity.MMI_NO);
        this.objMMIHDTM_MMI_NO.Text = this._Convert.ToString(this._UID02813AEntity.MMI_NO);
        this.objMMIHDTM_COMP_CODE.Text = this._Convert.ToString(this._UID02813AEntity.COMP_CODE);
        this.objMMIHDTM_ODTP_STATUS.Text = this._Convert.ToString(this._UID02813AEntity.ODTP_STATUS);
        this.objMMIHDTM_TRANS_CODE.Text = this._Convert.ToString(this._UID02813AEntity.TRANS_CODE);
        this.objMMIHDTM_WH_CODE.Text = this._Convert.ToString(this._UID02813AEntity.WH_CODE);
        this.objMMIHDTM_TRANS_DATE.Text = this._Convert.ToString(this._UID02813AEntity.TRANS_DATE);
        this.objMMIHDTM_ODTP_CODE.Text = this._Convert.ToString(this._UID02813AEntity.ODTP_CODE);
        this.objMMIHDTM_REFX_NO.Text = this._Convert.ToString(this._UID02813AEntity.REFX_NO);
        this.objMMIHDTM_MMI_ODTP_RMKS.Text = this._Convert.ToString(this._UID02813AEntity.MMI_ODTP_RMKS);
        this.objMMIHDTM_USECURITY_CODE1.Text = this._UID02813AEntity.USECURITY_CODE1;
        this.objMMIHDTM_USECURITY_CODE2.Text = this._UID02813AEntity.USECURITY_CODE2;
        this.objMMIHDTM_USECURITY_CODE3.Text = this._UID02813AEntity.USECURITY_CODE3;
        this.objMMIHDTM_USECURITY_CODE4.Text = this._UID02813AEntity.USECURITY_CODE4;
        this.objMMIHDTM_USECURITY_CODE5.Text = this._UID02813AEntity.USECURITY_CODE5;
        this.objMMIHDTM_USECURITY_CODE6.Text = this._UID02813AEntity.USECURITY_CODE6;
        this.objMMIHDTM_USECURITY_RIGHT.Text = this._UID02813AEntity.USECURITY_RIGHT.ToString();
        this.objMMIHDTM_UZADD_DATE.Text = this._UID02813AEntity.UZADD_DATE;
        this.objMMIHDTM_UZADD_USER.Text = this._UID02813AEntity.UZADD_USER;
        this.objMMIHDTM_UZCHG_DATE.Text = this._UID02813AEntity.UZCHG_DATE;
        this.objMMIHDTM_UZCHG_USER.Text = this._UID02813AEntity.UZCHG_USER;
    }

    /// <summary>
    /// Builds every part of the screen in order. Status and DbName come first, then Trans, which
    /// everything later needs, then panels, lookup options, form controls, site-defined fields,
    /// security captions, dependencies, the grid, and finally the window's own OnInit.
    /// </summary>
    public void OnInit(System.Web.HttpContext objHttpContext)
    {
        UID_CODE = "UID02813A";
        // DbName must be set here because the StreamContext below is created from it.
        DbName = ZZGeneral.DbName();

        // Status must be initialised from the context before any of its keys are read or written.
        this._STATUS_DATA.OnInit(objHttpContext);
        this._STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
        // Matches the USQL_CODE given to the grid panel further down.
        this._STATUS_DATA["ZZUSQL_CODE"] = "QID02813A";
        // Copies the request's event and view values into the properties that Render later passes
        // to the window and grid.
        this.ZZEventOpts = this._STATUS_DATA["ZZEventOpts"];
        this.ZZLiveBlock = this._STATUS_DATA["ZZLiveBlock"];
        this.LOGON_LANG = this._STATUS_DATA["LOGON_LANG"];
        this.ZZEventStatus = this._STATUS_DATA["ZZEventStatus"];
        this.ZZEventStage = this._STATUS_DATA["ZZEventStage"];
        this.ZZEventArgs = this._STATUS_DATA["ZZEventArgs"];
        this.ZZVIEW_STATUS_CODE = this._STATUS_DATA["ZZVIEW_STATUS_CODE"];
        this.ZZVIEW_STAGEU_CODE = this._STATUS_DATA["ZZVIEW_STAGEU_CODE"];

        Trans = new StreamContext(this.DbName);
        ZZTrace.Debug(UID02813AV.ZFILE_NAME, "...123456...---" + this.ZZLiveBlock);

        // The shared live manager is pointed at this database before the live block is indexed.
        XLiveManagement objXLiveManagement = XLiveManagement.getInstance();
        objXLiveManagement.DbName = this.DbName;
        // This logon id is what the permission check uses to decide on the security captions.
        this.ZZLOGON_ID = objXLiveManagement[this.ZZLiveBlock].getValue("LOGON_ID");

        if (this.LOGON_LANG == "")
        {
            this.LOGON_LANG = objXLiveManagement[this.ZZLiveBlock].getValue("LOGON_LANG");
        }
        this._Convert.ZZLiveBlock = this.ZZLiveBlock;
        this._Convert.Trans = Trans;

        // A new captions object replaces the field's initial one. LoadCaption is called before the
        // first Caption lookup, so every caption comes from the loaded set.
        this._Captions = new ZZCaptions();
        this._Captions.DbName = this.DbName;

        this._DocsPermission.Trans = Trans;

        //
        // Initial WebPanels
        //
        dbTab objdbTab = new dbTab();
        objdbTab.UID_CODE = UID_CODE;
        objdbTab.Trans = Trans;
        // Create builds the panel set that replaces objWebPanels. Anything written into the old
        // panels before this point would be lost.
        objdbTab.Create();

        objWebPanels = objdbTab.Panels;
        oWindow.AddPanels(objWebPanels);
        oWindow.Trans = Trans;
        oWindow.ZZLiveBlock = this.ZZLiveBlock;
        oWindow.LOGON_LANG = this.LOGON_LANG;

        //
        // ADD Special Option 
        //
        ZZSetting objSetting = new ZZSetting();
        objSetting.Trans = Trans;
        this._Captions.LoadCaption();

        // The option list starts in VIEW status and switches to HIDDEN only when the any-column
        // setting is on.
        this._WebOption.Name = "Txt_Quick_Field";
        this._WebOption.STATUS_CODE = "VIEW";
        this._WebOption.VIEW_STATUS_CODE = "VIEW";

        // Read with "YES" as the second argument. When true, the any-column entry is added ahead
        // of the per-column entries and the list's status and view stage become HIDDEN.
        bool isZZLOOKUP_ANY_COLUMN = objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
        if (isZZLOOKUP_ANY_COLUMN == true)
        {
            this._WebOption.Add("ZZLOOKUP_ANY_COLUMN", this._Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
            this._WebOption.STATUS_CODE = "HIDDEN";
            this._WebOption.VIEW_STAGEU_CODE = "HIDDEN";
        }
        // Each option value is "MMIHDTM." plus a column name. These are the same strings Render
        // joins when the any-column entry is chosen, so the two lists must be kept in step.
        this._WebOption.Add("MMIHDTM.MMI_NO", this._Captions.Caption(UID_CODE, "lbl_MMI_NO"));
        this._WebOption.Add("MMIHDTM.COMP_CODE", this._Captions.Caption(UID_CODE, "lbl_COMP_CODE"));
        this._WebOption.Add("MMIHDTM.ODTP_STATUS", this._Captions.Caption(UID_CODE, "lbl_ODTP_STATUS"));
        this._WebOption.Add("MMIHDTM.TRANS_CODE", this._Captions.Caption(UID_CODE, "lbl_TRANS_CODE"));
        this._WebOption.Add("MMIHDTM.WH_CODE", this._Captions.Caption(UID_CODE, "lbl_WH_CODE"));
        this._WebOption.Add("MMIHDTM.ODTP_CODE", this._Captions.Caption(UID_CODE, "lbl_ODTP_CODE"));
        this._WebOption.Add("MMIHDTM.REFX_NO", this._Captions.Caption(UID_CODE, "lbl_REFX_NO"));
        this._WebOption.Add("MMIHDTM.MMI_ODTP_RMKS", this._Captions.Caption(UID_CODE, "lbl_MMI_ODTP_RMKS"));

        // The lookup uses query code "QDD02813A" and shares the option list, so its text and the
        // chosen option travel together into Render.
        this._WebLookup.UGET_CODE = "QDD02813A";
        this._WebLookup.Trans = Trans;
        this._WebLookup.DbName = this.DbName;
        this._WebLookup.XWebOption = _WebOption;

        oWindow.AddLookUp(this._WebLookup);

        // ADD Special Option ( END )
        //
        XOption objXOption = new XOption();
        objXOption.UID_CODE = UID_CODE;
        objXOption.Trans = Trans;

        // Processed only after every control has been added to the form.
        XDepend objXDepend = new XDepend();
        objXDepend.UID_CODE = UID_CODE;
        objXDepend.Trans = Trans;

        // Loaded later by Process, after the fixed fields are in place.
        ZZCDF objCDF = new ZZCDF();
        objCDF.UID_CODE = UID_CODE;
        objCDF.Trans = Trans;

        //
        // For create XForm (Web Form)
        //
        this.oXForm = new XForm();
        this.oXForm.UID_CODE = this.UID_CODE;
        this.oXForm.DbName = this.DbName;

        // Fixed fields take Index 102000 to 110000 in steps of 1000, and NEW_LINE starts a row.
        // This gives MMI_NO, COMP_CODE and ODTP_STATUS on row one; TRANS_CODE, WH_CODE and
        // TRANS_DATE on row two; ODTP_CODE and REFX_NO on row three; and the remarks alone on row
        // four.
        this.objMMIHDTM_MMI_NO.Name = "Txt_MMIHDTM_MMI_NO";
        this.objMMIHDTM_MMI_NO.OnBlurEvents = "";
        this.objMMIHDTM_MMI_NO.Length = 12;
        this.objMMIHDTM_MMI_NO.Height = 0;
        this.objMMIHDTM_MMI_NO.Decimal_Point = 0;
        // STATUS_CODE is empty for MMI_NO and ODTP_STATUS, "ADDNEW" for COMP_CODE and ODTP_CODE,
        // and "ADDNEW,UPDATE" for the remaining fixed fields.
        this.objMMIHDTM_MMI_NO.STATUS_CODE = "";
        this.objMMIHDTM_MMI_NO.Compulsory = false;
        this.objMMIHDTM_MMI_NO.Caption = this._Captions.Caption(UID_CODE, "lbl_MMI_NO");
        this.objMMIHDTM_MMI_NO.COLSPAN = 1;
        this.objMMIHDTM_MMI_NO.ROWSPAN = 1;
        this.objMMIHDTM_MMI_NO.Index = 102000;
        this.objMMIHDTM_MMI_NO.NEW_LINE = true;
        this.objMMIHDTM_MMI_NO.NEW_CELL = true;
        this.objMMIHDTM_MMI_NO.LINE_REVEAL = false;
        this.oXForm.AddObject(this.objMMIHDTM_MMI_NO);

        this.objMMIHDTM_COMP_CODE.Name = "Txt_MMIHDTM_COMP_CODE";
        // Cleared here and then replaced below with the RefreshData script once the browser is
        // attached, so the later assignment is the one that stays.
        this.objMMIHDTM_COMP_CODE.OnBlurEvents = "";
        this.objMMIHDTM_COMP_CODE.Length = 8;
        this.objMMIHDTM_COMP_CODE.Height = 0;
        this.objMMIHDTM_COMP_CODE.Decimal_Point = 0;
        this.objMMIHDTM_COMP_CODE.STATUS_CODE = "ADDNEW";
        this.objMMIHDTM_COMP_CODE.Compulsory = true;
        this.objMMIHDTM_COMP_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_COMP_CODE");
        this.objMMIHDTM_COMP_CODE.COLSPAN = 1;
        this.objMMIHDTM_COMP_CODE.ROWSPAN = 1;
        this.objMMIHDTM_COMP_CODE.Index = 103000;
        this.objMMIHDTM_COMP_CODE.NEW_LINE = false;
        this.objMMIHDTM_COMP_CODE.NEW_CELL = true;
        this.objMMIHDTM_COMP_CODE.LINE_REVEAL = false;
        this.oXForm.AddObject(this.objMMIHDTM_COMP_CODE);
        objMMIHDTM_COMP_CODE.Browser = objMMIHDTM_COMP_CODEBrw;
        objMMIHDTM_COMP_CODEBrw.UGET_CODE = "COMP_CODE";
        objMMIHDTM_COMP_CODEBrw.Data_Viewer = "";
        objMMIHDTM_COMP_CODEBrw.ACTIVE_FIELD = "ZNCOMPTM.COMP_CODE";
        // The code in RefreshData's first argument, the browser's UGET_CODE and the text box's
        // UGET_CODE are the same value. The same pattern holds for each field that has a browser.
        objMMIHDTM_COMP_CODE.OnBlurEvents = "RefreshData('COMP_CODE','XREF','Txt_MMIHDTM_COMP_CODE');";
        objMMIHDTM_COMP_CODE.UGET_CODE = "COMP_CODE";   // for XREF using

        this.objMMIHDTM_ODTP_STATUS.Name = "Txt_MMIHDTM_ODTP_STATUS";
        this.objMMIHDTM_ODTP_STATUS.OnBlurEvents = "";
        this.objMMIHDTM_ODTP_STATUS.Length = 8;
        this.objMMIHDTM_ODTP_STATUS.Height = 0;
        this.objMMIHDTM_ODTP_STATUS.Decimal_Point = 0;
        this.objMMIHDTM_ODTP_STATUS.STATUS_CODE = "";
        this.objMMIHDTM_ODTP_STATUS.Compulsory = false;
        this.objMMIHDTM_ODTP_STATUS.Caption = this._Captions.Caption(UID_CODE, "lbl_ODTP_STATUS");
        this.objMMIHDTM_ODTP_STATUS.COLSPAN = 1;
        this.objMMIHDTM_ODTP_STATUS.ROWSPAN = 1;
        this.objMMIHDTM_ODTP_STATUS.Index = 104000;
        this.objMMIHDTM_ODTP_STATUS.NEW_LINE = false;
        this.objMMIHDTM_ODTP_STATUS.NEW_CELL = true;
        this.objMMIHDTM_ODTP_STATUS.LINE_REVEAL = false;
        this.oXForm.AddObject(this.objMMIHDTM_ODTP_STATUS);

        this.objMMIHDTM_TRANS_CODE.Name = "Txt_MMIHDTM_TRANS_CODE";
        this.objMMIHDTM_TRANS_CODE.OnBlurEvents = "";
        this.objMMIHDTM_TRANS_CODE.Length = 8;
        this.objMMIHDTM_TRANS_CODE.Height = 0;
        this.objMMIHDTM_TRANS_CODE.Decimal_Point = 0;
        this.objMMIHDTM_TRANS_CODE.STATUS_CODE = "ADDNEW,UPDATE";
        this.objMMIHDTM_TRANS_CODE.Compulsory = true;
        this.objMMIHDTM_TRANS_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_TRANS_CODE");
        this.objMMIHDTM_TRANS_CODE.COLSPAN = 1;
        this.objMMIHDTM_TRANS_CODE.ROWSPAN = 1;
        this.objMMIHDTM_TRANS_CODE.Index = 105000;
        this.objMMIHDTM_TRANS_CODE.NEW_LINE = true;
        this.objMMIHDTM_TRANS_CODE.NEW_CELL = true;
        this.objMMIHDTM_TRANS_CODE.LINE_REVEAL = false;
        this.oXForm.AddObject(this.objMMIHDTM_TRANS_CODE);
        objMMIHDTM_TRANS_CODE.Browser = objMMIHDTM_TRANS_CODEBrw;
        objMMIHDTM_TRANS_CODEBrw.UGET_CODE = "TRANS_CODE";
        objMMIHDTM_TRANS_CODEBrw.Data_Viewer = "";
        objMMIHDTM_TRANS_CODEBrw.ACTIVE_FIELD = "TRANCDM.TRANS_CODE";
        objMMIHDTM_TRANS_CODE.OnBlurEvents = "RefreshData('TRANS_CODE','XREF','Txt_MMIHDTM_TRANS_CODE');";
        objMMIHDTM_TRANS_CODE.UGET_CODE = "TRANS_CODE";   // for XREF using

        this.objMMIHDTM_WH_CODE.Name = "Txt_MMIHDTM_WH_CODE";
        this.objMMIHDTM_WH_CODE.OnBlurEvents = "";
        this.objMMIHDTM_WH_CODE.Length = 8;
        this.objMMIHDTM_WH_CODE.Height = 0;
        this.objMMIHDTM_WH_CODE.Decimal_Point = 0;
        this.objMMIHDTM_WH_CODE.STATUS_CODE = "ADDNEW,UPDATE";
        this.objMMIHDTM_WH_CODE.Compulsory = true;
        this.objMMIHDTM_WH_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_WH_CODE");
        this.objMMIHDTM_WH_CODE.COLSPAN = 1;
        this.objMMIHDTM_WH_CODE.ROWSPAN = 1;
        this.objMMIHDTM_WH_CODE.Index = 106000;
        this.objMMIHDTM_WH_CODE.NEW_LINE = false;
        this.objMMIHDTM_WH_CODE.NEW_CELL = true;
        this.objMMIHDTM_WH_CODE.LINE_REVEAL = false;
        this.oXForm.AddObject(this.objMMIHDTM_WH_CODE);
        objMMIHDTM_WH_CODE.Browser = objMMIHDTM_WH_CODEBrw;
        objMMIHDTM_WH_CODEBrw.UGET_CODE = "WH_CODE";
        objMMIHDTM_WH_CODEBrw.Data_Viewer = "";
        objMMIHDTM_WH_CODEBrw.ACTIVE_FIELD = "WHCDTBM.WH_CODE";
        objMMIHDTM_WH_CODE.OnBlurEvents = "RefreshData('WH_CODE','XREF','Txt_MMIHDTM_WH_CODE');";
        objMMIHDTM_WH_CODE.UGET_CODE = "WH_CODE";   // for XREF using

        this.objMMIHDTM_TRANS_DATE.Name = "Txt_MMIHDTM_TRANS_DATE";
        this.objMMIHDTM_TRANS_DATE.OnBlurEvents = "";
        this.objMMIHDTM_TRANS_DATE.Length = 0;
        this.objMMIHDTM_TRANS_DATE.Height = 0;
        this.objMMIHDTM_TRANS_DATE.Decimal_Point = 0;
        this.objMMIHDTM_TRANS_DATE.STATUS_CODE = "ADDNEW,UPDATE";
        this.objMMIHDTM_TRANS_DATE.Compulsory = true;
        this.objMMIHDTM_TRANS_DATE.Caption = this._Captions.Caption(UID_CODE, "lbl_TRANS_DATE");
        this.objMMIHDTM_TRANS_DATE.COLSPAN = 1;
        this.objMMIHDTM_TRANS_DATE.ROWSPAN = 1;
        this.objMMIHDTM_TRANS_DATE.Index = 107000;
        this.objMMIHDTM_TRANS_DATE.NEW_LINE = false;
        this.objMMIHDTM_TRANS_DATE.NEW_CELL = true;
        this.objMMIHDTM_TRANS_DATE.LINE_REVEAL = false;
        // This title caption is looked up without UID_CODE, unlike the field captions.
        this.objMMIHDTM_TRANS_DATE.Title = this._Captions.Caption("lbl_Date_Column_Title");
        this.oXForm.AddObject(this.objMMIHDTM_TRANS_DATE);

        this.objMMIHDTM_ODTP_CODE.Name = "Txt_MMIHDTM_ODTP_CODE";
        this.objMMIHDTM_ODTP_CODE.OnBlurEvents = "";
        this.objMMIHDTM_ODTP_CODE.Length = 8;
        this.objMMIHDTM_ODTP_CODE.Height = 0;
        this.objMMIHDTM_ODTP_CODE.Decimal_Point = 0;
        this.objMMIHDTM_ODTP_CODE.STATUS_CODE = "ADDNEW";
        this.objMMIHDTM_ODTP_CODE.Compulsory = true;
        this.objMMIHDTM_ODTP_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_ODTP_CODE");
        this.objMMIHDTM_ODTP_CODE.COLSPAN = 1;
        this.objMMIHDTM_ODTP_CODE.ROWSPAN = 1;
        this.objMMIHDTM_ODTP_CODE.Index = 108000;
        this.objMMIHDTM_ODTP_CODE.NEW_LINE = true;
        this.objMMIHDTM_ODTP_CODE.NEW_CELL = true;
        this.objMMIHDTM_ODTP_CODE.LINE_REVEAL = false;
        this.oXForm.AddObject(this.objMMIHDTM_ODTP_CODE);
        objMMIHDTM_ODTP_CODE.Browser = objMMIHDTM_ODTP_CODEBrw;
        // For this field the shared code is "UGET0032A" rather than the column name, used in the
        // browser, the blur script and the text box alike.
        objMMIHDTM_ODTP_CODEBrw.UGET_CODE = "UGET0032A";
        objMMIHDTM_ODTP_CODEBrw.Data_Viewer = "";
        objMMIHDTM_ODTP_CODEBrw.ACTIVE_FIELD = "ZUODTPTM.ODTP_CODE";
        objMMIHDTM_ODTP_CODE.OnBlurEvents = "RefreshData('UGET0032A','XREF','Txt_MMIHDTM_ODTP_CODE');";
        objMMIHDTM_ODTP_CODE.UGET_CODE = "UGET0032A";   // for XREF using

        this.objMMIHDTM_REFX_NO.Name = "Txt_MMIHDTM_REFX_NO";
        this.objMMIHDTM_REFX_NO.OnBlurEvents = "";
        this.objMMIHDTM_REFX_NO.Length = 15;
        this.objMMIHDTM_REFX_NO.Height = 0;
        this.objMMIHDTM_REFX_NO.Decimal_Point = 0;
        this.objMMIHDTM_REFX_NO.STATUS_CODE = "ADDNEW,UPDATE";
        this.objMMIHDTM_REFX_NO.Compulsory = false;
        this.objMMIHDTM_REFX_NO.Caption = this._Captions.Caption(UID_CODE, "lbl_REFX_NO");
        this.objMMIHDTM_REFX_NO.COLSPAN = 1;
        this.objMMIHDTM_REFX_NO.ROWSPAN = 1;
        this.objMMIHDTM_REFX_NO.Index = 109000;
        this.objMMIHDTM_REFX_NO.NEW_LINE = false;
        this.objMMIHDTM_REFX_NO.NEW_CELL = true;
        this.objMMIHDTM_REFX_NO.LINE_REVEAL = false;
        this.oXForm.AddObject(this.objMMIHDTM_REFX_NO);

        this.objMMIHDTM_MMI_ODTP_RMKS.Name = "Txt_MMIHDTM_MMI_ODTP_RMKS";
        this.objMMIHDTM_MMI_ODTP_RMKS.OnBlurEvents = "";
        this.objMMIHDTM_MMI_ODTP_RMKS.Length = 60;
        this.objMMIHDTM_MMI_ODTP_RMKS.Height = 0;
        this.objMMIHDTM_MMI_ODTP_RMKS.Decimal_Point = 0;
        this.objMMIHDTM_MMI_ODTP_RMKS.STATUS_CODE = "ADDNEW,UPDATE";
        this.objMMIHDTM_MMI_ODTP_RMKS.Compulsory = false;
        this.objMMIHDTM_MMI_ODTP_RMKS.Caption = this._Captions.Caption(UID_CODE, "lbl_MMI_ODTP_RMKS");
        // With COLSPAN 4 the remarks box alone on its row spans the width of the fixed-field rows
        // above.
        this.objMMIHDTM_MMI_ODTP_RMKS.COLSPAN = 4;
        this.objMMIHDTM_MMI_ODTP_RMKS.ROWSPAN = 1;
        this.objMMIHDTM_MMI_ODTP_RMKS.Index = 110000;
        this.objMMIHDTM_MMI_ODTP_RMKS.NEW_LINE = true;
        this.objMMIHDTM_MMI_ODTP_RMKS.NEW_CELL = true;
        this.objMMIHDTM_MMI_ODTP_RMKS.LINE_REVEAL = false;
        this.oXForm.AddObject(this.objMMIHDTM_MMI_ODTP_RMKS);

        //
        //       ====== 自定義栏位 ==========  
        objCDF.Process();
        //======CDF=============
        AComponent objComponent;
        // Each site-defined field becomes a control by its type: "D" gives a date box, "L" a check
        // box, "N" a number box and any other type a text box.
        foreach (VContexts oVContext in objCDF.ZZCDFS)
        {
            if (oVContext.getValue("CDF_TP_CODE") == "D")
            {
                objComponent = new WebDateBox();
            }
            else if (oVContext.getValue("CDF_TP_CODE") == "L")
            {
                objComponent = new WebCheckBox();
            }
            else if (oVContext.getValue("CDF_TP_CODE") == "N")
            {
                objComponent = new WebFloatBox();
            }
            else
            {
                objComponent = new WebTextBox();
            }
            // Each control is named "Txt_CDF_" plus its CDF_CODE; for example a code of COLOR
            // gives Txt_CDF_COLOR.
            objComponent.Name = "Txt_CDF_" + oVContext.getValue("CDF_CODE");
            objComponent.Length = oVContext.getInteger("CDF_LENGTH");
            objComponent.Height = 1;
            objComponent.Decimal_Point = oVContext.getInteger("DECIMAL_POINT");
            objComponent.STATUS_CODE = oVContext.getValue("STATUS_CODE");
            // A column marked nullable gives a control that is not compulsory, and a non-nullable
            // column gives a compulsory one.
            objComponent.Compulsory = !oVContext.getBoolean("COLUMN_NULLABLE");
            // A non-empty LABEL_ID is looked up as a caption. Otherwise the raw CDF_NAME01 text is
            // shown.
            if (oVContext.getValue("LABEL_ID") != "")
            {
                objComponent.Caption = this._Captions.Caption(UID_CODE, oVContext.getValue("LABEL_ID"));
            }
            else
            {
                objComponent.Caption = oVContext.getValue("CDF_NAME01");
            }
            objComponent.COLSPAN = 1;
            objComponent.ROWSPAN = 1;
            // Index comes straight from ORDINAL, on the same numeric scale as the fixed fields'
            // 102000 to 110000 values.
            objComponent.Index = oVContext.getInteger("ORDINAL");
            objComponent.NEW_LINE = true;
            objComponent.NEW_CELL = true;
            objComponent.LINE_REVEAL = false;
            this._ZZCDFElect.Add(objComponent);
            oXForm.AddObject(objComponent);
        }

        // Only when the logon user has the "SECURITY_CODE" right are these captions built and
        // added with AuthObject. NEW_LINE on every other item pairs them two per row, and the
        // stage code shares the security right's row.
        if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
        {
            this.objMMIHDTM_USECURITY_CODE1.NEW_LINE = true;
            this.objMMIHDTM_USECURITY_CODE1.Name = "Txt_MMIHDTM_USECURITY_CODE1";
            this.objMMIHDTM_USECURITY_CODE1.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
            oXForm.AuthObject(this.objMMIHDTM_USECURITY_CODE1);

            this.objMMIHDTM_USECURITY_CODE2.Name = "Txt_MMIHDTM_USECURITY_CODE2";
            this.objMMIHDTM_USECURITY_CODE2.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
            oXForm.AuthObject(this.objMMIHDTM_USECURITY_CODE2);

            this.objMMIHDTM_USECURITY_CODE3.NEW_LINE = true;
            this.objMMIHDTM_USECURITY_CODE3.Name = "Txt_MMIHDTM_USECURITY_CODE3";
            this.objMMIHDTM_USECURITY_CODE3.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
            oXForm.AuthObject(this.objMMIHDTM_USECURITY_CODE3);

            this.objMMIHDTM_USECURITY_CODE4.Name = "Txt_MMIHDTM_USECURITY_CODE4";
            this.objMMIHDTM_USECURITY_CODE4.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
            oXForm.AuthObject(this.objMMIHDTM_USECURITY_CODE4);

            this.objMMIHDTM_USECURITY_CODE5.NEW_LINE = true;
            this.objMMIHDTM_USECURITY_CODE5.Name = "Txt_MMIHDTM_USECURITY_CODE5";
            this.objMMIHDTM_USECURITY_CODE5.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
            oXForm.AuthObject(this.objMMIHDTM_USECURITY_CODE5);

            this.objMMIHDTM_USECURITY_CODE6.Name = "Txt_MMIHDTM_USECURITY_CODE6";
            this.objMMIHDTM_USECURITY_CODE6.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
            oXForm.AuthObject(this.objMMIHDTM_USECURITY_CODE6);

            this.objMMIHDTM_USECURITY_RIGHT.NEW_LINE = true;
            this.objMMIHDTM_USECURITY_RIGHT.Name = "Txt_MMIHDTM_USECURITY_RIGHT";
            this.objMMIHDTM_USECURITY_RIGHT.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
            oXForm.AuthObject(this.objMMIHDTM_USECURITY_RIGHT);

            this.objMMIHDTM_USTAGE_CODE.NEW_LINE = false;
            this.objMMIHDTM_USTAGE_CODE.Name = "Txt_MMIHDTM_USTAGE_CODE";
            this.objMMIHDTM_USTAGE_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
            oXForm.AuthObject(this.objMMIHDTM_USTAGE_CODE);

            this.objMMIHDTM_UZADD_DATE.NEW_LINE = true;
            this.objMMIHDTM_UZADD_DATE.Name = "Txt_MMIHDTM_UZADD_DATE";
            this.objMMIHDTM_UZADD_DATE.Caption = this._Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
            oXForm.AuthObject(this.objMMIHDTM_UZADD_DATE);

            this.objMMIHDTM_UZADD_USER.Name = "Txt_MMIHDTM_UZADD_USER";
            this.objMMIHDTM_UZADD_USER.Caption = this._Captions.Caption(UID_CODE, "lbl_UZADD_USER");
            oXForm.AuthObject(this.objMMIHDTM_UZADD_USER);

            this.objMMIHDTM_UZCHG_DATE.NEW_LINE = true;
            this.objMMIHDTM_UZCHG_DATE.Name = "Txt_MMIHDTM_UZCHG_DATE";
            this.objMMIHDTM_UZCHG_DATE.Caption = this._Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
            oXForm.AuthObject(this.objMMIHDTM_UZCHG_DATE);

            this.objMMIHDTM_UZCHG_USER.Name = "Txt_MMIHDTM_UZCHG_USER";
            this.objMMIHDTM_UZCHG_USER.Caption = this._Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
            oXForm.AuthObject(this.objMMIHDTM_UZCHG_USER);
        }
        this.objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
        this.objDATA_VFS_UXDIR_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
        this.objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
        this.objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
        // Index 102002 falls between MMI_NO at 102000 and COMP_CODE at 103000.
        this.objDATA_VFS_UXDIR_CODE.Index = 102002;
        this.objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
        this.oXForm.AddObject(this.objDATA_VFS_UXDIR_CODE);

        // Added for every user, outside the permission check, with UID_CODE as its text.
        this.objMMIHDTM_XUID_CODE.NEW_LINE = true;
        this.objMMIHDTM_XUID_CODE.Name = "Txt_MMIHDTM_XUID_CODE";
        this.objMMIHDTM_XUID_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_XUID_CODE");
        this.objMMIHDTM_XUID_CODE.Text = UID_CODE;
        oXForm.AuthObject(this.objMMIHDTM_XUID_CODE);

        // Dependencies are attached last so they can refer to any control added above, the
        // site-defined fields included.
        objXDepend.Process();
        this.oXForm.AddXDepend(objXDepend.Depends);

        this.oWindow.AddWebForm(this.oXForm);

        //
        // For create Webcells (WxfGrid)
        //
        this._WebCellsPanel.ZZMUKI_EDITION=IXLELIN_EDITION;
        this._WebCellsPanel.Name = "Wxf";
        this._WebCellsPanel.UID_CODE = UID_CODE;
        this._WebCellsPanel.USQL_CODE = "QID02813A";
        this._WebCellsPanel.STATUS_CODE = "VIEW";
        this._WebCellsPanel.IsRender = true;
        this._WebCellsPanel.DbName = DbName;
        this._WebCellsPanel.PageSize = 15;

        // The grid's own OnInit runs before lookup is switched on.
        this._WebCellsPanel.OnInit(objHttpContext);
        this._WebCellsPanel.WxfLook_Up = true;      // set lookup
        // USQL_CODE was set just above, so the grid is added unless that assignment is changed to
        // an empty code.
        if (this._WebCellsPanel.USQL_CODE != "")
        {
            oWindow.AddWxfPanel(this._WebCellsPanel);
        }
        oWindow.DbName = DbName;
        // Runs after the form, lookup, panels and grid have all been added to the window.
        oWindow.OnInit(objHttpContext);
    }

    /// <summary>
    /// Builds the toolbar and the grid filter from the state set up in OnInit and by the property
    /// setters, then writes the whole window to objTextWriter.
    /// </summary>
    public void Render(System.Web.UI.HtmlTextWriter objTextWriter)
    {
        // The grid's VIEW_STATUS is read here, before this method sets the grid's view codes
        // further down.
        this.objWebPanels.setValue(UID_CODE,"view_status",this._WebCellsPanel.VIEW_STATUS);
        this.objWebPanels[UID_CODE,"stage"] = this.ZZVIEW_STAGEU_CODE;

        //
        //Initial WebToolBar
        //
        dbToolbar objToolbar = new dbToolbar();
        // Buttons come from the "BASIC_POST;" set and depend on the entity's data status.
        objToolbar.BTNS_CODE = "BASIC_POST;";
        objToolbar.UID_CODE = this.UID_CODE;
        objToolbar.Trans = Trans;
        objToolbar.DATA_STATUS_CODE = this._UID02813AEntity.DATA_STATUS_CODE;
        objToolbar.Process();
        // Only this toolbar's buttons are added to the window below.
        objWebBTNS = objToolbar.XWebBTNS;

        //
        // For Basic Tool Bar with FUNS
        //
        ZZBTNS objZZToolBTN = new ZZBTNS();
        // Function buttons from the "UID02813A_FUNS;Basic_VFS" sets, filtered by the entity's data
        // status.
        objZZToolBTN.BTNS_CODE = "UID02813A_FUNS;Basic_VFS";
        objZZToolBTN.UID_CODE = this.UID_CODE;
        objZZToolBTN.BTN_CLASS_CODE="FUNS";
        objZZToolBTN.Trans = Trans;
        objZZToolBTN.DATA_STATUS_CODE = this._UID02813AEntity.DATA_STATUS_CODE;
        objZZToolBTN.Process();

        ZZBTNS objZZPrintBTN = new ZZBTNS();
        // Print buttons additionally depend on the current view stage.
        objZZPrintBTN.BTNS_CODE = "ADVANCE;UID02813A";
        objZZPrintBTN.UID_CODE = this.UID_CODE;
        objZZPrintBTN.BTN_CLASS_CODE = "PRINT";
        objZZPrintBTN.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
        objZZPrintBTN.Trans = Trans;
        objZZPrintBTN.DATA_STATUS_CODE = this._UID02813AEntity.DATA_STATUS_CODE;
        objZZPrintBTN.Process();
        oWindow.AddToolBar(objWebBTNS);

        // The stage caption shows the view stage, and both view codes are written back to status
        // so that the next request reads them in OnInit.
        this.objMMIHDTM_USTAGE_CODE.Text = this.ZZVIEW_STAGEU_CODE;
        this._STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
        this._STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
        
        this.oWindow.VIEW_STATUS_CODE = this.ZZVIEW_STATUS_CODE;
        this.oWindow.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;

        this._WebCellsPanel.Trans = Trans;
        this._WebCellsPanel.VIEW_STATUS_CODE = this.ZZVIEW_STATUS_CODE;
        this._WebCellsPanel.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
        this._WebCellsPanel.ZZEventArgs = this.ZZEventArgs;
        // Points the grid at the current record's key.
        this._WebCellsPanel.Pointer_Value = this._UID02813AEntity.PK_DATA;

        if (this._WebCellsPanel.USQL_CODE != "")
        {            
            // Filtering happens only when both an option and a search text are present.
            if (this._WebOption.Text != "" && this._WebLookup.Text != "")
            {
                // Builds the full column list with a leading semicolon, e.g.
                // ";MMIHDTM.MMI_NO;...;MMIHDTM.MMI_ODTP_RMKS".
                String WebOptionText = "";
                WebOptionText += ";MMIHDTM.MMI_NO";
                WebOptionText += ";MMIHDTM.COMP_CODE";
                WebOptionText += ";MMIHDTM.ODTP_STATUS";
                WebOptionText += ";MMIHDTM.TRANS_CODE";
                WebOptionText += ";MMIHDTM.WH_CODE";
                WebOptionText += ";MMIHDTM.ODTP_CODE";
                WebOptionText += ";MMIHDTM.REFX_NO";
                WebOptionText += ";MMIHDTM.MMI_ODTP_RMKS";

                ZZTrace.Error(UID02813AV.ZFILE_NAME, "lookup_xxxxxx" + this._WebOption.Text);

                // Three cases. Option text with a ";" is passed on as-is under the
                // ZZLOOKUP_ANY_COLUMN key. "ZZLOOKUP_ANY_COLUMN" itself is expanded to the full
                // list. A single column such as "MMIHDTM.WH_CODE" with search "A1" gives
                // AddXWhereClause("", "MMIHDTM.WH_CODE", "A1").
                if (this._WebOption.Text.IndexOf(";") >= 0)
                {
                    this._WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",this._WebOption.Text, this._WebLookup.Text);
                }
                else if (this._WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                {
                    this._WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",WebOptionText, this._WebLookup.Text);
                }
                else
                {
                    this._WebCellsPanel.AddXWhereClause("", this._WebOption.Text, this._WebLookup.Text);
                }
            }
        }

        // Runs after the filter is added, so the where clause applies to this render's data.
        this._WebCellsPanel.Process();

        // The window receives the updated status and the exception list just before it renders.
        this.oWindow.WindowsStatus = this._STATUS_DATA;
        this.oWindow.UID_CODE = UID_CODE;
        this.oWindow.Template = "";
        this.oWindow.Trans = Trans;
        this.oWindow.Exceptions = this.Exceptions;
        oWindow.Render(objTextWriter);
    }

    /// <summary>
    /// Replacing the entity changes what setValue fills, what getValue shows, and the data status
    /// and pointer used by Render.
    /// </summary>
    public UID02813AE Entity
	{
		get
		{
		    return _UID02813AEntity;
		}
		set
		{
		    _UID02813AEntity=value;
		}
	}
    /// <summary>
    /// Wraps the lookup's text, which Render reads to build the grid filter, so it must be set
    /// before Render.
    /// </summary>
    public string ZZLookup
    {
        get { return this._WebLookup.Text; }
        set { this._WebLookup.Text = value; }
    }
    /// <summary>
    /// Wraps the chosen option text that Render matches against the three filter cases.
    /// </summary>
    public string ZZWebOption
    {
        get { return this._WebOption.Text; }
        set { this._WebOption.Text = value; }
    }                    
    /// <summary>
    /// Whatever is assigned here is replaced when OnInit rebuilds the panels.
    /// </summary>
    public WebPanels ZZPanels
    {
        get { return this.objWebPanels; }
        set { this.objWebPanels = value; }
    }
    /// <summary>
    /// OnInit overwrites this with ZZGeneral.DbName() before creating Trans.
    /// </summary>
    public string DbName 
    {
        get { return this._DbName; }
        set { this._DbName = value; }
    }
    /// <summary>
    /// OnInit overwrites this from the request status.
    /// </summary>
    public string ZZLiveBlock
    {
        get { return this._ZZLiveBlock; }
        set { this._ZZLiveBlock = value; }
    }
    /// <summary>
    /// Set in OnInit from the live block and used for the security permission check.
    /// </summary>
    public string ZZLOGON_ID
    {
        get { return this._ZZLOGON_ID; }
        set { this._ZZLOGON_ID = value; }
    }
    public string ZZEventOpts
    {
        get { return this._ZZEventOpts; }
        set { this._ZZEventOpts = value; }
    }
    /// <summary>
    /// Render writes this back to status and gives it to the window and grid.
    /// </summary>
    public string ZZVIEW_STATUS_CODE
    {
        get { return this._ZZVIEW_STATUS_CODE; }
        set { this._ZZVIEW_STATUS_CODE = value; }
    }
	/// <summary>
	/// Render also shows this value in the stage caption and passes it to the print buttons.
	/// </summary>
	public string ZZVIEW_STAGEU_CODE
    {
        get { return this._ZZVIEW_STAGEU_CODE; }
        set { this._ZZVIEW_STAGEU_CODE = value; }
    }

    public string ZZEventStatus
    {
        get { return this._ZZEventStatus; }
        set { this._ZZEventStatus = value; }
    }
    public string ZZEventStage
    {
        get { return this._ZZEventStage; }
        set { this._ZZEventStage = value; }
    }
    /// <summary>
    /// Passed to the grid in Render.
    /// </summary>
    public string ZZEventArgs
    {
        get { return this._ZZEventArgs; }
        set { this._ZZEventArgs = value; }
    }
    public string LOGON_LANG
    {
        get { return this._LOGON_LANG; }
        set { this._LOGON_LANG = value; }
    }
    /// <summary>
    /// Only held here and read back through this property.
    /// </summary>
    public string ATVT_CODE
    {
        get { return this._ATVT_CODE; }
        set { this._ATVT_CODE = value; }
    }
    /// <summary>
    /// Separate from the entity's DATA_STATUS_CODE, which is the value the toolbars read.
    /// </summary>
    public string DATA_STATUS_CODE
    {
        get { return this._DATA_STATUS_CODE; }
        set { this._DATA_STATUS_CODE = value; }
    }
} // end class
} // end namespace
