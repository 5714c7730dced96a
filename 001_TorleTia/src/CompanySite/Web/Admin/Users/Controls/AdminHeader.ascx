<%@ Control Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Accounts.Web.Controls.User.AdminHeader" %>
<div>用户管理：<a href="/Admin/Users/Users.aspx">所有用户</a></div>
