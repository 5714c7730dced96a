<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.NewsManager.Web.ViewNews" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><meta charset="utf-8"><title>新闻</title></head>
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
<table id="tbNews" runat="server">
<tr><td><h1><%# Title %></h1></td></tr>
<tr><td><%# AddedDate %></td></tr>
<tr><td><asp:Image id="NewsImg" Visible="false" runat="server" /></td></tr>
<tr><td><asp:TextBox id="Body" TextMode="MultiLine" ReadOnly="true" Rows="15" Columns="60" runat="server" /></td></tr>
</table>
<div><a href="ShowNews.aspx">返回新闻列表</a></div>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
