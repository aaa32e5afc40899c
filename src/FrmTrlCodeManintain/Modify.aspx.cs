/*
 * Drives an ASP.NET page that adds, views, edits or deletes one codTrlPlanCode row and its
 * bgtTrlBudget row, choosing the mode from FormStatus. Page_Load checks menu permission and
 * restores the record keys, from ViewState on postbacks or from the JSON "Keys" query value on the
 * first request. Page_PreRender loads and binds the record on the first request, then sets titles,
 * buttons and validation attributes. Binding FormView1 raises FormView1_DataBound, which fills the
 * radio list and drop-downs before selecting stored values. btnSave_Click and btnDelete_Click
 * write both tables inside one TransactionScope and commit only when the check returns no message.
 */
using DB.TrlCodeMaintain.DAT;
using DBModel;
using MyLibrary;
using MyLibrary.Plugin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using UI.TrlCodeMaintain.Web.DTOs;

namespace UI.TrlCodeMaintain.Web.FrmTrlCodeManintain
{
    public partial class Modify : Core.BaseForm.basePage
    {
        /// <summary>
        /// One data-access instance per page object, shared by ReLoad, the duplicate and approval
        /// checks, the budget-number lookup and the budget check.
        /// </summary>
        private TrlCodeMaintain01 TrlCodeMaintainDAT = new TrlCodeMaintain01();
        #region 屬性
        public PlanCodeBudgetDTO_M Keys
        {
            get
            {
                // Kept in ViewState so the keys survive postbacks without the query string. The
                // as-cast yields null if the slot holds another type.
                return ViewState["Keys"] != null ? ViewState["Keys"] as PlanCodeBudgetDTO_M : null;
            }
            set
            {
                ViewState["Keys"] = value;
            }
        }
        /// <summary>
        /// Holds the record loaded by ReLoad. Save and delete read the original keys (AcodCodeVer,
        /// AplnTrlPlanCode, BbgtYear, BbgtNo) from here, not from the posted form.
        /// </summary>
        public PlanCodeBudgetDTO_M PlanCodeBudgetDTO_M
        {
            get
            {
                return ViewState["PlanCodeBudgetDTO_M"] != null ? ViewState["PlanCodeBudgetDTO_M"] as PlanCodeBudgetDTO_M : null;
            }
            set
            {
                ViewState["PlanCodeBudgetDTO_M"] = value;
            }
        }
        #endregion

        #region Page 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            string menuID = Request.QueryString["MenuID"];
            Int16 userNo = DBConver.ToShort(Session["default_UserSysNo"]);

            using (ShareTable.DAO.sysMenuBaseDAO daoBase = new ShareTable.DAO.sysMenuBaseDAO())
            {
                //登入會員的群組權限
                this.Mod = daoBase.checkMenu(menuID, userNo);
            }
            // An empty Mod means checkMenu granted no access to this menu. Response.End stops the
            // request, so InitAllKeys and the later events do not run.
            if (string.IsNullOrWhiteSpace(this.Mod))
            {
                ToolsFun.WebMsgFun.Show("您沒有權限進入此單元。");
                Response.End();
            }

            InitAllKeys();
        }

