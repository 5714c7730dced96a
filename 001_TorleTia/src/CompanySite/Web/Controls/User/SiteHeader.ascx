<%@ Control Language="c#" AutoEventWireup="false" Inherits="TorleTia.CompanySite.Web.Controls.User.SiteHeader" %>
<div>
<a href="<%= GetAuthStatus() %>Index.aspx">首页</a> |
<a href="<%= GetAuthStatus() %>AboutUs.aspx">关于我们</a> |
<a href="<%= GetAuthStatus() %>ShowNews.aspx">新闻</a> |
<a href="<%= GetAuthStatus() %>ShowProduct.aspx">产品</a> |
<a href="<%= GetAuthStatus() %>Forums/Forum.aspx">论坛</a> |
<a href="<%= GetAuthStatus() %>Link.aspx">友情链接</a> |
<a href="<%= GetAuthStatus() %>ContactUs.aspx">联系我们</a> |
<a href="<%= GetAuthStatus() %>Sitemap.aspx">网站地图</a>
</div>
<hr>
