<%@ Control Language="c#" AutoEventWireup="false" Inherits="TorleTia.CompanySite.Web.Controls.User.AdmHeader" %>
<div>
后台管理：
<a href="/Admin/Users/Users.aspx">用户</a> |
<a href="/Admin/News/Categories.aspx">新闻类别</a> |
<a href="/Admin/News/News.aspx">新闻</a> |
<a href="/Admin/Products/Cate.aspx">产品类别</a> |
<a href="/Admin/Products/Product.aspx">产品</a> |
<a href="/Index.aspx">返回首页</a>
</div>
<hr>
