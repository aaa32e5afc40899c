/*
 * Drives the list page through Site, which holds one cookie session signed in when it is built,
 * and checks the rows the page renders after each get or post. Each test builds its own Site, so
 * each starts from a fresh sign-in.
 */
using System.Linq;
using Xunit;

namespace TrlCodeMaintain.Tests
{
    public class ListPageTests
    {
        private static void Search(Site site, string code, string name, string kind)
        {
            // All three filters go in every search, because Post resends only the page's hidden
            // fields.
            site.Post("txtplnTrlPlanCode", code, "txtplnTrlPlanName", name, "ddlplnTrlKind", kind, "btnSearch", "查詢");
        }

        [Fact]
        public void OpensWithTheWorkingYearsCodesOnePageAtATime()
        {
            var site = new Site();
            Assert.Equal(Site.List, site.Url);
            // The first page holds ten rows, T001 through T010.
            Assert.Equal(Enumerable.Range(1, 10).Select(i => "T" + i.ToString("000")), site.Codes());
            // Column 1, the select link's URL, is skipped; the remaining columns are title, link
            // text, code, name and kind.
            Assert.Equal(new[] { "115_T001_115_1", "V", "T001", "赴美國考察行政業務", "國外旅費" }, site.Rows()[0].Where((v, i) => i != 1));
        }

        [Fact]
        public void AUserWhoseGroupLacksTheMenuGetsTheMessageAndNoGrid()
        {
            var site = new Site(2);
            // Alerts returns the script argument as written, so the quotes belong to the expected
            // value.
            Assert.Equal(new[] { "\"您沒有權限進入此單元。\"" }, site.Alerts());
            Assert.DoesNotContain("GridView1", site.Page);
        }

        [Fact]
        public void SearchesByCodeByNameAndByKindThenClears()
        {
            var site = new Site();
            Search(site, "T01", "", "");
            Assert.Equal(new[] { "T010", "T011", "T012" }, site.Codes());
            Search(site, "", "大陸", "");
            Assert.Equal(new[] { "T003", "T006", "T010" }, site.Codes());
            Search(site, "", "", "020102");
            Assert.Equal(new[] { "T004", "T007", "T011" }, site.Codes());
            site.Post("btnSearchClear", "清除");
            Assert.Equal(10, site.Codes().Length);
        }

        [Fact]
        public void PageLinksShowTheirPage()
        {
            var site = new Site();
            site.Get(Site.List + "&pageIndex=1");
            // pageIndex counts from zero, so index 1 is the second page, which starts at T011.
            Assert.Equal(new[] { "T011", "T012" }, site.Codes().Take(2));
        }

        [Fact]
        public void TheSelectLinkMarksItsRowWhoseTitleCarriesTheKeys()
        {
            var site = new Site();
            Assert.Equal(Site.List + "&selectedIndex=2", site.Rows()[2][1]);
            site.Get(site.Rows()[2][1]);
            // Column 2 is the link text: the selected third row shows V and the others show 選.
            Assert.Equal(new[] { "選", "選", "V", "選" }, site.Rows().Take(4).Select(r => r[2]));
            Assert.Equal("115_T003_115_3", site.Rows()[2][0]);
        }

        [Fact]
        public void AReturnOrAPageLinkKeepsTheSearchAndAFreshOpenDropsIt()
        {
            var site = new Site();
            Search(site, "", "大陸", "");
            // Returning with WIN=0 still shows the filtered list, unlike the plain open at the
            // end.
            site.Get(Site.List + "&WIN=0");
            Assert.Equal(new[] { "T003", "T006", "T010" }, site.Codes());
            site.Get(Site.List + "&pageIndex=0");
            Assert.Equal(new[] { "T003", "T006", "T010" }, site.Codes());
            site.Get(Site.List);
            Assert.Equal(10, site.Codes().Length);
        }
    }
}
