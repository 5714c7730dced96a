<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Accounts.Web.RegistOK" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><meta charset="utf-8"><title>注册成功</title></head>
<body>
<form runat="server">
<uc:SiteHeader runat="server" />
<h1>注册成功</h1>
<p>你已注册成功并已登录。现在可以填写论坛的会员资料。</p>
<p><asp:Button id="ReSubmit" Text="填写会员资料" runat="server" /></p>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
