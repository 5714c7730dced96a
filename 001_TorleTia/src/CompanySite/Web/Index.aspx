<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.CompanySite.Web.Index" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<%@ Register TagPrefix="uc" TagName="NewsHeadlines" Src="~/Controls/News/NewsHeadlines.ascx" %>
<%@ Register TagPrefix="uc" TagName="ProdHeadline" Src="~/Controls/Products/ProdHeadline.ascx" %>
<html>
<head><meta charset="utf-8"><title>首页</title></head>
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
<h1>首页</h1>
<p>欢迎访问本公司网站。</p>
<uc:NewsHeadlines runat="server" />
<uc:ProdHeadline runat="server" />
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
