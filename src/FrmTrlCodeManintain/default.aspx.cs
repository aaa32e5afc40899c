/*
 * Lists travel and training plan codes for the default year in a paged, filterable grid, where
 * each row links back to the same page with its row index as the selection. Page_Load checks the
 * menu permission, rebuilds PageBar from config, the query string and the pagination panel, and
 * fills the kind list on first load. Button handlers only store search values and reset paging.
 * Page_PreRender then runs ReLoad to query, filter and page the data, and BindShowData to bind the
 * grid and write the paging state back onto divPagination. During that binding,
 * GridView1_RowDataBound rewrites each row's select link and tooltip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Core.Model;
using MyLibrary;
using DB.TrlCodeMaintain.DAT;
using System.Web.UI.HtmlControls;
using UI.TrlCodeMaintain.Web.DTOs;
using ShareFunc;
using ToolsFun;
using System.Transactions;
using ShareTable.DAO;
using ShareTable.Models.DBContext;

namespace UI.TrlCodeMaintain.Web.FrmTrlCodeManintain
{
    public class Default : Core.BaseForm.basePage
    {
        /// <summary>
        /// Data access object created with each page instance; ReLoad uses it to fetch the whole
        /// plan code table.
        /// </summary>
        private TrlCodeMaintain01 TrlCodeMaintainDAT = new TrlCodeMaintain01();

        protected HtmlForm form1;
        protected Panel pnlSearch;
        protected TextBox txtplnTrlPlanCode;
        protected TextBox txtplnTrlPlanName;
        protected DropDownList ddlplnTrlKind;
        protected Button btnSearch;
        protected Button btnSearch2;
        protected Button btnSearchClear;
        protected HtmlInputHidden hdfMenuID;
        protected GridView GridView1;
        protected Panel divPagination;

        /// <summary>
        /// The current page of rows is kept in ViewState; the getter returns null when nothing is
        /// stored or the stored value is not a PlanCodeBudgetDTO list.
        /// </summary>
        public List<PlanCodeBudgetDTO> GridViewShowData
        {
            get
            {
                return (ViewState["GridViewShowData"] != null ? ViewState["GridViewShowData"] as List<PlanCodeBudgetDTO> : null);
            }
            set
            {
                ViewState["GridViewShowData"] = value;
            }
        }

        /// <summary>
        /// Filled by ReLoad just before binding, so RowDataBound decorates rows only when the
        /// fetched table had at least one row.
        /// </summary>
        private List<PlanCodeBudgetDTO> _tmpView;


        /// <summary>
        /// PreRender runs after the click handlers, so a search or paging reset made there is
        /// already in place when ReLoad queries.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            this.ReLoad();
            this.BindShowData();
        }

        protected void Page_Load(object sender, EventArgs e)
        {


            //確認aspNetUser是否有此功能權限
            string pageID = this.Request.QueryString["MenuID"];
            short userNo = DBConver.ToShort(Session["default_UserSysNo"]);
            using (sysMenuBaseDAO dao = new sysMenuBaseDAO())
            {
                Mod = dao.checkMenu(pageID, userNo);
            }
            // An empty or whitespace permission value shows the message and ends the response, so
            // nothing below runs for that user.
            if (string.IsNullOrWhiteSpace(Mod))
            {
                ToolsFun.WebMsgFun.Show("您沒有權限進入此單元。");
                Response.End();
            }

            hdfMenuID.Value = pageID;

            // ItemsCount is read back from the attribute BindShowData wrote on the previous
            // render; ReLoad replaces it with a fresh count before it is shown again.
            PageBar = new PageBar
            {
                PageSize = DBConver.ToInt(ConfigExt.GetAppConfig("PageSize")),
                PageIndex = DBConver.ToInt(this.QueryString.GetValue("pageIndex")),
                ItemsCount = DBConver.ToInt(this.divPagination.Attributes["ItemsCount"]),
                SelectedIndex = DBConver.ToInt(this.QueryString.GetValue("selectedIndex"))

            };

            if (!IsPostBack)
            {
                // Items are added only on the first load; on postback the list keeps its items and
                // selection, so adding them again would duplicate them.
                ddlplnTrlKind.Items.Add(new ListItem("029201 大陸旅費", "029201"));
                ddlplnTrlKind.Items.Add(new ListItem("029301 國外旅費", "029301"));
                ddlplnTrlKind.Items.Add(new ListItem("020102 訓練費", "020102"));

                // A selection, WIN or paging parameter in the URL means the user returned to this
                // list, so the saved search is put back into the controls; only the pageindex
                // check ignores case.
                if (Request.Url.Query.IndexOf("selectedIndex") > -1 ||
                    Request.Url.Query.IndexOf("WIN") > -1 ||
                    Request.Url.Query.ToLower().IndexOf("pageindex") > -1)
                {
                    //有回傳查詢值
                    DataFunc.SetSearchCtrls(this.pnlSearch.Controls, this.SearchValue);
                }
                else
                {
                    // A plain first visit on page 0 starts with no saved search.
                    if (this.SearchValue != null && this.SearchValue.Count > 0 && this.PageBar.PageIndex == 0)
                    {
                        this.SearchValue.Clear();
                    }
                }
            }
        }

        public void ReLoad()
        {

            int _itemsCount = 0;

            //查詢
            DataFunc.SetSearchValue(this.SearchValue, this.pnlSearch, DefYear.ToString());
            // The whole table is fetched and then filtered and paged in memory.
            var planCodeTable = TrlCodeMaintainDAT.getData_codTrlPlanCode(DefYear);
            _tmpView = DBFunc.ToIList<PlanCodeBudgetDTO>(planCodeTable).ToList();

            // An empty code or name search value leaves that field unfiltered. The kind filter
            // always applies because the list has no blank item, and every match uses
            // case-sensitive Contains.
            var query = _tmpView.AsEnumerable()
                                    .Where(x =>
                                       ((!string.IsNullOrEmpty(SearchValue["plnTrlPlanCode"]) ? (x.AplnTrlPlanCode ?? "").Contains(SearchValue["plnTrlPlanCode"] ?? "") : true)) &&
                                        ((!string.IsNullOrEmpty(SearchValue["plnTrlPlanName"]) ? (x.AplnTrlPlanName ?? "").Contains(SearchValue["plnTrlPlanName"] ?? "") : true)) &&
                                        ((x.AplnTrlKind ?? "").Contains(this.ddlplnTrlKind.SelectedValue))
                                    );

            // The count covers all filtered rows, not just the current page, so the pager can show
            // the total.
            _itemsCount = query.Count();

            // With PageIndex 2 and PageSize 10 this skips 20 rows and keeps rows 20 to 29.
            var tmp = query
                        .Skip(PageBar.PageIndex * PageBar.PageSize).Take(PageBar.PageSize)
                        .ToList();

            GridViewShowData = tmp;
            PageBar.ItemsCount = _itemsCount;

        }

        private void BindShowData()
        {
            this.GridView1.DataSource = GridViewShowData;
            this.GridView1.DataBind();

            #region 設定 Page Bar
            // Attributes.Add replaces an existing key, so each render writes exactly one current
            // value for each paging field.
            this.divPagination.Attributes.Add("PageIndex", PageBar.PageIndex.ToString());
            this.divPagination.Attributes.Add("PageSize", PageBar.PageSize.ToString());
            this.divPagination.Attributes.Add("ItemsCount", PageBar.ItemsCount.ToString());
            this.divPagination.Attributes.Add("SelectedIndex", PageBar.SelectedIndex.ToString());
            #endregion

        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            GridViewRow gvr = e.Row;
            PlanCodeBudgetDTO dataItem = gvr.DataItem as PlanCodeBudgetDTO;

            if (gvr.RowType == DataControlRowType.DataRow &&
                _tmpView != null &&
                _tmpView.Count() > 0)
            {

                // A row the grid marks as selected gets "V" in its select link.
                if ((gvr.RowState & DataControlRowState.Selected) == DataControlRowState.Selected)
                {
                    WebControlExt.SetControlValue(gvr, "hlkSelect", "V");
                }

                #region 更新 hlkSelect 的 NavigateUrl
                // The raw URL is decoded so the regex sees plain "selectedIndex=" text.
                // The HyperLink encodes the result once when it renders.
                string selectURL = this.Server.HtmlDecode(this.Server.UrlDecode(this.Request.RawUrl));

                string newURL = "";
                HyperLink hlkSelect = gvr.FindControl("hlkSelect") as HyperLink;
                if (hlkSelect != null)
                {

                    // Example: "/p.aspx?MenuID=5&selectedIndex=3&WIN=0" on row 1 becomes
                    // "/p.aspx?MenuID=5&selectedIndex=1", because "&WIN=0" is dropped and the old
                    // index is replaced.
                    if (new Regex(@"selectedIndex=[^&]*").IsMatch(selectURL))
                    {
                        newURL = new Regex(@"selectedIndex=[^&]*").Replace(selectURL.Replace("&WIN=0", ""), "selectedIndex=" + e.Row.RowIndex);
                    }
                    else
                    {
                        // Without an existing selectedIndex, the parameter is appended with "?" or
                        // "&", depending on whether the URL already has a query string.
                        string qString = selectURL.Replace("&WIN=0", "");
                        string methodTag = (selectURL.IndexOf("?") > -1) ? "&" : "?";
                        // RowIndex counts within the current page, so selectedIndex is a position
                        // on the page, not in the whole result.
                        string otherString = string.Format("selectedIndex={0}", gvr.RowIndex);

                        newURL = qString + methodTag + otherString;
                    }

                    // On the first page any pageIndex value left in the URL is forced to 0, so the
                    // link stays on the page being shown.
                    if (PageBar.PageIndex == 0)
                    {
                        if (new Regex(@"pageIndex=[^&]*").IsMatch(newURL))
                            newURL = new Regex(@"pageIndex=[^&]*").Replace(newURL, "pageIndex=0");
                    }

                    hlkSelect.NavigateUrl = newURL;

                }
                // The row whose index matches the selectedIndex from the query string is also
                // marked "V".
                if (PageBar.SelectedIndex == gvr.RowIndex)
                {
                    hlkSelect.Text = "V";
                }
                #endregion

                #region 設定 hlkSelect 的 Title
                // The tooltip joins code version, plan code, budget year and budget number with
                // underscores.
                string title = dataItem.AcodCodeVer + "_" + dataItem.AplnTrlPlanCode + "_" +
                            dataItem.BbgtYear + "_" + dataItem.BbgtNo;
                WebControlExt.SetControlToolTip(gvr, title);
                #endregion
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                DataFunc.SetSearchValue(this.SearchValue, this.pnlSearch, DefYear.ToString());
                // Setting the page and selection back to 0 makes the PreRender reload show the
                // first page of the new result.
                PageBar.PageIndex = 0;
                PageBar.SelectedIndex = 0;

            }
            catch (Exception ex1)
            {
                string errMsg = "資料查詢發生錯誤！" + Environment.NewLine;
                if (ex1.InnerException != null)
                {
                    // When there is an inner exception, its message replaces the outer one in the
                    // alert.
                    ex1 = ex1.InnerException;
                    errMsg += DBConver.ToErrorMsg(ex1.Message);
                }
                else
                    errMsg += DBConver.ToErrorMsg(ex1.Message);
                JavaScriptExt.Alert(errMsg);
            }
        }

        protected void btnSearch2_Click(object sender, EventArgs e)
        {
            try
            {
                // Does the same work as btnSearch_Click, so both buttons give the same result.
                DataFunc.SetSearchValue(this.SearchValue, this.pnlSearch, DefYear.ToString());
                PageBar.PageIndex = 0;
                PageBar.SelectedIndex = 0;

            }
            catch (Exception ex1)
            {
                string errMsg = "資料查詢發生錯誤！" + Environment.NewLine;
                if (ex1.InnerException != null)
                {
                    ex1 = ex1.InnerException;
                    errMsg += DBConver.ToErrorMsg(ex1.Message);
                }
                else
                    errMsg += DBConver.ToErrorMsg(ex1.Message);
                JavaScriptExt.Alert(errMsg);
            }
        }

        protected void btnSearchClear_Click(object sender, EventArgs e)
        {
            // Only the controls are cleared; the next ReLoad reads the cleared panel into
            // SearchValue.
            DataFunc.ClearCtrlsData(this.pnlSearch.Controls);
        }

        /// <summary>
        /// Maps the three known kind codes to their names, returns any other code unchanged, and
        /// returns the unset text for null, empty or whitespace input.
        /// </summary>
        public string GetplnTrlKindName(string plnTrlKind)
        {
            string result = null;

            if (!String.IsNullOrWhiteSpace(plnTrlKind))
            {

                switch (plnTrlKind)
                {
                    case "029201":
                        result = "大陸旅費";
                        break;

                    case "029301":
                        result = "國外旅費";
                        break;

                    case "020102":
                        result = "訓練費";
                        break;

                    default:
                        result = plnTrlKind;
                        break;
                }
            }
            else
            {
                result = "尚未設定";
            }

            return result;
        }
    }
}
