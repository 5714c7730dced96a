<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.NewsManager.Web.Categories" %>
<%@ Register TagPrefix="uc" TagName="AdmHeader" Src="~/Controls/User/AdmHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="AdminHeader" Src="Controls/AdminHeader.ascx" %>
<html>
<head><meta charset="utf-8"><title>新闻类别</title></head>
<body>
<form runat="server">
<uc:AdmHeader runat="server" />
<uc:AdminHeader runat="server" />
<asp:DataGrid id="CatGrid" runat="server" AutoGenerateColumns="false" DataKeyField="NewsCateID" AllowSorting="true"
	OnSortCommand="CatGrid_Sort" OnEditCommand="CatGrid_Edit" OnCancelCommand="CatGrid_CancelEdit"
	OnUpdateCommand="CatGrid_Update" OnDeleteCommand="CatGrid_Delete">
<Columns>
<asp:BoundColumn DataField="NewsCateID" HeaderText="编号" ReadOnly="true" SortExpression="NewsCateID" />
<asp:TemplateColumn HeaderText="类别名称" SortExpression="NewsCateName">
<ItemTemplate><a href='News.aspx?NewsCateID=<%# DataBinder.Eval(Container.DataItem, "NewsCateID") %>'><%# DataBinder.Eval(Container.DataItem, "NewsCateName") %></a></ItemTemplate>
<EditItemTemplate><asp:TextBox id="EditCatName" Text='<%# DataBinder.Eval(Container.DataItem, "NewsCateName") %>' runat="server" />
<asp:RequiredFieldValidator id="ValidateEditName" ControlToValidate="EditCatName" ErrorMessage="请输入类别名称" runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:EditCommandColumn EditText="编辑" UpdateText="保存" CancelText="取消" />
<asp:ButtonColumn CommandName="Delete" Text="删除" />
</Columns>
</asp:DataGrid>
<asp:Table id="TableNewCategory" runat="server">
<asp:TableRow id="CreateNewRow"><asp:TableCell><asp:Button id="Create" Text="添加类别" OnClick="Create_Click" runat="server" /></asp:TableCell></asp:TableRow>
<asp:TableRow id="AddNewControlsRow" Visible="false"><asp:TableCell>类别名称 <asp:TextBox id="NewCatName" runat="server" />
<asp:RequiredFieldValidator id="ValidateNewName" ControlToValidate="NewCatName" ErrorMessage="请输入类别名称" runat="server" />
<asp:LinkButton id="AddNew" Text="保存" OnClick="AddNew_Click" runat="server" />
<asp:LinkButton id="CancelAddNew" Text="取消" CausesValidation="false" OnClick="CancelAddNew_Click" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Label id="AddNewError" ForeColor="Red" Text="添加类别失败" Visible="false" runat="server" />
</form>
</body>
</html>
