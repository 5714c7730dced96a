<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Accounts.Web.Login" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><meta charset="utf-8"><title>用户登录</title></head>
<body>
<form runat="server">
<uc:SiteHeader runat="server" />
<h1>用户登录</h1>
<p><asp:Label id="lbMessage" runat="server" /></p>
<p>用户名 <asp:TextBox id="UserName" runat="server" />
<asp:RequiredFieldValidator id="UserNameRequired" ControlToValidate="UserName" ErrorMessage="请输入用户名" Display="Dynamic" runat="server" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator1" ControlToValidate="UserName" ValidationExpression="\S{1,50}" ErrorMessage="用户名不能含空格，最多50个字符" Display="Dynamic" runat="server" /></p>
<p>密码 <asp:TextBox id="Password" TextMode="Password" runat="server" />
<asp:RequiredFieldValidator id="PasswordRequired" ControlToValidate="Password" ErrorMessage="请输入密码" Display="Dynamic" runat="server" />
<asp:RegularExpressionValidator id="Regularexpressionvalidator2" ControlToValidate="Password" ValidationExpression="\S{1,50}" ErrorMessage="密码不能含空格，最多50个字符" Display="Dynamic" runat="server" /></p>
<p><asp:Button id="Submit" Text="登录" runat="server" /> <a href="Register.aspx">注册新用户</a></p>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
