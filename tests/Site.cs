using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TrlCodeMaintain.Tests
{
    /// <summary>A browser on the served site: one session, signed in through the portal's sign-in stand-in.</summary>
    public class Site
    {
        public const string List = "/FrmTrlCodeManintain/default.aspx?MenuID=TRL01";
        private static readonly string Root = Environment.GetEnvironmentVariable("TRL_SITE") ?? "http://127.0.0.1:8090";
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public string Url { get; private set; }
        public string Page { get; private set; }

        public Site(int userSysNo = 1)
        {
            Get("/SignIn.axd?UserSysNo=" + userSysNo + "&UserName=admin&UnitNo=10&Year=115&MenuID=TRL01");
        }

        public string Get(string url)
        {
            HttpResponseMessage response = client.GetAsync(Root + url).Result;
            Url = response.RequestMessage.RequestUri.PathAndQuery;
            return Page = response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts the page last read back to its URL: its hidden state, then the fields given.</summary>
        public string Post(params string[] nameValues)
        {
            var form = Regex.Matches(Page, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => HttpUtility.HtmlDecode(m.Groups[2].Value));
            for (int i = 0; i < nameValues.Length; i += 2) form[nameValues[i]] = nameValues[i + 1];
            return Page = client.PostAsync(Root + Url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The list's rows: title, select link, its text, then the plan code, its name and kind.</summary>
        public List<string[]> Rows()
        {
            return Regex.Matches(Page, "<tr title=\"([^\"]*)\">\\s*<td><a[^>]*href=\"([^\"]*)\"[^>]*>([^<]*)</a></td><td>([^<]*)</td><td>([^<]*)</td><td>([^<]*)</td>").Cast<Match>()
                .Select(m => m.Groups.Cast<Group>().Skip(1).Select(g => HttpUtility.HtmlDecode(g.Value)).ToArray()).ToList();
        }

        public string[] Codes() { return Rows().Select(r => r[3]).ToArray(); }

        public string[] Alerts() { return Regex.Matches(Page, @"alert\((.*?)\);").Cast<Match>().Select(m => m.Groups[1].Value).ToArray(); }

        /// <summary>Opens the form as the list page's buttons do.</summary>
        public string Form(string status, string planCode = null, int bgtNo = 0)
        {
            string keys = planCode == null ? "" : "{\"AcodCodeVer\":115,\"AplnTrlPlanCode\":\"" + planCode + "\",\"BbgtYear\":115,\"BbgtNo\":" + bgtNo + "}";
            return Get("/FrmTrlCodeManintain/Modify.aspx?MenuID=TRL01&FormStatus=" + status + "&Keys=" + Uri.EscapeDataString(keys));
        }

        /// <summary>The value shown in a form field, or the selected item of a list.</summary>
        public string Field(string id)
        {
            Match input = Regex.Match(Page, "<input type=\"text\" (?:value=\"([^\"]*)\" )?[^>]*id=\"FormView1_" + id + "\"");
            if (input.Success) return HttpUtility.HtmlDecode(input.Groups[1].Value);
            Match list = Regex.Match(Page, "id=\"FormView1_" + id + "\"(.*?)</(select|table)>", RegexOptions.Singleline);
            Match item = Regex.Match(list.Groups[1].Value, "selected=\"selected\" value=\"([^\"]*)\"|value=\"([^\"]*)\" checked=\"checked\"");
            return item.Groups[1].Success ? item.Groups[1].Value : item.Groups[2].Value;
        }
    }
}
