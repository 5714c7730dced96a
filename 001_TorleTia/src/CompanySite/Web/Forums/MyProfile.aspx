<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Forums.Web.MyProfile" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<%@ Register TagPrefix="forum" TagName="Header" Src="Controls/Header.ascx" %>
<html>
<head><meta charset="utf-8"><title>会员资料</title></head>
<body>
<form runat="server">
<uc:SiteHeader runat="server" />
<forum:Header id="Header" runat="server" />
<h1><asp:Label id="ProfileTitle" runat="server" /></h1>
<asp:ValidationSummary runat="server" />
<asp:Table runat="server">
<asp:TableRow id="ErrorMessageRow" Visible="false" ForeColor="Red"><asp:TableCell ColumnSpan="2">该会员名已被使用，请换一个。</asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell>用户名</asp:TableCell><asp:TableCell><asp:Label id="lbUserName" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell>会员名</asp:TableCell><asp:TableCell><asp:TextBox id="MemberName" MaxLength="15" runat="server" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" ControlToValidate="MemberName" ErrorMessage="请输入会员名" Display="Dynamic" runat="server">*</asp:RequiredFieldValidator></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell>显示电子邮件</asp:TableCell><asp:TableCell><asp:CheckBox id="ShowEmail" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell>电话</asp:TableCell><asp:TableCell><asp:TextBox id="tbPhone" runat="server" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator2" ControlToValidate="tbPhone" ErrorMessage="请输入电话" Display="Dynamic" runat="server">*</asp:RequiredFieldValidator></asp:TableCell></asp:TableRow>
<asp:TableRow><asp:TableCell>签名</asp:TableCell><asp:TableCell><asp:TextBox id="tbSignature" TextMode="MultiLine" Columns="40" Rows="4" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<p><asp:Button id="Submit" Text="提交" OnClick="Submit_Click" runat="server" /></p>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
