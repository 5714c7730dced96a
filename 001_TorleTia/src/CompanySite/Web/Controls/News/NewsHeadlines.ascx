<%@ Control Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.NewsManager.Web.Controls.User.NewsHeadlines" %>
<h3>最新新闻</h3>
<asp:Repeater id="NewsDataList" runat="server">
<ItemTemplate><div><a href='/ViewNews.aspx?NewsID=<%# DataBinder.Eval(Container.DataItem, "NewsID") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a>
<%# DataBinder.Eval(Container.DataItem, "AddedDate", "{0:yyyy/MM/dd}") %></div></ItemTemplate>
</asp:Repeater>
<div><a href="/ShowNews.aspx">更多新闻</a></div>
