<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.ProductManager.Web.Categories" %>
<%@ Register TagPrefix="uc" TagName="AdmHeader" Src="~/Controls/User/AdmHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="AdminHeader" Src="Controls/AdminHeader.ascx" %>
<html>
<head><meta charset="utf-8"><title>产品类别</title></head>
<body>
<form runat="server">
<uc:AdmHeader runat="server" />
<uc:AdminHeader runat="server" />
<asp:DataGrid id="ProdCatGrid" runat="server" AutoGenerateColumns="false" DataKeyField="ProdCateID" AllowSorting="true"
	OnSortCommand="ProdCatGrid_Sort" OnEditCommand="ProdCatGrid_Edit" OnCancelCommand="ProdCatGrid_CancelEdit"
	OnUpdateCommand="ProdCatGrid_Update" OnDeleteCommand="ProdCatGrid_Delete">
<Columns>
<asp:BoundColumn DataField="ProdCateID" HeaderText="编号" ReadOnly="true" SortExpression="ProdCateID" />
<asp:TemplateColumn HeaderText="类别名称" SortExpression="ProdCateName">
<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "ProdCateName") %></ItemTemplate>
<EditItemTemplate><asp:TextBox id="EditCatName" Text='<%# DataBinder.Eval(Container.DataItem, "ProdCateName") %>' runat="server" />
<asp:RequiredFieldValidator id="ValidateEditName" ControlToValidate="EditCatName" ErrorMessage="请输入类别名称" runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:EditCommandColumn EditText="编辑" UpdateText="保存" CancelText="取消" />
<asp:ButtonColumn CommandName="Delete" Text="删除" />
</Columns>
</asp:DataGrid>
<asp:Label id="AddNewError" Text="添加类别失败" ForeColor="Red" Visible="false" runat="server" />
<asp:Table id="TableProdCategory" runat="server">
<asp:TableRow id="CreateNewRow" runat="server"><asp:TableCell><asp:Button id="Create" Text="新增类别" OnClick="Create_Click" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow id="AddNewControlsRow" Visible="false" runat="server"><asp:TableCell>类别名称 <asp:TextBox id="NewCatName" runat="server" />
<asp:RequiredFieldValidator id="ValidateNewName" ControlToValidate="NewCatName" ErrorMessage="请输入类别名称" runat="server" />
<asp:TextBox id="NewEngName" Visible="false" runat="server" />
<asp:LinkButton id="AddNew" Text="添加" OnClick="AddNew_Click" runat="server" />
<asp:LinkButton id="CancelAddNew" Text="取消" CausesValidation="false" OnClick="CancelAddNew_Click" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
</form>
</body>
</html>
