/*
 * End-to-end tests of the plan-code form through Site calls that open the form, post fields, and
 * read back alerts, field values and list rows. Each test opens the form in a mode (add, edit,
 * view or delete), posts the fields a browser would send, then checks for the success message or
 * for the exact alert and that nothing was written. Listed uses the list page's search to learn a
 * code's budget number, which later form calls need as part of the key. The T9xx codes are created
 * by the tests; T001 and T005 are rows they expect to exist already.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TrlCodeMaintain.Tests
{
    public class FormTests
    {
        /// <summary>The form's fields for a save, as a browser posts them; a null value leaves the field out.</summary>
        private static string[] SaveFields(string code, params string[] changes)
        {
            // Passing a null code with the change ("txtplnTrlPlanCode", null) leaves the code out
            // of the post, as edit tests do for the read-only box.
            var fields = new Dictionary<string, string>
            {
                { "txtplnTrlPlanCode", code }, { "txtplnTrlPlanName", "測試計畫" }, { "ddlplnTrlKind", "029301" },
                { "chkcodTrlKind", "2" }, { "txtcodPrjNo", "P900" }, { "ddlPlanCode", "A02_1" }, { "ddlbgtDepCode", "20" },
                { "txtbgtMoney", "5000" }, { "txtplnLevel", "1" }, { "txtplnLevelEnd", "99" }, { "txtplnModifyDate", "" },
                { "txtplnModifyPrjNo", "" }
            };
            // changes is read in name/value pairs: ("ddlbgtDepCode", "050") replaces that field's
            // value.
            for (int i = 0; i < changes.Length; i += 2)
            {
                // A null value removes the field instead of posting it empty, as a browser leaves
                // out an unchecked box.
                if (changes[i + 1] == null) fields.Remove(changes[i]);
                else fields[changes[i]] = changes[i + 1];
            }
            // Each name gets the FormView1$ prefix of controls inside the FormView, and btnSave
            // with its caption is appended so the post counts as a click on the save button.
            return fields.SelectMany(f => new[] { "FormView1$" + f.Key, f.Value }).Concat(new[] { "btnSave", "存檔" }).ToArray();
        }

        /// <summary>The budget number of the code's row on the list page; 0 when the code is not listed.</summary>
        private static int Listed(Site site, string code)
        {
            site.Get(Site.List);
            site.Post("txtplnTrlPlanCode", code, "txtplnTrlPlanName", "", "ddlplnTrlKind", "", "btnSearch", "查詢");
            // r[3] holds the plan code, and the number is the part of r[0] after its last
            // underscore, so a value ending in "_13" gives 13.
            string[] row = site.Rows().FirstOrDefault(r => r[3] == code);
            return row == null ? 0 : int.Parse(row[0].Split('_').Last());
        }

        private static int Add(Site site, string code, string depCode = "20")
        {
            site.Form("add");
            site.Post(SaveFields(code, "ddlbgtDepCode", depCode));
            // Add fails the test at once when the success message is missing, before any list
            // lookup.
            Assert.Contains("資料更新成功", site.Page);
            return Listed(site, code);
        }

        [Fact]
        public void AddWritesThePlanCodeAndItsBudgetWithTheNextNumber()
        {
            var site = new Site();
            site.Form("add");
            Assert.Contains("出國計畫代碼名稱新增作業", site.Page);
            int bgtNo = Add(site, "T900");
            // The new number must exceed 12, the highest-plus-one rule applied above rows already
            // in use.
            Assert.True(bgtNo > 12);
            site.Form("view", "T900", bgtNo);
            Assert.Equal(new[] { "測試計畫", "029301", "2", "A02_1", "20", "5000", "1", "99" },
                new[] { "txtplnTrlPlanName", "ddlplnTrlKind", "chkcodTrlKind", "ddlPlanCode", "ddlbgtDepCode", "txtbgtMoney", "txtplnLevel", "txtplnLevelEnd" }.Select(site.Field));

            site.Form("add");
            site.Post(SaveFields("T900"));
            // A second add with the same code gives exactly one alert; the quotes come from the
            // encoded alert call.
            Assert.Equal(new[] { "\"該代碼已建立，請檢查\"" }, site.Alerts());
        }

        [Theory]
        [InlineData("chkcodTrlKind", null, "出國類別需選擇一個以上")]
        [InlineData("txtplnTrlPlanCode", "", "出國計畫代碼不可空白！")]
        [InlineData("txtbgtMoney", "0", "預算數金額不可為零！")]
        [InlineData("txtbgtMoney", "abc", "預算數金額不可為零！")]
        [InlineData("ddlPlanCode", "0", "請選擇分項計畫!!")]
        public void AddRefusesWithItsAlertAndWritesNothing(string field, string value, string alert)
        {
            var site = new Site();
            site.Form("add");
            site.Post(SaveFields("T950", field, value));
            Assert.Equal(new[] { "\"" + alert + "\"" }, site.Alerts());
            // Listed returning 0 shows that no row for T950 was written.
            Assert.Equal(0, Listed(site, "T950"));
        }

        [Fact]
        public void ViewShowsTheRecordSelectedAndNoButtons()
        {
            var site = new Site();
            site.Form("view", "T005", 5);
            Assert.Contains("出國計畫代碼名稱檢視作業", site.Page);
            Assert.Equal(new[] { "T005", "赴德國考察科技", "029301", "1", "B0101_1", "30", "100000" },
                new[] { "txtplnTrlPlanCode", "txtplnTrlPlanName", "ddlplnTrlKind", "chkcodTrlKind", "ddlPlanCode", "ddlbgtDepCode", "txtbgtMoney" }.Select(site.Field));
            Assert.DoesNotContain("btnSave", site.Page);
            Assert.DoesNotContain("btnDelete", site.Page);
        }

        [Fact]
        public void EditChangesBothRowsAndKeepsTheCodeReadOnly()
        {
            var site = new Site();
            int bgtNo = Add(site, "T902");
            site.Form("edit", "T902", bgtNo);
            // In edit the code box is rendered read-only, and the post below leaves it out.
            Assert.Matches("<input type=\"text\" value=\"T902\" readonly=\"ReadOnly\"", site.Page);
            site.Post(SaveFields(null, "txtplnTrlPlanCode", null, "txtplnTrlPlanName", "改過的計畫", "ddlplnTrlKind", "029201",
                "chkcodTrlKind", "3", "txtbgtMoney", "8000", "ddlbgtDepCode", "40", "ddlPlanCode", "B0101_1"));
            Assert.Contains("資料更新成功", site.Page);
            site.Form("view", "T902", bgtNo);
            Assert.Equal(new[] { "改過的計畫", "029201", "3", "8000", "40", "B0101_1" },
                new[] { "txtplnTrlPlanName", "ddlplnTrlKind", "chkcodTrlKind", "txtbgtMoney", "ddlbgtDepCode", "ddlPlanCode" }.Select(site.Field));
        }

        [Fact]
        public void AddAndEditSaveForADepartmentWithALeadingZeroOrLettersOrNoBizCode()
        {
            var site = new Site();
            // "050" and "A1" are department codes that are not plain integers, tried both on add
            // and when an edit switches between them.
            int bgtNo = Add(site, "T904", "050");
            site.Form("edit", "T904", bgtNo);
            site.Post(SaveFields(null, "txtplnTrlPlanCode", null, "ddlbgtDepCode", "A1"));
            Assert.Contains("資料更新成功", site.Page);
            bgtNo = Add(site, "T905", "A1");
            site.Form("edit", "T905", bgtNo);
            site.Post(SaveFields(null, "txtplnTrlPlanCode", null, "ddlbgtDepCode", "050"));
            Assert.Contains("資料更新成功", site.Page);
        }

        [Fact]
        public void EditBelowWhatApprovalsUseAlertsTheBudgetCheckAndRollsBack()
        {
            var site = new Site();
            site.Form("edit", "T001", 1);
            site.Post(SaveFields(null, "txtplnTrlPlanCode", null, "txtplnTrlPlanName", "不該留下", "txtbgtMoney", "50000"));
            // The budget check's message is the single alert of the post.
            Assert.Contains("計畫代碼 T001 的核定金額已超過預算數", site.Alerts().Single());
            site.Form("view", "T001", 1);
            // The name changed in the same post is also unchanged, so the plan-code row and the
            // budget row roll back together.
            Assert.Equal(new[] { "赴美國考察行政業務", "100000", "10" }, new[] { "txtplnTrlPlanName", "txtbgtMoney", "ddlbgtDepCode" }.Select(site.Field));
        }

        [Fact]
        public void DeleteRemovesBothRows()
        {
            var site = new Site();
            int bgtNo = Add(site, "T901");
            site.Form("delete", "T901", bgtNo);
            Assert.Contains("出國計畫代碼名稱刪除作業", site.Page);
            site.Post("btnDelete", "刪除");
            Assert.Contains("資料更新成功", site.Page);
            Assert.Equal(0, Listed(site, "T901"));
            site.Form("add");
            site.Post(SaveFields("T903"));
            // The next add reuses the deleted budget number, as the highest-plus-one rule no
            // longer sees that row.
            Assert.Equal(bgtNo, Listed(site, "T903"));
        }

        [Fact]
        public void DeleteIsRefusedWhileAnApprovalUsesTheCode()
        {
            var site = new Site();
            site.Form("delete", "T001", 1);
            site.Post("btnDelete", "刪除");
            // T001 is used by an approval, so the delete is refused and its row stays listed.
            Assert.Equal(new[] { "\"出國會議基本資料維護已有一筆使用該筆計劃案，禁止刪除\"" }, site.Alerts());
            Assert.Equal(1, Listed(site, "T001"));
        }

        [Fact]
        public void TheFormChecksTheMenuRightsToo()
        {
            // The argument 2 picks a user the test expects to have no rights on this menu.
            var site = new Site(2);
            site.Form("view", "T005", 5);
            Assert.Equal(new[] { "\"您沒有權限進入此單元。\"" }, site.Alerts());
            // No FormView markup is sent once the rights check fails.
            Assert.DoesNotContain("FormView1", site.Page);
        }
    }
}
