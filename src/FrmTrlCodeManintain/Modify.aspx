<%@ Page Language="C#" AutoEventWireup="true" Inherits="UI.TrlCodeMaintain.Web.FrmTrlCodeManintain.Modify" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>出國計畫代碼維護</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lbltitle" runat="server" /></h3>
        <asp:FormView ID="FormView1" runat="server" OnDataBound="FormView1_DataBound">
            <ItemTemplate>
                <table>
                    <tr><th>出國計畫代碼</th><td><asp:TextBox ID="txtplnTrlPlanCode" runat="server" Text='<%# Eval("AplnTrlPlanCode") %>' /></td></tr>
                    <tr><th>出國計畫名稱</th><td><asp:TextBox ID="txtplnTrlPlanName" runat="server" Text='<%# Eval("AplnTrlPlanName") %>' /></td></tr>
                    <tr><th>經費類別</th><td><asp:DropDownList ID="ddlplnTrlKind" runat="server">
                        <asp:ListItem Value="029201">029201 大陸旅費</asp:ListItem>
                        <asp:ListItem Value="029301">029301 國外旅費</asp:ListItem>
                        <asp:ListItem Value="020102">020102 訓練費</asp:ListItem>
                    </asp:DropDownList></td></tr>
                    <tr><th>出國類別</th><td><asp:RadioButtonList ID="chkcodTrlKind" runat="server" RepeatDirection="Horizontal" /></td></tr>
                    <tr><th>計畫編號</th><td><asp:TextBox ID="txtcodPrjNo" runat="server" Text='<%# Eval("AcodPrjNo") %>' /></td></tr>
                    <tr><th>分項計畫</th><td><asp:DropDownList ID="ddlPlanCode" runat="server" /></td></tr>
                    <tr><th>執行單位</th><td><asp:DropDownList ID="ddlbgtDepCode" runat="server" /></td></tr>
                    <tr><th>預算數</th><td><asp:TextBox ID="txtbgtMoney" runat="server" Text='<%# Eval("BbgtMoney", "{0:0}") %>' /></td></tr>
                    <tr><th>層級</th><td><asp:TextBox ID="txtplnLevel" runat="server" Text='<%# Eval("AplnLevel") %>' /></td></tr>
                    <tr><th>層級結束</th><td><asp:TextBox ID="txtplnLevelEnd" runat="server" Text='<%# Eval("AplnLevelEnd") %>' /></td></tr>
                    <tr><th>異動日期</th><td><asp:TextBox ID="txtplnModifyDate" runat="server" Text='<%# Eval("AplnModifyDate", "{0:yyyy/MM/dd}") %>' /></td></tr>
                    <tr><th>異動計畫編號</th><td><asp:TextBox ID="txtplnModifyPrjNo" runat="server" Text='<%# Eval("AplnModifyPrjNo") %>' /></td></tr>
                </table>
            </ItemTemplate>
        </asp:FormView>
        <asp:Panel ID="Panel1" runat="server">
            <asp:Button ID="btnDelete" runat="server" Text="刪除" OnClick="btnDelete_Click" />
            <asp:Button ID="btnSave" runat="server" Text="存檔" OnClick="btnSave_Click" />
            <asp:Button ID="btnClose" runat="server" Text="關閉" OnClientClick="parent.MyLibraryJs.JqPluginExt.fnKendoWindowClose(); return false;" />
        </asp:Panel>
    </form>
</body>
</html>
