<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.NewsManager.Web.News" %>
<%@ Register TagPrefix="uc" TagName="AdmHeader" Src="~/Controls/User/AdmHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="AdminHeader" Src="Controls/AdminHeader.ascx" %>
<html>
<head><meta charset="utf-8"><title>新闻管理</title></head>
<body>
<form runat="server" enctype="multipart/form-data">
<uc:AdmHeader runat="server" />
<uc:AdminHeader runat="server" />
<asp:Table id="TableNews1" runat="server">
<asp:TableRow><asp:TableCell>新闻类别
<asp:DropDownList id="CatDropDown" DataTextField="NewsCateName" DataValueField="NewsCateID" AutoPostBack="true"
	OnSelectedIndexChanged="CatDropDown_SelectedIndexChanged" runat="server" />
<asp:RadioButton id="ShowApproved" GroupName="ShowNews" Text="已审核" Checked="true" AutoPostBack="true" OnCheckedChanged="ShowNews_CheckedChanged" runat="server" />
<asp:RadioButton id="ShowPending" GroupName="ShowNews" Text="待审核" AutoPostBack="true" OnCheckedChanged="ShowNews_CheckedChanged" runat="server" />
</asp:TableCell></asp:TableRow>
</asp:Table>
<asp:DataGrid id="NewsGrid" runat="server" AutoGenerateColumns="false" DataKeyField="NewsID"
	AllowPaging="true" PageSize="10" PagerStyle-Mode="NumericPages" AllowSorting="true"
	OnPageIndexChanged="NewsGrid_PageChanged" OnSortCommand="NewsGrid_Sort" OnEditCommand="NewsGrid_Edit"
	OnCancelCommand="NewsGrid_CancelEdit" OnUpdateCommand="NewsGrid_Update" OnDeleteCommand="NewsGrid_Delete"
	OnSelectedIndexChanged="NewsGrid_SelectionChanged">
<Columns>
<asp:BoundColumn DataField="AddedDate" HeaderText="日期" ReadOnly="true" SortExpression="AddedDate" />
<asp:TemplateColumn HeaderText="标题" SortExpression="Title">
<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Title") %></ItemTemplate>
<EditItemTemplate><asp:TextBox id="EditTitle" Text='<%# DataBinder.Eval(Container.DataItem, "Title") %>' runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:TemplateColumn HeaderText="内容">
<ItemTemplate><%# Container.ItemType == ListItemType.SelectedItem ? GetNewsText((int)DataBinder.Eval(Container.DataItem, "NewsID")) : DataBinder.Eval(Container.DataItem, "Body") %></ItemTemplate>
<EditItemTemplate><asp:TextBox id="EditBody" TextMode="MultiLine" Rows="6" Columns="50" Text='<%# GetNewsText((int)DataBinder.Eval(Container.DataItem, "NewsID")) %>' runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:TemplateColumn HeaderText="已审核" SortExpression="Approved">
<ItemTemplate><%# (bool)DataBinder.Eval(Container.DataItem, "Approved") ? "是" : "否" %></ItemTemplate>
<EditItemTemplate><asp:CheckBox id="EditApproved" Checked='<%# DataBinder.Eval(Container.DataItem, "Approved") %>' runat="server" /></EditItemTemplate>
</asp:TemplateColumn>
<asp:BoundColumn DataField="ImageUrl" HeaderText="图片" ReadOnly="true" />
<asp:ButtonColumn CommandName="Select" Text="全文" />
<asp:EditCommandColumn EditText="编辑" UpdateText="保存" CancelText="取消" />
<asp:ButtonColumn CommandName="Delete" Text="删除" />
</Columns>
</asp:DataGrid>
<asp:Table id="TableAddNews" runat="server">
<asp:TableRow id="CreateNewRow"><asp:TableCell><asp:Button id="Create" Text="添加新闻" OnClick="Create_Click" runat="server" /></asp:TableCell>
<asp:TableCell id="AddNewResultCell" /></asp:TableRow>
<asp:TableRow id="AddNewControlsRow" Visible="false"><asp:TableCell>
标题 <asp:TextBox id="NewTitle" runat="server" /><br>
内容 <asp:TextBox id="NewBody" TextMode="MultiLine" Rows="6" Columns="50" runat="server" /><br>
<asp:CheckBox id="NewApproved" Text="已审核" Checked="true" runat="server" /><br>
图片 <input type="file" id="UploadedFile" runat="server"><br>
<asp:LinkButton id="AddNew" Text="保存" OnClick="AddNew_Click" runat="server" />
<asp:LinkButton id="CancelAddNew" Text="取消" CausesValidation="false" OnClick="CancelAddNew_Click" runat="server" />
</asp:TableCell></asp:TableRow>
</asp:Table>
<asp:Label id="AddNewError" ForeColor="Red" Text="添加新闻失败" Visible="false" runat="server" />
</form>
</body>
</html>
