<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.CompanySite.Web.Sitemap" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><meta charset="utf-8"><title>网站地图</title></head>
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
<h1>网站地图</h1>
<ul>
<li><a href="Index.aspx">首页</a></li>
<li><a href="AboutUs.aspx">关于我们</a></li>
<li><a href="ShowNews.aspx">新闻</a></li>
<li><a href="ShowProduct.aspx">产品</a></li>
<li><a href="Forums/Forum.aspx">论坛</a></li>
<li><a href="Link.aspx">友情链接</a></li>
<li><a href="ContactUs.aspx">联系我们</a></li>
<li><a href="Users/Register.aspx">注册</a></li>
</ul>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
