<%@ Control Language="c#" AutoEventWireup="false" Inherits="TorleTia.CompanySite.Web.Controls.User.SiteFooter" %>
<hr>
<div>
<asp:Literal id="Literal1" runat="server" />
<asp:HyperLink id="HyperLinkManager" NavigateUrl="/Admin/Products/Product.aspx" Visible="false" runat="server">产品管理</asp:HyperLink>
</div>
