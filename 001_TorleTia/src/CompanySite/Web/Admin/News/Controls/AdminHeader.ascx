<%@ Control Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.NewsManager.Web.Controls.User.AdminHeader" %>
<div>新闻管理：<a href="/Admin/News/Categories.aspx">新闻类别</a> | <a href="/Admin/News/News.aspx">新闻</a> | <a href="/ShowNews.aspx">新闻中心</a></div>
