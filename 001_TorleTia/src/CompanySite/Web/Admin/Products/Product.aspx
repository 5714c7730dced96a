<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.ProductManager.Web.Product" %>
<%@ Register TagPrefix="uc" TagName="AdmHeader" Src="~/Controls/User/AdmHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="AdminHeader" Src="Controls/AdminHeader.ascx" %>
<html>
<head><meta charset="utf-8"><title>产品</title></head>
<body>
<form enctype="multipart/form-data" runat="server">
<uc:AdmHeader runat="server" />
<uc:AdminHeader runat="server" />
<asp:Table id="TableProduct" runat="server">
<asp:TableRow><asp:TableCell>产品类别 <asp:DropDownList id="CatDropDown" DataTextField="ProdCateName" DataValueField="ProdCateID"
	AutoPostBack="true" OnSelectedIndexChanged="CatDropDown_SelectedIndexChanged" runat="server" />
查找产品 <asp:TextBox id="ProdSearchStr" runat="server" />
<asp:Button id="BtnSearch" Text="查找" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Table id="TableAddNews" runat="server">
<asp:TableRow id="CreateNewRow" runat="server"><asp:TableCell><asp:Button id="Create" Text="新增产品" OnClick="Create_Click" runat="server" /></asp:TableCell>
<asp:TableCell id="AddNewResultCell" runat="server"><a href="/ShowProduct.aspx">查看产品展示</a></asp:TableCell></asp:TableRow>
<asp:TableRow id="AddNewControlsRow" Visible="false" runat="server"><asp:TableCell>产品名称 <asp:TextBox id="NewProdName" runat="server" /><br>
产品说明 <asp:TextBox id="NewProdDesc" TextMode="MultiLine" runat="server" /><br>
产品图片 <input type="file" id="UploadedFile1" runat="server" /><br>
<asp:Button id="AddNew" Text="添加" OnClick="AddNew_Click" runat="server" />
<asp:Button id="CancelAddNew" Text="取消" OnClick="CancelAddNew_Click" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Label id="AddNewError" ForeColor="Red" EnableViewState="false" runat="server" />
<asp:DataGrid id="ProdGrid" runat="server" AutoGenerateColumns="false" DataKeyField="ProdID"
	AllowPaging="true" PageSize="10" AllowSorting="true" PagerStyle-Mode="NumericPages"
	OnSortCommand="ProdGrid_Sort" OnEditCommand="ProdGrid_Edit" OnCancelCommand="ProdGrid_CancelEdit"
	OnUpdateCommand="ProdGrid_Update" OnDeleteCommand="ProdGrid_Delete">
<Columns>
<asp:BoundColumn DataField="ProdID" HeaderText="编号" ReadOnly="true" SortExpression="ProdID" />
<asp:TemplateColumn HeaderText="产品名称" SortExpression="ProdName">
<ItemTemplate><a href='/ViewProduct.aspx?ProdID=<%# DataBinder.Eval(Container.DataItem, "ProdID") %>'><%# DataBinder.Eval(Container.DataItem, "ProdName") %></a></ItemTemplate>
<EditItemTemplate><asp:TextBox id="EditProdName" Text='<%# DataBinder.Eval(Container.DataItem, "ProdName") %>' runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:TemplateColumn HeaderText="产品说明">
<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "ProdDesc") %></ItemTemplate>
<EditItemTemplate><asp:TextBox id="EditProdDesc" TextMode="MultiLine" Text='<%# DataBinder.Eval(Container.DataItem, "ProdDesc") %>' runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:TemplateColumn HeaderText="产品类别" SortExpression="ProdCateName">
<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "ProdCateName") %></ItemTemplate>
<EditItemTemplate><asp:DropDownList id="EditProdCate" runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:TemplateColumn HeaderText="产品图片">
<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "PictUrl") %></ItemTemplate>
<EditItemTemplate><input type="file" id="UploadedFile3" runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:BoundColumn DataField="Click" HeaderText="浏览次数" ReadOnly="true" SortExpression="Click" />
<asp:EditCommandColumn EditText="编辑" UpdateText="保存" CancelText="取消" />
<asp:ButtonColumn CommandName="Delete" Text="删除" />
</Columns>
</asp:DataGrid>
</form>
</body>
</html>
