<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GBATXT.aspx.cs" Inherits="UI.GBATxt.Web.GBAText" ContentType="text/html; charset=utf-8" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>GBA 日文本</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="labDate" runat="server" Text="日期" />
        <asp:TextBox ID="txtDate" runat="server" MaxLength="7" />
        <asp:Label ID="Label1" runat="server" Text="(民國年月日 yyyMMdd，例：1151214)" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="txtDate" ValidationExpression="\d{1,7}" ErrorMessage="日期請輸入數字，最多7碼" />
        <br />
        <asp:Label ID="labNumber" runat="server" Text="機號" />
        <asp:TextBox ID="txtNumber" runat="server" MaxLength="1" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtNumber" ValidationExpression="[A-Za-z0-9]" ErrorMessage="機號請輸入一碼英數字" />
        <br />
        <asp:Label ID="Label2" runat="server" Text="批號" />
        <asp:TextBox ID="txtLotNumber" runat="server" MaxLength="8" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="txtLotNumber" ValidationExpression="[A-Za-z0-9]{1,8}" ErrorMessage="批號請輸入英數字，最多8碼" />
        <br />
        <asp:Button ID="butSearch" runat="server" Text="查詢" OnClick="butSearch_Click" />
        <asp:Button ID="butRe" runat="server" Text="重置" OnClick="butRe_Click" CausesValidation="false" />
        <asp:GridView ID="gvGBAList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" OnPageIndexChanging="gvGBAList_PageIndexChanging">
            <Columns>
                <asp:BoundField DataField="txtFileID" HeaderText="項次" />
                <asp:HyperLinkField DataTextField="txtFileName" DataNavigateUrlFields="txtURL" DataNavigateUrlFormatString="~/GBAFile/{0}" Target="_blank" HeaderText="檔案名稱" />
                <asp:BoundField DataField="txtUpdateDate" HeaderText="更新日期" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
