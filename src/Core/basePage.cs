using System;
using System.Collections.Generic;
using System.Web.UI;
using MyLibrary;

namespace Core.Model
{
    /// <summary>
    /// Paging state of a list page: the page shown, its size, the count of all matches and the
    /// selected row within the page.
    /// </summary>
    public class PageBar
    {
        public int PageSize { get; set; }
        public int PageIndex { get; set; }
        public int ItemsCount { get; set; }
        public int SelectedIndex { get; set; }
    }
}

namespace Core.BaseForm
{
    /// <summary>
    /// Base of the module's pages: the signed-in user's values from the session, the query
    /// string, the form's mode and the page's saved search.
    /// </summary>
    public class basePage : Page
    {
        public enum PageFormStatus { add, edit, delete, approval, view }

        /// <summary>
        /// Reads values of the request's query string. Nothing in this module's query strings is
        /// encrypted, so the flag changes nothing.
        /// </summary>
        public class QueryStringValues
        {
            private readonly Page page;
            public QueryStringValues(Page page) { this.page = page; }

            public string GetValue(string name) { return GetValue(name, false); }
            public string GetValue(string name, bool encrypted) { return page.Request.QueryString[name]; }
        }

        /// <summary>The user's rights on the menu; empty means none.</summary>
        public string Mod { get; set; }

        public Core.Model.PageBar PageBar { get; set; }

        public QueryStringValues QueryString { get { return new QueryStringValues(this); } }

        /// <summary>The page's search, kept in the session so a page link or a return restores it.</summary>
        public Dictionary<string, string> SearchValue
        {
            get
            {
                string key = "SearchValue_" + Request.Path.ToLowerInvariant();
                if (!(Session[key] is Dictionary<string, string>)) Session[key] = new Dictionary<string, string>();
                return (Dictionary<string, string>)Session[key];
            }
        }

        /// <summary>The working year.</summary>
        public short DefYear { get { return DBConver.ToShort(Session["default_Year"]); } }

        public string UserName { get { return Convert.ToString(Session["default_UserName"]); } }

        public string UnitNo { get { return Convert.ToString(Session["default_UnitNo"]); } }

        /// <summary>The form's mode from the query string; what is not a mode opens the form to view.</summary>
        public PageFormStatus FormStatus
        {
            get
            {
                PageFormStatus status;
                return Enum.TryParse(QueryString.GetValue("FormStatus"), true, out status) ? status : PageFormStatus.view;
            }
        }
    }
}
