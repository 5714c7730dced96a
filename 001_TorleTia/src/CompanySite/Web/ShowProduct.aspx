<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.ProductManager.Web.ShowProduct" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><meta charset="utf-8"><title>产品展示</title></head>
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
<h1>产品展示</h1>
<div>
查找 <asp:TextBox id="TbSearch" runat="server" />
类别 <asp:DropDownList id="DdlCategory" DataTextField="ProdCateName" DataValueField="ProdCateID" runat="server" />
<asp:ImageButton id="BtnSearch" AlternateText="查找" runat="server" />
</div>
<div>
<asp:LinkButton id="FirstPage1" Text="首页" CommandName="FirstPage" OnCommand="ProdGrid_PageChanged" runat="server" />
<asp:LinkButton id="PreviousPage1" Text="上一页" CommandName="PreviousPage" OnCommand="ProdGrid_PageChanged" runat="server" />
<asp:LinkButton id="NextPage1" Text="下一页" CommandName="NextPage" OnCommand="ProdGrid_PageChanged" runat="server" />
<asp:LinkButton id="LastPage1" Text="末页" CommandName="LastPage" OnCommand="ProdGrid_PageChanged" runat="server" />
第 <asp:Label id="PageNumber1" runat="server" /> 页，共 <asp:Label id="TotalPages1" runat="server" /> 页，
共 <asp:Label id="lblTotalCount1" runat="server" /> 个产品
</div>
<asp:DataGrid id="ProdGrid" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:HyperLinkColumn HeaderText="产品名称" DataTextField="ProdName" DataNavigateUrlField="ProdID" DataNavigateUrlFormatString="ViewProduct.aspx?ProdID={0}" />
<asp:BoundColumn HeaderText="类别" DataField="ProdCateName" />
<asp:BoundColumn HeaderText="浏览次数" DataField="Click" />
</Columns>
</asp:DataGrid>
<div>
<asp:LinkButton id="FirstPage" Text="首页" CommandName="FirstPage" OnCommand="ProdGrid_PageChanged" runat="server" />
<asp:LinkButton id="PreviousPage" Text="上一页" CommandName="PreviousPage" OnCommand="ProdGrid_PageChanged" runat="server" />
<asp:LinkButton id="NextPage" Text="下一页" CommandName="NextPage" OnCommand="ProdGrid_PageChanged" runat="server" />
<asp:LinkButton id="LastPage" Text="末页" CommandName="LastPage" OnCommand="ProdGrid_PageChanged" runat="server" />
第 <asp:Label id="PageNumber" runat="server" /> 页，共 <asp:Label id="TotalPages" runat="server" /> 页，
共 <asp:Label id="lblTotalCount" runat="server" /> 个产品
</div>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
