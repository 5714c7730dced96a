<%@ Control Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.ProductManager.Web.Controls.User.AdminHeader" %>
<div>产品管理：<a href="/Admin/Products/Cate.aspx">产品类别</a> | <a href="/Admin/Products/Product.aspx">产品</a> | <a href="/ShowProduct.aspx">产品展示</a></div>
