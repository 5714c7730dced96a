<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.ProductManager.Web.ViewProduct" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><meta charset="utf-8"><title>产品详细资料</title></head>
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
<table id="tbProduct" runat="server">
<tr><td>产品名称</td><td><%# LbProdName %></td></tr>
<tr><td>产品类别</td><td><%# LbProdCate %></td></tr>
<tr><td>浏览次数</td><td><%# LbClick %></td></tr>
<tr><td>产品说明</td><td><asp:TextBox id="LbProdDesc" TextMode="MultiLine" ReadOnly="true" runat="server" /></td></tr>
<tr><td>产品图片</td><td><img src='<%# PictProdUrl %>' visible='<%# PictProdUrl != "/ProdPic/0" %>' alt="产品图片" runat="server" /></td></tr>
</table>
<p><a href="ShowProduct.aspx">返回产品展示</a></p>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
