<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.CompanySite.Web.ContactUs" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><meta charset="utf-8"><title>联系我们</title></head>
<body>
<form runat="server">
<uc:SiteHeader runat="server" />
<div>
用户名 <asp:TextBox id="UserName" runat="server" />
密码 <asp:TextBox id="Password" TextMode="Password" runat="server" />
<asp:ImageButton id="btn_login" AlternateText="登录" runat="server" />
<asp:ImageButton id="btn_register" AlternateText="注册" runat="server" />
<asp:Label id="lbMessage" ForeColor="Red" Visible="false" runat="server" />
</div>
<h1>联系我们</h1>
<p>网址：<asp:Literal id="UrlLiteral" runat="server" /></p>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