        private void InitAllKeys()
        {
            // Both objects are made non-null here so later code can read their members without
            // checks. A fresh instance has AcodCodeVer 0, which BindControlsData replaces with
            // DefYear.
            Keys = Keys != null ? Keys : new PlanCodeBudgetDTO_M();
            PlanCodeBudgetDTO_M = PlanCodeBudgetDTO_M != null ? PlanCodeBudgetDTO_M : new PlanCodeBudgetDTO_M();

            if (!IsPostBack)
            {
                // The query value is read only on the first request; after that Keys comes back
                // from ViewState.
                string keys = QueryString.GetValue("Keys", true);
                if (!String.IsNullOrEmpty(keys))
                {
                    Keys = MyLibrary.Plugin.JsonConvertExt.GetDeserializeData<PlanCodeBudgetDTO_M>(keys);
                }
            }
        }
        protected void Page_PreRender(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Only edit and approval pass Keys, but ReLoad skips the query only in add mode,
                // so view and delete load the saved record too.
                if ((this.FormStatus == PageFormStatus.edit) || (this.FormStatus == PageFormStatus.approval))
                {
                    ReLoad(Keys);
                }
                else
                {
                    ReLoad();
                }
            }
            // This line and the next two run on every request that reaches PreRender, after any
            // button handler has finished.
            SetControlsEnable((this.FormStatus == PageFormStatus.edit) || (this.FormStatus == PageFormStatus.add));
            SetControlsVisible();
            Fieldverification();
        }
        public void ReLoad(PlanCodeBudgetDTO_M pKeys = null)
        {
            if (this.FormStatus != PageFormStatus.add)
            {
                // The four lookup values come from the Keys property.
                DataTable tb = TrlCodeMaintainDAT.getData_codTrlPlanCodeByKey(Keys.AcodCodeVer, Keys.AplnTrlPlanCode, Keys.BbgtYear, Keys.BbgtNo);
                // FirstOrDefault gives null when no row matches; FormView1_DataBound then skips
                // all binding.
                PlanCodeBudgetDTO_M = shareFunction01.DataToEntity.ToList<PlanCodeBudgetDTO_M>(tb).ToList().FirstOrDefault();
            }
            // FormView needs an enumerable source, so the single record is wrapped in a one-item
            // list. DataBind raises FormView1_DataBound.
            FormView1.DataSource = new List<PlanCodeBudgetDTO_M> { PlanCodeBudgetDTO_M };
            FormView1.DataBind();
        }
        private void SetControlsEnable(bool isEnable)
        {
            // In edit mode the plan code is fixed. The edit branch of btnSave_Click finds the row
            // by its original code and never writes plnTrlPlanCode.
            if (this.FormStatus == PageFormStatus.edit)
            {
                FormView1.SetControlReadOnly("txtplnTrlPlanCode", (true));
                FormView1.SetControlsEnable("txtplnTrlPlanCode", (false));
            }
        }
        private void SetControlsVisible()
        {
            // Approval mode falls into the final else, so it shows neither button and gets the
            // view title.
            if (this.FormStatus == PageFormStatus.edit)
            {
                this.Panel1.SetControlVisible("btnDelete", false);
                this.Panel1.SetControlVisible("btnSave", true);
                this.lbltitle.Text = "出國計畫代碼名稱修改作業";
            }
            else if (this.FormStatus == PageFormStatus.add)
            {
                this.Panel1.SetControlVisible("btnDelete", false);
                this.Panel1.SetControlVisible("btnSave", true);
                this.lbltitle.Text = "出國計畫代碼名稱新增作業";
            }
            else if (this.FormStatus == PageFormStatus.delete)
            {
                this.Panel1.SetControlVisible("btnDelete", true);
                this.Panel1.SetControlVisible("btnSave", false);

                this.lbltitle.Text = "出國計畫代碼名稱刪除作業";
            }
            else
            {
                this.Panel1.SetControlVisible("btnDelete", false);
                this.Panel1.SetControlVisible("btnSave", false);

                this.lbltitle.Text = "出國計畫代碼名稱檢視作業";
            }
        }
        private void Fieldverification()
        {
            // The added attributes are read by client-side script. Both text boxes must exist in
            // the FormView's current template, or the Attributes call throws.
            TextBox txtplnTrlPlanName = FormView1.FindControl("txtplnTrlPlanName") as TextBox;
            txtplnTrlPlanName.Attributes.Add("required", "");

            TextBox txtbgtMoney = FormView1.FindControl("txtbgtMoney") as TextBox;
            txtbgtMoney.Attributes.Add("required", "");
            txtbgtMoney.Attributes.Add("digits", "true");
        }
        #endregion

        #region FormView_繫結
        protected void FormView1_DataBound(object sender, EventArgs e)
        {
            // The lists are filled first so the SetControlValue and selection calls below find
            // their items.
            if (this.PlanCodeBudgetDTO_M != null)
            {
                //下拉選單
                this.BindControlsData(this.PlanCodeBudgetDTO_M);
                //檢視、修改繫結
                if (this.FormStatus != PageFormStatus.add)
                {
                    // The stored kind code may list several values separated by commas. Each part
                    // is matched against the radio item values.
                    String[] codTrlKindCode = this.PlanCodeBudgetDTO_M.AcodTrlKindCode.Split(',');
                    this.BindRadioButtonListValue("chkcodTrlKind", "codTrlKindName", "codTrlKindCode", codTrlKindCode);
                    //繫結紀錄資料
                    FormView1.SetControlValue("ddlplnTrlKind", this.PlanCodeBudgetDTO_M.AplnTrlKind);
                    FormView1.SetControlValue("ddlbgtDepCode", this.PlanCodeBudgetDTO_M.BbgtDepCode);
                    if (!string.IsNullOrEmpty(this.PlanCodeBudgetDTO_M.AplnPlanCode))
                    {
                        // Built as "planCode_aliasNo" to match the item values that
                        // BindControlsData creates.
                        String PlanCode = this.PlanCodeBudgetDTO_M.AplnPlanCode + "_" + this.PlanCodeBudgetDTO_M.AplnAliasNo;
                        FormView1.SetControlValue("ddlPlanCode", PlanCode);
                    }
                    else
                    {
                        DropDownList ddlPlanCode = FormView1.FindControl("ddlPlanCode") as DropDownList;
                        // The placeholder carries value "0", which btnSave_Click rejects until a
                        // real plan is chosen.
                        ddlPlanCode.Items.Insert(0, new ListItem("尚未設定", "0"));
                    }
                }
            }
        }
        private void BindControlsData(PlanCodeBudgetDTO_M PlanCodeBudgetDTO_M)
        {   //下拉式選單


            using (var dao = new ShareTable.DAO.codTrlKindDAO())
            {
                List<codTrlKind> list = dao.getList();
                this.SetRadioButtonListValue("chkcodTrlKind", "codTrlKindName", "codTrlKindCode", list);
            }
            using (var dao = new ShareTable.DAO.codDepartNameDAO())
            {
                List<codDepartName> list = dao.getList();
                this.SetDropDownlistValue("ddlbgtDepCode", "dptName", "dptCode", list);
            }

            using (var dao = new ShareTable.DAO.codPlanCodeDAO())
            {
                DropDownList ddlPlanCode = FormView1.FindControl("ddlPlanCode") as DropDownList;
                // A code version of 0, as in a new record in add mode, falls back to DefYear.
                List<ShareTable.DAO.codPlanCodeDAO.codPlanCodeView> list = dao.getList(PlanCodeBudgetDTO_M.AcodCodeVer == 0 ? DefYear : PlanCodeBudgetDTO_M.AcodCodeVer);
                foreach (ShareTable.DAO.codPlanCodeDAO.codPlanCodeView _codPlanCode in list)
                {
                    string html = " ";
                    ListItem listItem = new ListItem(_codPlanCode.plnPlanName, (_codPlanCode.plnPlanCode + "_" + _codPlanCode.plnAliasNo));
                    // Items whose plnLevelEnd is not 99 stay in the list but carry value "0", so
                    // btnSave_Click refuses them just like the placeholder.
                    if (_codPlanCode.plnLevelEnd != 99) listItem.Value = "0";
                    if (_codPlanCode.plnLevel > 1)
                    {
                        // Indents by level × 3 non-breaking spaces; for example, level 2 gets 6
                        // and level 3 gets 9. Browsers would collapse ordinary leading spaces in
                        // option text. Level 1 items get no indent.
                        html = "".PadRight(_codPlanCode.plnLevel * 3, 'z').Replace("z", "\u00A0");
                        listItem.Text = html + listItem.Text;
                    }
                    ddlPlanCode.Items.Add(listItem);
                }
            }


        }
        /// <summary>
        /// 指定RadioButtonList內的連動資料
        /// </summary>
        /// <param name="objName">RadioButtonList Name</param>
        /// <param name="text">所要顯示項目</param>
        /// <param name="value">所要填入值</param>
        /// <param name="dataSource">資料來源</param>
        public void SetRadioButtonListValue(string objName, string text, string value, IEnumerable<object> dataSource)
        {
            // The control is a RadioButtonList, so only one kind can be chosen. It is looked for
            // inside the FormView first, then in the whole form.
            RadioButtonList obj = FormView1.FindControl(objName) as RadioButtonList;
            if (obj == null) obj = form1.FindControl(objName) as RadioButtonList;
            if (obj != null)
            {
                // DataValueField and DataTextField name properties that DataBind reads from each
                // object in the source.
                obj.DataSource = dataSource;
                obj.DataValueField = value;
                obj.DataTextField = text;
                obj.DataBind();
            }
        }
        /// <summary>
        /// 將Dictionary 的每個KEY值挨個帶回FromeView的每個TEXT
        /// </summary>
        /// <param name="objName">DropDownList名稱</param>
        /// <param name="text">Text值</param>
        /// <param name="value">value值</param>
        /// <param name="dataSource">資料集合(來源)</param>
        public void SetDropDownlistValue(string objName, string text, string value, System.Collections.Generic.IEnumerable<object> dataSource)
        {
            // Lookup order is the same as for the radio list: inside FormView1 first, then the
            // whole form. A control found in neither is silently skipped.
            var obj = FormView1.FindControl(objName) as DropDownList;
            if (obj == null)
                obj = form1.FindControl(objName) as DropDownList;
            if (obj != null)
            {
                obj.DataSource = dataSource;
                obj.DataValueField = value;
                obj.DataTextField = text;
                obj.DataBind();

            }
        }
        /// <summary>
        /// 在DB有抓到資料的設置為勾選
        /// </summary>
        /// <param name="objName">RadioButtonList名稱</param>
        /// <param name="text">text欄位名稱</param>
        /// <param name="value">value欄位名稱</param>
        /// <param name="dataSource">資料來源</param>
        public void BindRadioButtonListValue(string objName, string text, string value, System.Collections.Generic.IEnumerable<object> dataSource)
        {
            RadioButtonList obj = FormView1.FindControl(objName) as RadioButtonList;
            if (obj == null) obj = form1.FindControl(objName) as RadioButtonList;
            if (obj != null)
            {
                foreach (ListItem item in obj.Items)
                {
                    // Contains on IEnumerable<object> uses Equals, so string values match by
                    // content. The items must already be bound, or the loop has nothing to select.
                    if (dataSource.Contains(item.Value)) item.Selected = true;
                }
            }
        }
        #endregion

        #region 存檔、刪除
        protected void btnSave_Click(object sender, EventArgs e)
        {

            //ControlValues 抓FormView1的TXT值和text值
            System.Collections.Generic.Dictionary<string, string> ControlValues = new Dictionary<string, string>();
            // The keys read below (plnTrlPlanCode, bgtMoney, PlanCode and others) must be filled
            // by GetControlsValue. The Dictionary indexer throws on a missing key, and the first
            // of these lookups run before the try block.
            FormView1.GetControlsValue(ControlValues);
            // Default for the budget check; the edit branch replaces it with the record's code
            // version.
            int bgtYear = DefYear;
            String OldplnTrlPlanCode = "";
            RadioButtonList chkcodTrlKind = FormView1.FindControl("chkcodTrlKind") as RadioButtonList;
            string codTrlKindCode = "";
            // SelectedIndex -1 means no kind is chosen.
            if (chkcodTrlKind.SelectedIndex == -1)
            {
                MyLibrary.JavaScriptExt.Alert("出國類別需選擇一個以上");
                return;
            }
            // A trailing comma is added here and removed again before storing; for example, "2"
            // becomes "2," and then "2".
            codTrlKindCode = chkcodTrlKind.SelectedValue + ",";
            if (!ShareFunc.DataFunc.CheckValue(ControlValues["plnTrlPlanCode"], "出國計畫代碼", "required", ""))
            {
                return;
            }

            // Zero or negative amounts are rejected before any database work.
            if (DBConver.ToInt(ControlValues["bgtMoney"]) <= 0)
            {
                MyLibrary.JavaScriptExt.Alert("預算數金額不可為零！");
                return;
            }

            // "0" is the value of both the "尚未設定" placeholder and every item whose plnLevelEnd is
            // not 99.
            if (ControlValues["PlanCode"].Equals("0"))
            {
                MyLibrary.JavaScriptExt.Alert("請選擇分項計畫!!");
                return;
            }

            String alertMessage = "";

            bool blnForUpdateCheck = false;

            // Writes from both DAOs commit only if Complete runs. An early return or an exception
            // caught inside disposes the scope without Complete, so the writes are rolled back.
            using (var transaction = new System.Transactions.TransactionScope())
            {
                try
                {
                    //新增
                    if (FormStatus == PageFormStatus.add)
                    {


                        // Counts existing rows with this code for DefYear; any match stops the add
                        // before anything is written.
                        int sameCodeCount = TrlCodeMaintainDAT.chk_have_codTrlPlanCodeData(DefYear, ControlValues["plnTrlPlanCode"]);
                        if (sameCodeCount > 0)
                        {
                            MyLibrary.JavaScriptExt.Alert("該代碼已建立，請檢查");
                            return;
                        }

                        using (var dao = new ShareTable.DAO.codTrlPlanCodeDAO())
                        {
                            codTrlPlanCode entities = new codTrlPlanCode();
                            entities.codCodeVer = DefYear;
                            entities.plnTrlPlanCode = ControlValues["plnTrlPlanCode"];
                            entities.plnTrlPlanName = ControlValues["plnTrlPlanName"];
                            entities.plnTrlKind = ControlValues["plnTrlKind"];
                            entities.codPrjNo = ControlValues["codPrjNo"];
                            entities.codTrlKindCode = codTrlKindCode.Remove(codTrlKindCode.LastIndexOf(","),1);
                            // New codes are always created with level 1 and plnLevelEnd 99.
                            entities.plnLevel = 1;
                            entities.plnLevelEnd = 99;
                            // Splits "planCode_aliasNo" into its two parts. A value without "_"
                            // makes PlanCode[1] throw, and the catch below reports it.
                            String[] PlanCode = ControlValues["PlanCode"].Split('_');
                            entities.plnPlanCode = PlanCode[0];
                            entities.plnAliasNo = PlanCode[1];
                            entities.plnModifyDate = DBConver.ToDate(ControlValues["plnModifyDate"]);
                            entities.plnModifyPrjNo = ControlValues["plnModifyPrjNo"];
                            entities.bgtDepCode = ControlValues["bgtDepCode"];
                            dao.Add(entities);
                            dao.Save();
                            dao.Dispose();

                        }
                        using (var dao = new ShareTable.DAO.bgtTrlBudgetDAO())
                        {

                            bgtTrlBudget entities = new bgtTrlBudget();
                            entities.bgtMoney = DBConver.ToInt(ControlValues["bgtMoney"]);
                            entities.bgtYear = DefYear;
                            // The budget number comes from get_MaxbgtNo for DefYear.
                            entities.bgtNo = TrlCodeMaintainDAT.get_MaxbgtNo(DefYear);
                            entities.bgtTrlPlanCode = ControlValues["plnTrlPlanCode"];
                            entities.bgtKind = "3"; //預算類別
                            entities.bgtSourceCode = "10";  //預算來源
                            entities.bgtInputKind = "出國計畫案登打介面";
                            entities.bgtOutlayYear = DefYear;
                            entities.PassFlag = "1";
                            entities.PassDTime = DateTime.Now;
                            entities.PassUser = UserName;
                            entities.bgtAccKind = "1";
                            entities.bgtIndepFlag = "0";
                            entities.bgtMarkUnitNo = UnitNo;
                            entities.bgtMarkUserNo = UserName;
                            // ?? "" keeps the Replace call in the biz-code filter from running on
                            // null.
                            entities.bgtDepCode = ControlValues["bgtDepCode"] ?? "";
                            // The business code is looked up by department from the year's table.
                            // When the table is empty, the department is not in it, or the value
                            // found is empty, bgtBizCode is left unset.
                            DataTable bizdata = TrlCodeMaintainDAT.getData_bgtBizCode(DefYear);
                            if (bizdata.Rows.Count > 0)
                            {
                                string rowfilter = "dptCode='@dptCode'";
                                // The department code is put into the filter text as a quoted string.
                                rowfilter = rowfilter.Replace("@dptCode", entities.bgtDepCode.Replace("'", "''"));
                                // For example, department A'B gives the filter dptCode='A''B'.
                                // Only the first matching row's dpzBizCode is used.
                                DataRow[] bizdataRow = bizdata.Select(rowfilter);
                                object objbizCode = bizdataRow.Length > 0 ? bizdataRow[0]["dpzBizCode"] : null;
                                if ((objbizCode ?? "").ToString().Length > 0)
                                    entities.bgtBizCode = objbizCode.ToString();
                            }
                            entities.CreateDTime = DateTime.Now;
                            entities.CreateUser = UserName;
                            dao.Add(entities);
                            dao.Save();
                            dao.Dispose();
                        }

                    }
                    else if (FormStatus == PageFormStatus.edit)
                    {
                        //修改
                        using (var dao = new ShareTable.DAO.codTrlPlanCodeDAO())
                        {
                            // The row is found by the original keys kept in ViewState, not by form
                            // values.
                            codTrlPlanCode entities = dao.getData(PlanCodeBudgetDTO_M.AcodCodeVer, PlanCodeBudgetDTO_M.AplnTrlPlanCode);
                            // The old code and code version are kept for the budget check after
                            // both saves.
                            OldplnTrlPlanCode = entities.plnTrlPlanCode;
                            bgtYear = entities.codCodeVer;
                            entities.plnTrlPlanName = ControlValues["plnTrlPlanName"];
                            entities.plnTrlKind = ControlValues["plnTrlKind"];
                            entities.codPrjNo = ControlValues["codPrjNo"];
                            entities.codTrlKindCode = codTrlKindCode.Remove(codTrlKindCode.LastIndexOf(","),1);
                            entities.plnLevel = DBConver.ToInt(ControlValues["plnLevel"]);
                            entities.plnLevelEnd = DBConver.ToInt(ControlValues["plnLevelEnd"]);
                            String[] PlanCode = ControlValues["PlanCode"].Split('_');
                            entities.plnPlanCode = PlanCode[0];
                            entities.plnAliasNo = PlanCode[1];
                            entities.plnModifyDate = DBConver.ToDate(ControlValues["plnModifyDate"]);
                            entities.plnModifyPrjNo = ControlValues["plnModifyPrjNo"];
                            entities.bgtDepCode = ControlValues["bgtDepCode"];
                            // No Add call here: the entity returned by getData is changed in place
                            // and then saved.
                            dao.Save();
                            dao.Dispose();
                        }
                        using (var dao = new ShareTable.DAO.bgtTrlBudgetDAO())
                        {
                            // BbgtYear is narrowed to short for this lookup.
                            bgtTrlBudget entities = dao.getData(PlanCodeBudgetDTO_M.BbgtNo, (short)PlanCodeBudgetDTO_M.BbgtYear);

                            entities.bgtMoney = DBConver.ToInt(ControlValues["bgtMoney"]);
                            entities.ModifyDTime = DateTime.Now;
                            entities.ModifyUser = UserName;
                            entities.PassFlag = "1";
                            // Pass and mark fields are filled only where blank, so values already
                            // on the row are kept.
                            if (entities.PassDTime == null) entities.PassDTime = DateTime.Now;
                            if ((entities.PassUser ?? "").Equals("")) entities.PassUser = UserName;
                            if ((entities.bgtAccKind ?? "").Equals("")) entities.bgtAccKind = "1";
                            if ((entities.bgtIndepFlag ?? "").Equals("")) entities.bgtIndepFlag = "0";
                            if ((entities.bgtMarkUnitNo ?? "").Equals("")) entities.bgtMarkUnitNo = UnitNo;
                            if ((entities.bgtMarkUserNo ?? "").Equals("")) entities.bgtMarkUserNo = UserName;
                            entities.bgtDepCode = ControlValues["bgtDepCode"] ?? "";
                            // The biz-code table is read for DefYear even in edit mode, where
                            // bgtYear holds the record's code version.
                            DataTable bizdata = TrlCodeMaintainDAT.getData_bgtBizCode(DefYear);
                            if (bizdata.Rows.Count > 0)
                            {
                                string rowfilter = "dptCode='@dptCode'";
                                rowfilter = rowfilter.Replace("@dptCode", entities.bgtDepCode.Replace("'", "''"));
                                DataRow[] bizdataRow = bizdata.Select(rowfilter);
                                object objbizCode = bizdataRow.Length > 0 ? bizdataRow[0]["dpzBizCode"] : null;
                                if ((objbizCode ?? "").ToString().Length > 0)
                                    entities.bgtBizCode = objbizCode.ToString();
                            }
                            dao.Save();
                            dao.Dispose();
                        }
                    }

                    // Only edit runs the budget check. In add mode alertMessage stays empty, so
                    // the add always commits once its writes succeed.
                    if (FormStatus == PageFormStatus.edit)
                    {
                        // Returns message text; an empty result means the check passed. It runs
                        // after the writes but before Complete, so a non-empty result discards
                        // them.
                        alertMessage += TrlCodeMaintainDAT.Get_fn_GetTrlPlanAppOverCheckBudget(bgtYear,
                                                                                     OldplnTrlPlanCode,
                                                                                     0,
                                                                                     0);
                    }

                    if (alertMessage.Length == 0)
                    {
                        blnForUpdateCheck = true; //代表檢核完成
                    }
                    else
                    {
                        // The failure text is appended to the check's message and shown in place
                        // of the success script.
                        alertMessage += "錯誤" + Environment.NewLine;
                        blnForUpdateCheck = false;
                    }

                    if (blnForUpdateCheck == true)
                    {
                        transaction.Complete();
                        // After 50 ms the script shows the success alert, reloads the parent page
                        // with "&WIN=0" appended, and calls the parent's fnKendoWindowClose.
                        string script = @"
setTimeout(function(){
    alert('資料更新成功！');
    parent.location.href = parent.location.href+'&WIN=0';
    parent.MyLibraryJs.JqPluginExt.fnKendoWindowClose();
}, 50);
";
                        MyLibrary.JavaScriptExt.RegisterStartupJS("save", script);
                    }
                    else
                        MyLibrary.JavaScriptExt.Alert(alertMessage);
                }
                catch (Exception exc)
                {
                    String alert = "資料儲存發生錯誤！" + Environment.NewLine;
                    // Only one level of InnerException is unwrapped for the message.
                    if (exc.InnerException != null)
                    {
                        exc = exc.InnerException;
                        alert += DBConver.ToErrorMsg(exc.Message);
                    }
                    else
                        alert += DBConver.ToErrorMsg(exc.Message);
                    MyLibrary.JavaScriptExt.Alert(alert);
                }
            }
        }
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            //ControlValues 抓FormView1的TXT值和text值
            System.Collections.Generic.Dictionary<string, string> ControlValues = new Dictionary<string, string>();
            FormView1.GetControlsValue(ControlValues);
            int bgtYear = DefYear;
            String OldplnTrlPlanCode = "";
            // Deletion is refused when any approval row uses this code version and plan code;
            // nothing is written in that case.
            int approvalCount = TrlCodeMaintainDAT.chk_have_actPlanApprovalData(PlanCodeBudgetDTO_M.AcodCodeVer, PlanCodeBudgetDTO_M.AplnTrlPlanCode);
            if (approvalCount > 0)
            {
                MyLibrary.JavaScriptExt.Alert("出國會議基本資料維護已有一筆使用該筆計劃案，禁止刪除");
                return;
            }
            String alertMessage = "";

            bool blnForUpdateCheck = false;

            using (var transaction = new System.Transactions.TransactionScope())
            {
                try
                {
                    //刪除
                    using (var dao = new ShareTable.DAO.codTrlPlanCodeDAO())
                    {
                        // The plan-code row is deleted first, then the budget row, both in the
                        // same transaction scope.
                        codTrlPlanCode entities = dao.getData(PlanCodeBudgetDTO_M.AcodCodeVer, PlanCodeBudgetDTO_M.AplnTrlPlanCode);
                        OldplnTrlPlanCode = entities.plnTrlPlanCode;
                        dao.Del(entities);
                        dao.Save();
                        dao.Dispose();
                    }
                    //然後刪除預算資料
                    using (var dao = new ShareTable.DAO.bgtTrlBudgetDAO())
                    {
                        bgtTrlBudget entities = dao.getData(PlanCodeBudgetDTO_M.BbgtNo, (short)PlanCodeBudgetDTO_M.BbgtYear);
                        dao.Del(entities);
                        dao.Save();
                        dao.Dispose();
                    }

                    // The check runs on the deleted code with DefYear, and any message rolls back
                    // both deletes.
                    alertMessage += TrlCodeMaintainDAT.Get_fn_GetTrlPlanAppOverCheckBudget(bgtYear,
                                                                                 OldplnTrlPlanCode,
                                                                                 0,
                                                                                 0);
                    if (alertMessage.Length == 0)
                    {
                        blnForUpdateCheck = true; //代表檢核完成
                    }
                    else
                    {
                        alertMessage += "錯誤" + Environment.NewLine;
                        blnForUpdateCheck = false;
                    }

                    if (blnForUpdateCheck == true)
                    {
                        transaction.Complete();
                        string script = @"
setTimeout(function(){
    alert('資料更新成功！');
    parent.location.href = parent.location.href+'&WIN=0';
    parent.MyLibraryJs.JqPluginExt.fnKendoWindowClose();
}, 50);
";
                        MyLibrary.JavaScriptExt.RegisterStartupJS("save", script);
                    }
                    else
                        MyLibrary.JavaScriptExt.Alert(alertMessage);
                }
                catch (Exception exc)
                {
                    // Same unwrapping as in save: the inner exception's message is used when one
                    // exists.
                    String alert = "資料刪除發生錯誤！" + Environment.NewLine;
                    if (exc.InnerException != null)
                    {
                        exc = exc.InnerException;
                        alert += DBConver.ToErrorMsg(exc.Message);
                    }
                    else
                        alert += DBConver.ToErrorMsg(exc.Message);
                    MyLibrary.JavaScriptExt.Alert(alert);
                }
            }
        }
        #endregion 存檔、刪除
    }
}
