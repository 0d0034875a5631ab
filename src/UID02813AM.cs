/*
 * Runs the business logic for a header-maintenance screen over the MMIHDTM table: checking,
 * defaulting, searching, paging, adding, updating and deleting header rows. Each public method
 * takes a UID02813AE entity, reads or writes MMIHDTMEntity rows through the inherited Trans, and
 * returns the entity with values filled in or LogisticException entries added to its Exceptions
 * list. A posted or missing header is different: it is thrown as a LogisticException instead of
 * being added to the list. Initialize must run after Trans, ZZLiveBlock and ZZLOGON_ID are set and
 * before any other call, because it hands that context to the helper objects. AddNew and Update
 * run Verify first and write nothing if it reports problems, while Delete checks only existence
 * and posted state. The query fields and the helpers are instance state shared by all methods, so
 * _DataPermission.TABLE_NAME holds whichever table was filtered last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    /// <summary>物主貨品單頭異動作業處理業務邏輯類</summary>
    public class UID02813AM : BLogic
    {
        #region "variable default"

        /// <summary>
        /// Source tag passed to ZZTrace.Debug by Retrieves.
        /// </summary>
        private const string ZFILE_NAME = "UID02813AM";
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Shared query state: Verify, Retrieves, Update and Delete overwrite these on every
        /// lookup, so they only describe the most recent query.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        private Condition objCondition;
        
        /// <summary>
        /// Supplies the fallback values used by Default; it gets its screen code in the constructor
        /// and its context in Initialize.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Builds the row-level data filters. Its TABLE_NAME is switched before each filtered
        /// lookup, so its current value depends on which method ran last.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();
        private XConvert _Convert = new XConvert();

        #endregion


        #region "initialize"
        
        /// <summary>初始物主貨品單頭異動作業處理業務邏輯類</summary>
        public UID02813AM()
        {
            // Tags the defaults helper with the same screen code that Search, Retrieves and the
            // write methods pass to the rights and SQL helpers.
            objDefault.UID_CODE = "UID02813A";
        }

        /// <summary>初始設定物主貨品單頭異動作業處理相關資訊</summary>
        public void Initialize()
        {
            // Copies the inherited live block, transaction and logon id into each helper; without
            // this the helpers have no transaction to read through.
            objDefault.ZZLiveBlock = ZZLiveBlock;
            objDefault.Trans = Trans;
            objDefault.ZZLOGON_ID = ZZLOGON_ID;

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            
            _DataPermission.ZZLiveBlock = ZZLiveBlock;
            _DataPermission.Trans = Trans;
            // Starts with the header table selected and its access rights loaded; Verify later
            // points TABLE_NAME at code tables, and AddNew sets it back before reading security
            // codes.
            _DataPermission.TABLE_NAME = "MMIHDTM";
            _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = ZZLiveBlock;
            _DocsPermission.Trans = Trans;

            // The settings helper gets only the logon id and transaction; Retrieves reads the sort
            // direction from it.
            _Setting.ZZLOGON_ID = ZZLOGON_ID;
            _Setting.Trans = Trans;
        }

        #endregion


        #region "method event"
        
        /// <summary>檢核物主貨品單頭異動作業資料</summary>
        /// <param name="_Entity">物主貨品單頭異動作業Entity</param>
        /// <returns>修改過後物主貨品單頭異動作業Entity</returns>
        public UID02813AE Verify(UID02813AE _Entity)
        {
            // MMI_NO must not be null here, since calling Trim on a null string throws before any
            // check runs.
            _Entity.MMI_NO = _Entity.MMI_NO.Trim();

            // The five required-field checks only add DataMiss and keep going, so a caller gets
            // every missing field in one pass rather than just the first.
            if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.COMP_CODE))
                _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataMiss"));

            if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.TRANS_CODE))
                _Entity.Exceptions.Add(new LogisticException("TRANS_CODE", "DataMiss"));

            if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.WH_CODE))
                _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataMiss"));

            if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.TRANS_DATE))
                _Entity.Exceptions.Add(new LogisticException("TRANS_DATE", "DataMiss"));

            if (Dot.StreamObject.Util.IsNullOrEmpty(_Entity.ODTP_CODE))
                _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataMiss"));
            
            // Each code lookup runs only when its field is filled, so an empty field gets DataMiss
            // alone and never an extra DataNotFd.
            if (!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.COMP_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCOMPTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("COMP_CODE", _Entity.COMP_CODE);
                // The permission filter is switched to the code table being read, so a code that
                // exists but lies outside the user's rights on that table also ends in DataNotFd.
                _DataPermission.TABLE_NAME = "ZNCOMPTM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                // Top is 1, so at most one row comes back; zero rows means the code is unknown or
                // hidden by the filter.
                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
                }
                else
                {
                    ZNCOMPTMEntity objPK = (ZNCOMPTMEntity)objEntityContainer[0];
                    // A returned row that is not marked Verified is treated the same as no row.
                    if (objPK.Verified)
                    {

                        // The input is overwritten with the code as stored in the row, so later
                        // saves use the stored form. The same pattern repeats for the next three
                        // codes.
                        _Entity.COMP_CODE = objPK.COMP_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
                    }
                }
            }
            
            // Transaction code is checked against TRANCDM in the same way as the company code.
            if (!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.TRANS_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(TRANCDMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("TRANS_CODE", _Entity.TRANS_CODE);
                _DataPermission.TABLE_NAME = "TRANCDM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("TRANS_CODE", "DataNotFd", _Entity.TRANS_CODE));
                }
                else
                {
                    TRANCDMEntity objPK = (TRANCDMEntity)objEntityContainer[0];
                    if (objPK.Verified)
                    {

                        _Entity.TRANS_CODE = objPK.TRANS_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("TRANS_CODE", "DataNotFd", _Entity.TRANS_CODE));
                    }
                }
            }
            
            // Warehouse code is checked against WHCDTBM in the same way.
            if (!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.WH_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(WHCDTBMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("WH_CODE", _Entity.WH_CODE);
                _DataPermission.TABLE_NAME = "WHCDTBM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataNotFd", _Entity.WH_CODE));
                }
                else
                {
                    WHCDTBMEntity objPK = (WHCDTBMEntity)objEntityContainer[0];
                    if (objPK.Verified)
                    {

                        _Entity.WH_CODE = objPK.WH_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataNotFd", _Entity.WH_CODE));
                    }
                }
            }
            
            // Order type code is checked against ZUODTPTM. When it is present, this is the last
            // table TABLE_NAME is set to before Verify returns.
            if (!Dot.StreamObject.Util.IsNullOrEmpty(_Entity.ODTP_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(ZUODTPTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("ODTP_CODE", _Entity.ODTP_CODE);
                _DataPermission.TABLE_NAME = "ZUODTPTM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd", _Entity.ODTP_CODE));
                }
                else
                {
                    ZUODTPTMEntity objPK = (ZUODTPTMEntity)objEntityContainer[0];
                    if (objPK.Verified)
                    {

                        _Entity.ODTP_CODE = objPK.ODTP_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd", _Entity.ODTP_CODE));
                    }
                }
            }
            
            // For every activity except ADDNEW, the header must already exist and must not have
            // status "C". Both cases throw instead of adding to Exceptions, so the field errors
            // collected above are lost to a caller that does not catch the throw.
            if (_Entity.ATVT_CODE != "ADDNEW")
            {
                // This local query has no Top and no permission filter, so existence is checked
                // against all headers with that number, whatever the user's data rights.
                CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(MMIHDTMEntity));
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("MMI_NO", _Entity.MMI_NO);
                EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
                if (objEntity != null)
                {
                    MMIHDTMEntity objApplyEntity = (MMIHDTMEntity)objEntity;
                    if (objApplyEntity.ODTP_STATUS == "C")
                    {
                        throw new LogisticException("MMI_NO", "Posted", _Entity.MMI_NO);
                    }
                }
                else
                {
                    throw new LogisticException("MMI_NO", "DataNotFd", _Entity.MMI_NO);
                }
            }

            // The same object that was passed in is returned, changed in place.
            return _Entity;
        }

        /// <summary>檢核多筆物主貨品單頭異動作業資料</summary>
        /// <param name="_Entitys">物主貨品單頭異動作業Entitys</param>
        /// <returns>修改過後物主貨品單頭異動作業Entitys</returns>
        public List<UID02813AE> Verify(List<UID02813AE> _Entitys)
        {
            // Each entity is checked in order and the results keep that order. A throw from one
            // entity ends the loop, and no list is returned.
            List<UID02813AE> _lstEntities = new List<UID02813AE>();
            foreach (UID02813AE _Entity in _Entitys)
            {
                // Verify returns the same object, so the new list holds the caller's entities
                // rather than copies.
                _lstEntities.Add(this.Verify(_Entity));
            }

            return _lstEntities;
        }

        /// <summary>預設值物主貨品單頭異動作業資料</summary>
        /// <param name="_Entity">物主貨品單頭異動作業Entity</param>
        /// <returns>修改過後物主貨品單頭異動作業Entity</returns>
        public UID02813AE Default(UID02813AE _Entity)
        {
            // Every editable header field goes through getDefault with its current value; the key
            // and status are defaulted here as well.
            _Entity.MMI_NO = objDefault.getDefault("MMI_NO", _Entity.MMI_NO);
            _Entity.COMP_CODE = objDefault.getDefault("COMP_CODE", _Entity.COMP_CODE);
            _Entity.ODTP_STATUS = objDefault.getDefault("ODTP_STATUS", _Entity.ODTP_STATUS);
            _Entity.TRANS_CODE = objDefault.getDefault("TRANS_CODE", _Entity.TRANS_CODE);
            _Entity.WH_CODE = objDefault.getDefault("WH_CODE", _Entity.WH_CODE);
            _Entity.TRANS_DATE = objDefault.getDefault("TRANS_DATE", _Entity.TRANS_DATE);
            _Entity.ODTP_CODE = objDefault.getDefault("ODTP_CODE", _Entity.ODTP_CODE);
            _Entity.REFX_NO = objDefault.getDefault("REFX_NO", _Entity.REFX_NO);
            _Entity.MMI_ODTP_RMKS = objDefault.getDefault("MMI_ODTP_RMKS", _Entity.MMI_ODTP_RMKS);

                        return _Entity;
        }

        /// <summary>預設值多筆物主貨品單頭異動作業資料</summary>
        /// <param name="_Entitys">物主貨品單頭異動作業Entitys</param>
        /// <returns>修改過後物主貨品單頭異動作業Entitys</returns>
        public List<UID02813AE> Default(List<UID02813AE> _Entitys)
        {
            // Defaults each entity in order and returns them in a new list of the same objects.
            List<UID02813AE> _lstEntities = new List<UID02813AE>();
            foreach (UID02813AE _Entity in _Entitys)
            {
                _lstEntities.Add(this.Default(_Entity));
            }

            return _lstEntities;
        }

        /// <summary>查詢物主貨品單頭異動作業資料</summary>
        /// <param name="objEventArgs">傳入物主貨品單頭異動作業XEventArgs</param>
        /// <param name="_Entity">物主貨品單頭異動作業Entity</param>
        /// <returns>物主貨品單頭異動作業Entity</returns>
        public UID02813AE Search(XEventArgs objEventArgs, UID02813AE _Entity)
        {
            // Search needs the ACCESS right on the screen. Without it the entity is returned with
            // NotAccessRight and no query runs.
            if (!_DocsPermission.AccessRight("UID02813A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02813A", "NotAccessRight"));
                return _Entity;
            }

            ZZSQLStatement _ZZSQLStatement = new ZZSQLStatement();
            _ZZSQLStatement.Trans = Trans;
            _ZZSQLStatement.UID_CODE = "UID02813A";
            _ZZSQLStatement.ZZLiveBlock = ZZLiveBlock;
            // Reads one row more than requested, so a Top of 20 fetches up to 21 rows, and every
            // fetched row is added to the Wxf below.
            _ZZSQLStatement.Restrict = objEventArgs.Top + 1;
            _ZZSQLStatement.Process("QID02813A");
            ZZQLite _ZZQLite = _ZZSQLStatement.oZZQLite;
            // Up to three filter pairs arrive in the event data as T1/V1, T2/V2 and T3/V3; each is
            // added as an extra where clause on the stored statement QID02813A.
            _ZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            _ZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            _ZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            // Make builds the final SQL text, so it must follow all AddXWhereClause calls and come
            // before SQLStatement is read.
            _ZZQLite.Make();
            QueryRows _QueryRow = new QueryRows(Trans);
            _QueryRow.CommandText = _ZZQLite.SQLStatement;
            _QueryRow.Top = objEventArgs.Top + 1;
            _QueryRow.Open();

            Wxf _Wxf = new Wxf();
            // The result columns are declared from the same AttributeMappings used to read rows,
            // and declaration must be finished before the first AddNew.
            _Wxf.XDeclareStart();
            foreach (AttributeMapping objAttributeMapping in _ZZQLite.AttributeMappings)
            {
                _Wxf.XDeclare(objAttributeMapping);
            }
            _Wxf.XDeclareFinal();

            ZZCOLUMN _ZZCOLUMN = new ZZCOLUMN();
            _ZZCOLUMN.Trans = Trans;
            string sPK = "";
            while (!_QueryRow.EOF)
            {
                sPK = "";
                _Wxf.AddNew();

                // Columns are read by position, so the order of AttributeMappings has to match the
                // select list of the generated SQL.
                int iLoop = 0;
                foreach (AttributeMapping objAttributeMapping in _ZZQLite.AttributeMappings)
                {
                    object objValue = _QueryRow[iLoop];
                    _Wxf[objAttributeMapping.Name] = objValue;

                    // Loads the column's metadata so PK_COLUMN_BIT tells whether this column is
                    // part of the table key.
                    _ZZCOLUMN.getDefault(objAttributeMapping.TableName, objAttributeMapping.ColumnName);
                    if (_ZZCOLUMN.PK_COLUMN_BIT)
                    {
                        // Key parts are Base64-encoded one by one and joined with "|". For
                        // example, key columns X=1 and Y=2 become Base64("X=1") + "|" +
                        // Base64("Y=2"). A null value still adds an entry, with nothing after "=".
                        if (sPK != "") sPK += "|";
                        sPK += ZZGeneral.Base64Encoder(objAttributeMapping.ColumnName + "=" + objValue);
                    }

                    iLoop++;
                }

                // PK_DATA is reset for every row (sPK is cleared at the top of the loop), so each
                // row carries only its own key string.
                _Wxf.PK_DATA = sPK;
                _Wxf.Update();
                _QueryRow.MoveNext();
            }

            // The reader is closed only after the loop; a throw inside the loop skips Close.
            _QueryRow.Close();
            _Entity.Wxf = _Wxf;
            return _Entity;
        }

        /// <summary>查詢多筆物主貨品單頭異動作業資料</summary>
        /// <param name="objEventArgs">傳入物主貨品單頭異動作業XEventArgs</param>
        /// <param name="_Entity">物主貨品單頭異動作業Entity</param>
        /// <returns>物主貨品單頭異動作業Entitys</returns>
        public UID02813AE Retrieves(XEventArgs objEventArgs, UID02813AE _Entity)
        {
            // Retrieves needs the same ACCESS right as Search.
            if (!_DocsPermission.AccessRight("UID02813A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02813A", "NotAccessRight"));
                return _Entity;
            }
            
            CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(MMIHDTMEntity));
            // Rows are limited by the caller's Top, but only the first row returned is copied into
            // the entity below.
            objRetrieveEntity.Top = objEventArgs.Top;
            objCondition = objRetrieveEntity.NewCondition();
            // The sort direction comes from the ZZOrderByAsc setting, with "YES" as its default.
            // Every case below orders by MMI_NO alone.
            bool bAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");
            string sColumnName, sData, sExpression;
            Condition objWhereCondition;
            switch (objEventArgs.UDEF_CODE)
            {
                // FIRST applies no condition, so it returns the lowest number when ascending. LAST
                // flips the order, so its first row is the highest.
                case "FIRST":
                    objRetrieveEntity.OrderBy("MMI_NO", bAsc);
                    break;
                case "LAST":
                    objRetrieveEntity.OrderBy("MMI_NO", !bAsc);
                    break;
                case "NEXT":
                    // NEXT starts from P_DATA when it is filled and from MMI_NO otherwise. For
                    // example, ascending with MMI_NO "A005" and empty P_DATA reads numbers greater
                    // than "A005", lowest first.
                    if (_Entity.P_DATA == "")
                    {
                        if (bAsc) objCondition.GreaterThan("MMI_NO", _Entity.MMI_NO);
                        else objCondition.LessThan("MMI_NO", _Entity.MMI_NO);
                    }
                    else
                    {
                        if (bAsc) objCondition.GreaterThan("MMI_NO", _Entity.P_DATA);
                        else objCondition.LessThan("MMI_NO", _Entity.P_DATA);
                    }
                    objRetrieveEntity.OrderBy("MMI_NO", bAsc);
                    break;
                case "PREV":
                    // PREV always starts from MMI_NO and reverses the order, so its first row is
                    // the nearest smaller number when ascending.
                    if (bAsc) objCondition.LessThan("MMI_NO", _Entity.MMI_NO);
                    else objCondition.GreaterThan("MMI_NO", _Entity.MMI_NO);
                    objRetrieveEntity.OrderBy("MMI_NO", !bAsc);
                    break;
                case "CANCEL":
                    // CANCEL applies no condition, so it returns the first header in sort order
                    // rather than the one currently shown.
                    objRetrieveEntity.OrderBy("MMI_NO", bAsc);
                    break;
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME..." + "[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA..." + "[" + objEventArgs.Data["LOOKUP_DATA"]);
                    sColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    sData = objEventArgs.Data["LOOKUP_DATA"];
                    // Adding ";" before splitting means the split always ends in an empty entry,
                    // so "A;B" yields "A", "B" and "", and each one, including the empty entry, is
                    // passed to Expression with the same data.
                    sColumnName += ";";
                    string[] sColumnNames = sColumnName.Split(';');
                    for (int iLoop = 0; iLoop < sColumnNames.Length; iLoop++)
                    {
                        sExpression = sColumnNames[iLoop];
                        //Build Where Clause.
                        if (objEventArgs.Data.Count > 1)
                        {
                            objWhereCondition = objCondition.NewCondition();
                            objWhereCondition.Expression(sExpression, sData);
                        }
                        else
                        {
                            objCondition.Expression(sExpression, sData);
                        }
                    }
                    objRetrieveEntity.OrderBy("MMI_NO", bAsc);
                    break;
                case "ACTIVETAB":
                    // ACTIVETAB and the default case match the given number exactly, or apply no
                    // filter at all when MMI_NO is empty.
                    if (_Entity.MMI_NO != "")
                    {
                        objCondition.Equals("MMI_NO", _Entity.MMI_NO);
                    }
                    objRetrieveEntity.OrderBy("MMI_NO", bAsc);
                    break;
                default:
                    if (_Entity.MMI_NO != "")
                    {
                        objCondition.Equals("MMI_NO", _Entity.MMI_NO);
                    }
                    objRetrieveEntity.OrderBy("MMI_NO", bAsc);
                    break;
            }
            
            // The data filter is added after the switch, so it applies to every navigation mode.
            // It uses whatever table _DataPermission.TABLE_NAME currently holds.
            _DataPermission.AccessCondition(objCondition);
            List<MMIHDTMEntity> _lstApplyEntities = Trans.RetrieveEntitys<MMIHDTMEntity>(objRetrieveEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456..." + "[" + _lstApplyEntities.Count);

            // An empty result maps to a different message for each mode: DataEOF for NEXT, DataBOF
            // for PREV and DataBlank for FIRST and LAST. The entity's fields are left as they
            // were.
            if (_lstApplyEntities.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("MMI_NO", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (_lstApplyEntities.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("MMI_NO", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (_lstApplyEntities.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("MMI_NO", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (_lstApplyEntities.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
            }
            else if (_lstApplyEntities.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
            }
            else
            {
                if (_lstApplyEntities.Count == 0)
                {
                    // CANCEL with no rows is still marked Verified, even though no data was
                    // copied.
                    if (objEventArgs.UDEF_CODE == "CANCEL")
                    {
                        _Entity.DATA_STATUS_CODE = "Verified";
                    }
                }
                else
                {
                    // Only the first row is used, which is the nearest match in the direction
                    // chosen by the switch.
                    MMIHDTMEntity _ApplyEntity = _lstApplyEntities[0];

                    // A static flag set through the ZZTrace type, so it stays in effect for trace
                    // calls beyond this method.
                    ZZTrace.IXLELIN_DEBUG_LOG = true;

                    _Entity.MMI_NO = _ApplyEntity.MMI_NO; 
                    _Entity.COMP_CODE = _ApplyEntity.COMP_CODE; 
                    _Entity.ODTP_STATUS = _ApplyEntity.ODTP_STATUS; 
                    _Entity.TRANS_CODE = _ApplyEntity.TRANS_CODE; 
                    _Entity.WH_CODE = _ApplyEntity.WH_CODE; 
                    _Entity.TRANS_DATE = _ApplyEntity.TRANS_DATE; 
                    _Entity.ODTP_CODE = _ApplyEntity.ODTP_CODE; 
                    _Entity.REFX_NO = _ApplyEntity.REFX_NO; 
                    _Entity.MMI_ODTP_RMKS = _ApplyEntity.MMI_ODTP_RMKS; 
                    
                    // Audit dates are turned into strings through _Convert; the user and security
                    // codes are copied as stored.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(_ApplyEntity.ZADD_DATE);
                    _Entity.UZADD_USER = _ApplyEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_ApplyEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = _ApplyEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = _ApplyEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = _ApplyEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = _ApplyEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = _ApplyEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = _ApplyEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = _ApplyEntity.ZSECURITY_CODE6;
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            return _Entity;
        }

        /// <summary>新增物主貨品單頭異動作業資料</summary>
        /// <param name="_Entity">物主貨品單頭異動作業Entity</param>
        /// <returns>修改過後物主貨品單頭異動作業Entity</returns>
        public UID02813AE AddNew(UID02813AE _Entity)
        {
            // Adding needs the ADDNEW right on the screen.
            if (!_DocsPermission.AccessRight("UID02813A", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02813A", "NotAddnewRight"));
                return _Entity;
            }
            // Marking the activity as ADDNEW makes Verify skip its existence and posted checks,
            // which would otherwise throw for a header that does not exist yet.
            _Entity.ATVT_CODE = "ADDNEW";
            _Entity = this.Verify(_Entity);
            // Any problem found by Verify stops the add before a number is generated or anything
            // is saved.
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }
            
            MMIHDTMEntity _ApplyEntity = new MMIHDTMEntity();
            
            //產生單號，把MMI_NO回填
            ZZHDKeyLib _ZZHDKeyLib = new ZZHDKeyLib();
            _ZZHDKeyLib.Trans = Trans;
            _ZZHDKeyLib.COMP_CODE = _Entity.COMP_CODE;
            _ZZHDKeyLib.ODTP_CODE = _Entity.ODTP_CODE;
            // The number is drawn from company, order type and the fixed class "MMI". Any MMI_NO
            // the caller sent is replaced.
            _ZZHDKeyLib.ODTP_CLASS_CODE = "MMI";
            _ZZHDKeyLib.Process();
            _Entity.MMI_NO = _ZZHDKeyLib.ORD_NO;
            _ApplyEntity.MMI_NO = _Entity.MMI_NO;

            // Loads by the new key into the same object. If a row with that number already exists,
            // Verified comes back set and the add stops with DataExist before saving.
            Trans.RetrieveEntity(_ApplyEntity);
            if (_ApplyEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("MMI_NO", "DataExist", _Entity.MMI_NO));
                return _Entity;
            }

            _ApplyEntity.ZADD_DATE = System.DateTime.Now;
            _ApplyEntity.ZADD_USER = ZZLOGON_ID;
            // Verify left TABLE_NAME on a code table, so the header table is selected again and
            // its rights reloaded. The security codes stamped below then come from MMIHDTM.
            _DataPermission.TABLE_NAME = "MMIHDTM";
            _DataPermission.DataAccessRight();
            _ApplyEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            _ApplyEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            _ApplyEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            _ApplyEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            _ApplyEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            _ApplyEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            _ApplyEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
            // The audit and security values are echoed back so the caller sees them without
            // reading the row again.
            _Entity.UZADD_DATE = _Convert.ToDateTimeString(_ApplyEntity.ZADD_DATE);
            _Entity.UZADD_USER = _ApplyEntity.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_ApplyEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = _ApplyEntity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = _ApplyEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = _ApplyEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = _ApplyEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = _ApplyEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = _ApplyEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = _ApplyEntity.ZSECURITY_CODE6;

            _ApplyEntity.MMI_NO = _Entity.MMI_NO; 
            _ApplyEntity.COMP_CODE = _Entity.COMP_CODE; 
            // The caller's status is copied here but replaced just below.
            _ApplyEntity.ODTP_STATUS = _Entity.ODTP_STATUS; 
            _ApplyEntity.TRANS_CODE = _Entity.TRANS_CODE; 
            _ApplyEntity.WH_CODE = _Entity.WH_CODE; 
            _ApplyEntity.TRANS_DATE = _Entity.TRANS_DATE; 
            _ApplyEntity.ODTP_CODE = _Entity.ODTP_CODE; 
            _ApplyEntity.REFX_NO = _Entity.REFX_NO; 
            _ApplyEntity.MMI_ODTP_RMKS = _Entity.MMI_ODTP_RMKS; 
            

            // A new header is always saved as "Draft", whatever status the caller sent.
            _Entity.ODTP_STATUS = "Draft"; 
            _ApplyEntity.ODTP_STATUS = _Entity.ODTP_STATUS; 

            // The entity is saved through the shared transaction; this method does not commit.
            Trans.SaveChanges(_ApplyEntity);
            _Entity.DATA_STATUS_CODE = "Verified";
            return _Entity;
        }

        /// <summary>修改物主貨品單頭異動作業資料</summary>
        /// <param name="_Entity">物主貨品單頭異動作業Entity</param>
        /// <returns>修改過後物主貨品單頭異動作業Entity</returns>
        public UID02813AE Update(UID02813AE _Entity)
        {
            // Updating needs the UPDATE right on the screen.
            if (!_DocsPermission.AccessRight("UID02813A", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02813A", "NotUpdateRight"));
                return _Entity;
            }
            _Entity.ATVT_CODE = "UPDATE";
            // An empty MMI_NO is refused before any lookup, as in Delete.
            if (_Entity.MMI_NO == "")
            {
                _Entity.Exceptions.Add(new LogisticException("MMI_NO", "DataMiss"));
                return _Entity;
            }
            // ATVT_CODE was set to "UPDATE" above, so this posted and existence check
            // always runs before the field checks in Verify.
            if (_Entity.ATVT_CODE != "ADDNEW")
            {
                CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(MMIHDTMEntity));
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("MMI_NO", _Entity.MMI_NO);
                EntityObject objCheckEntity = Trans.RetrieveEntity(objRetrieveEntity);
                if (objCheckEntity != null)
                {
                    MMIHDTMEntity objApplyEntity = (MMIHDTMEntity)objCheckEntity;
                    if (objApplyEntity.ODTP_STATUS == "C")
                    {
                        throw new LogisticException("MMI_NO", "Posted", _Entity.MMI_NO);
                    }
                }
                else
                {
                    throw new LogisticException("MMI_NO", "DataNotFd", _Entity.MMI_NO);
                }
            }
            // Verify repeats the same header check (the activity is not ADDNEW) and then runs the
            // field and code checks. Any exception it adds stops the update before the row is read
            // for writing.
            _Entity = this.Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }
            CriteriaRetrieve objRetrieve = new CriteriaRetrieve(typeof(MMIHDTMEntity));
            objCondition = objRetrieve.NewCondition();
            objCondition.Equals("MMI_NO", _Entity.MMI_NO);
            // UpdateCondition narrows the lookup to rows this user may change. A header that
            // exists but falls outside those rights ends in DataNotFd, not in a rights error.
            // Verify left TABLE_NAME on the last code table it read, so it is set back first.
            _DataPermission.TABLE_NAME = "MMIHDTM";
            _DataPermission.UpdateCondition(objCondition);
            EntityObject objEntity = Trans.RetrieveEntity(objRetrieve);
            if (objEntity != null)
            {
                MMIHDTMEntity _ApplyEntity = (MMIHDTMEntity)objEntity;
                // A returned row that is not marked Verified falls through to DataNotFd below.
                if (_ApplyEntity.Verified)
                {
                    // Only the change stamps are set here; the add stamps and security codes on
                    // the row are kept.
                    _ApplyEntity.ZCHG_DATE = System.DateTime.Now;
                    _ApplyEntity.ZCHG_USER = ZZLOGON_ID;

                    _ApplyEntity.MMI_NO = _Entity.MMI_NO; 
                    _ApplyEntity.COMP_CODE = _Entity.COMP_CODE; 
                    // Unlike AddNew, the status sent by the caller is written as it is.
                    _ApplyEntity.ODTP_STATUS = _Entity.ODTP_STATUS; 
                    _ApplyEntity.TRANS_CODE = _Entity.TRANS_CODE; 
                    _ApplyEntity.WH_CODE = _Entity.WH_CODE; 
                    _ApplyEntity.TRANS_DATE = _Entity.TRANS_DATE; 
                    _ApplyEntity.ODTP_CODE = _Entity.ODTP_CODE; 
                    _ApplyEntity.REFX_NO = _Entity.REFX_NO; 
                    _ApplyEntity.MMI_ODTP_RMKS = _Entity.MMI_ODTP_RMKS; 
                    

                    // Audit values are copied back after saving, so the caller gets the new change
                    // date and user.
                    Trans.SaveChanges(_ApplyEntity);

                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(_ApplyEntity.ZADD_DATE);
                    _Entity.UZADD_USER = _ApplyEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_ApplyEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = _ApplyEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = _ApplyEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = _ApplyEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = _ApplyEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = _ApplyEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = _ApplyEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = _ApplyEntity.ZSECURITY_CODE6;
                    _Entity.DATA_STATUS_CODE = "Verified";
                    return _Entity;
                }
            }
            // Reached when the filtered read found no row or an unverified one. No number is
            // attached, unlike the thrown DataNotFd above.
            _Entity.Exceptions.Add(new LogisticException("MMI_NO", "DataNotFd"));
            return _Entity;
        }

        /// <summary> 刪除物主貨品單頭異動作業資料</summary>
        /// <param name="_Entity">物主貨品單頭異動作業Entity</param>
        /// <returns>修改過後物主貨品單頭異動作業Entity</returns>
        public UID02813AE Delete(UID02813AE _Entity)
        {
            // Deleting needs the DELETE right on the screen.
            if (!_DocsPermission.AccessRight("UID02813A", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02813A", "NotDeleteRight"));
                return _Entity;
            }
            _Entity.ATVT_CODE = "DELETE";
            // An empty MMI_NO is refused before any lookup, as in Update.
            if (_Entity.MMI_NO == "")
            {
                _Entity.Exceptions.Add(new LogisticException("MMI_NO", "DataMiss"));
                return _Entity;
            }
            
            // The activity was just set to DELETE, so this posted and existence check always runs;
            // Delete does not call Verify.
            if (_Entity.ATVT_CODE != "ADDNEW")
            {
                CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(MMIHDTMEntity));
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("MMI_NO", _Entity.MMI_NO);
                EntityObject objCheckEntity = Trans.RetrieveEntity(objRetrieveEntity);
                if (objCheckEntity != null)
                {
                    MMIHDTMEntity objApplyEntity = (MMIHDTMEntity)objCheckEntity;
                    if (objApplyEntity.ODTP_STATUS == "C")
                    {
                        throw new LogisticException("MMI_NO", "Posted", _Entity.MMI_NO);
                    }
                }
                else
                {
                    throw new LogisticException("MMI_NO", "DataNotFd", _Entity.MMI_NO);
                }
            }
            CriteriaRetrieve objRetrieve = new CriteriaRetrieve(typeof(MMIHDTMEntity));
            objCondition = objRetrieve.NewCondition();
            objCondition.Equals("MMI_NO", _Entity.MMI_NO);
            // DeleteCondition narrows the lookup to rows this user may delete. TABLE_NAME is not
            // set here, so the filter uses whatever table the helper last held.
            _DataPermission.DeleteCondition(objCondition);
            EntityObject objEntity = Trans.RetrieveEntity(objRetrieve);
            if (objEntity != null)
            {
                if (objEntity.Verified)
                {
                    // The header is removed first; then every detail row with the same number is
                    // read, with no permission filter, and removed.
                    Trans.DeleteEntity(objEntity);

                    CriteriaRetrieve objRetrieveApplyDetail = new CriteriaRetrieve(typeof(MMIDTLMEntity));
                    objCondition = objRetrieveApplyDetail.NewCondition();
                    objCondition.Equals("MMI_NO", _Entity.MMI_NO);
                    List<EntityObject> _lstApplyDetails = Trans.RetrieveEntitys(objRetrieveApplyDetail);
                    // Each detail row is deleted one by one through the same transaction.
                    for (int iRow = 0; iRow < _lstApplyDetails.Count; iRow++)
                    {
                        Trans.DeleteEntity(_lstApplyDetails[iRow]);
                    }
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("MMI_NO", "DataNotFd"));
                    return _Entity;
                }
            }
            else
            {
                // Reached when the filtered read finds nothing.
                _Entity.Exceptions.Add(new LogisticException("MMI_NO", "DataNotFd"));
            }
            // On success no exception is added and DATA_STATUS_CODE is left untouched, so the only
            // sign of success is an empty Exceptions list.
            return _Entity;
        }

        /// <summary>使用者自訂方法</summary>
        /// <param name="cMethod">傳入物主貨品單頭異動作業XEventArgs</param>
        /// <param name="_Entity">物主貨品單頭異動作業Entity</param>
        /// <returns>修改過後物主貨品單頭異動作業Entity</returns>
        public UID02813AE UserDefine(XEventArgs cMethod, UID02813AE _Entity)
        {
            // Returns the entity unchanged; the event arguments are not read.
            return _Entity;
        }
        #endregion
    }
}
