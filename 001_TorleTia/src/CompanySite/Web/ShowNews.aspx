<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.NewsManager.Web.ShowNews" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><meta charset="utf-8"><title>新闻中心</title></head>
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
<h1>新闻中心</h1>
<asp:DataGrid id="NewsGrid" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:TemplateColumn HeaderText="标题">
<ItemTemplate><a href='ViewNews.aspx?NewsID=<%# DataBinder.Eval(Container.DataItem, "NewsID") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a></ItemTemplate>
</asp:TemplateColumn>
<asp:BoundColumn DataField="AddedDate" HeaderText="日期" DataFormatString="{0:yyyy/MM/dd}" />
</Columns>
</asp:DataGrid>
<div>
<asp:LinkButton id="FirstPage" Text="首页" CommandName="FirstPage" OnCommand="NewsGrid_PageChanged" runat="server" />
<asp:LinkButton id="PreviousPage" Text="上一页" CommandName="PreviousPage" OnCommand="NewsGrid_PageChanged" runat="server" />
<asp:LinkButton id="NextPage" Text="下一页" CommandName="NextPage" OnCommand="NewsGrid_PageChanged" runat="server" />
<asp:LinkButton id="LastPage" Text="末页" CommandName="LastPage" OnCommand="NewsGrid_PageChanged" runat="server" />
第 <asp:Label id="PageNumber" runat="server" /> 页，共 <asp:Label id="TotalPages" runat="server" /> 页，
共 <asp:Label id="lblTotalCount" runat="server" /> 条新闻
</div>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
