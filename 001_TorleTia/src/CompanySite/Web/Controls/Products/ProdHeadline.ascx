<%@ Control Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.ProductManager.Web.Controls.User.ProdHeadline" %>
<div>
<h2>最新产品</h2>
<asp:Repeater id="ProdDataList" runat="server">
<ItemTemplate><div><a href='ViewProduct.aspx?ProdID=<%# DataBinder.Eval(Container.DataItem, "ProdID") %>'><%# DataBinder.Eval(Container.DataItem, "ProdName") %></a></div></ItemTemplate>
</asp:Repeater>
<a href="ShowProduct.aspx">更多产品</a>
</div>
