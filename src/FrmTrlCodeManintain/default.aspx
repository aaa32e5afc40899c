<%@ Page Language="C#" AutoEventWireup="true" Inherits="UI.TrlCodeMaintain.Web.FrmTrlCodeManintain.Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>出國計畫代碼維護</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="pnlSearch" runat="server">
            計畫代碼 <asp:TextBox ID="txtplnTrlPlanCode" runat="server" />
            計畫名稱 <asp:TextBox ID="txtplnTrlPlanName" runat="server" />
            經費類別 <asp:DropDownList ID="ddlplnTrlKind" runat="server"><asp:ListItem Value="">全部</asp:ListItem></asp:DropDownList>
            <asp:Button ID="btnSearch" runat="server" Text="查詢" OnClick="btnSearch_Click" />
            <asp:Button ID="btnSearch2" runat="server" Text="重新查詢" OnClick="btnSearch2_Click" />
            <asp:Button ID="btnSearchClear" runat="server" Text="清除" OnClick="btnSearchClear_Click" />
        </asp:Panel>
        <input type="hidden" id="hdfMenuID" runat="server" />
        <p>
            <input type="button" value="新增" onclick="openModify('add')" />
            <input type="button" value="檢視" onclick="openModify('view')" />
            <input type="button" value="修改" onclick="openModify('edit')" />
            <input type="button" value="刪除" onclick="openModify('delete')" />
        </p>
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridView1_RowDataBound">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:HyperLink ID="hlkSelect" runat="server" Text="選" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="AplnTrlPlanCode" HeaderText="計畫代碼" />
                <asp:BoundField DataField="AplnTrlPlanName" HeaderText="計畫名稱" />
                <asp:TemplateField HeaderText="經費類別"><ItemTemplate><%# GetplnTrlKindName((string)Eval("AplnTrlKind")) %></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="BbgtYear" HeaderText="預算年度" />
                <asp:BoundField DataField="BbgtNo" HeaderText="預算編號" />
                <asp:BoundField DataField="BbgtMoney" HeaderText="預算數" DataFormatString="{0:N0}" />
            </Columns>
        </asp:GridView>
        <asp:Panel ID="divPagination" runat="server" />
        <div id="divWindow" style="display:none">
            <iframe id="ifrWindow" style="width:100%;height:480px"></iframe>
        </div>
    </form>
    <script>
        // The form's window: Modify.aspx in the iframe; the form closes it through fnKendoWindowClose.
        var MyLibraryJs = { JqPluginExt: { fnKendoWindowClose: function () {
            document.getElementById('divWindow').style.display = 'none';
            document.getElementById('ifrWindow').src = 'about:blank';
        } } };

        // Keys come from the title of the row marked V: codeVer_planCode_bgtYear_bgtNo.
        function openModify(status) {
            var keys = '';
            if (status != 'add') {
                var marked = [].filter.call(document.querySelectorAll('#GridView1 a'), function (a) { return a.textContent == 'V'; })[0];
                if (!marked) { alert('請先選擇一筆資料'); return; }
                var p = marked.closest('tr').title.split('_');
                keys = JSON.stringify({ AcodCodeVer: +p[0], AplnTrlPlanCode: p.slice(1, -2).join('_'), BbgtYear: +p[p.length - 2], BbgtNo: +p[p.length - 1] });
            }
            document.getElementById('ifrWindow').src = 'Modify.aspx?MenuID=' + encodeURIComponent(document.getElementById('hdfMenuID').value) +
                '&FormStatus=' + status + '&Keys=' + encodeURIComponent(keys);
            document.getElementById('divWindow').style.display = 'block';
        }

        // Page links from the page bar's attributes, each carrying pageIndex.
        (function () {
            var bar = document.getElementById('divPagination');
            var size = +bar.getAttribute('PageSize'), count = +bar.getAttribute('ItemsCount'), index = +bar.getAttribute('PageIndex');
            var query = location.search.substring(1).split('&').filter(function (q) { return q && !/^(pageIndex|selectedIndex|WIN)=/i.test(q); });
            for (var i = 0; size > 0 && i * size < count; i++) {
                var link = document.createElement(i == index ? 'b' : 'a');
                link.textContent = i + 1;
                if (i != index) link.href = '?' + query.concat('pageIndex=' + i).join('&');
                bar.appendChild(link);
                bar.appendChild(document.createTextNode(' '));
            }
        })();
    </script>
</body>
</html>
