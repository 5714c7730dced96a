<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Accounts.Web.Users" %>
<%@ Register TagPrefix="uc" TagName="AdmHeader" Src="~/Controls/User/AdmHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="AdminHeader" Src="Controls/AdminHeader.ascx" %>
<html>
<head><meta charset="utf-8"><title>用户管理</title></head>
<body>
<form runat="server">
<uc:AdmHeader runat="server" />
<uc:AdminHeader runat="server" />
<asp:Table id="TableUsers" runat="server">
<asp:TableRow><asp:TableCell>用户名或电子邮件 <asp:TextBox id="TbUsers" runat="server" />
<asp:Button id="BtnSearch" Text="查找" runat="server" /></asp:TableCell></asp:TableRow>
</asp:Table>
<asp:DataGrid id="UserGrid" runat="server" AutoGenerateColumns="false" DataKeyField="UserID"
	AllowPaging="true" PageSize="20" AllowSorting="true"
	OnPageIndexChanged="UserGrid_PageChanged" OnSortCommand="UserGrid_Sort" OnEditCommand="UserGrid_Edit"
	OnCancelCommand="UserGrid_CancelEdit" OnUpdateCommand="UserGrid_Update">
<Columns>
<asp:BoundColumn DataField="UserID" HeaderText="编号" ReadOnly="true" SortExpression="UserID" />
<asp:TemplateColumn HeaderText="用户名" SortExpression="UserName">
<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "UserName") %></ItemTemplate>
<EditItemTemplate><asp:TextBox id="EditUserName" Text='<%# DataBinder.Eval(Container.DataItem, "UserName") %>' runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:TemplateColumn HeaderText="密码">
<EditItemTemplate><asp:TextBox id="EditPassword" Text='<%# DataBinder.Eval(Container.DataItem, "Password") %>' runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:BoundColumn DataField="EmailAddress" HeaderText="电子邮件" ReadOnly="true" SortExpression="EmailAddress" />
<asp:EditCommandColumn EditText="编辑" UpdateText="保存" CancelText="取消" />
</Columns>
</asp:DataGrid>
</form>
</body>
</html>
