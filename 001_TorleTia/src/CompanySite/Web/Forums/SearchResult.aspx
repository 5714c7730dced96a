<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Forums.Web.SearchResult" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<%@ Register TagPrefix="forum" TagName="Header" Src="Controls/Header.ascx" %>
<html>
<head><meta charset="utf-8"><title>搜索结果</title></head>
<body>
<form runat="server">
<uc:SiteHeader runat="server" />
<forum:Header id="Header" runat="server" />
<p><asp:HyperLink id="NewTopic1" NavigateUrl="PostMessage.aspx?Action=NewTopic&amp;ForumID=" Text="发表新话题" runat="server" />
| <asp:DropDownList id="DdlCategory" runat="server"><asp:ListItem Value="1">客户留言</asp:ListItem></asp:DropDownList>
<asp:TextBox id="SearchKey" runat="server" /> <asp:ImageButton id="btForumSearch" AlternateText="搜索" runat="server" /></p>
<asp:DataGrid id="TopicsGrid" runat="server" AutoGenerateColumns="false" DataKeyField="TopicID" OnDeleteCommand="TopicsGrid_Delete">
<Columns>
<asp:ButtonColumn CommandName="Delete" Text="删除" />
<asp:HyperLinkColumn Text="编辑" DataNavigateUrlField="TopicID" DataNavigateUrlFormatString="PostMessage.aspx?Action=EditTopic&amp;TopicID={0}" />
<asp:TemplateColumn><ItemTemplate><%# StateImg(Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "IsTop")), Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "IsBest")), Convert.ToInt32(DataBinder.Eval(Container.DataItem, "TopicReplies"))) %></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="主题"><ItemTemplate><a href="Topic.aspx?TopicID=<%# DataBinder.Eval(Container.DataItem, "TopicID") %>"><%# ProcessTags(DataBinder.Eval(Container.DataItem, "Subject")) %></a></ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="作者"><ItemTemplate><%# GetAuthorText(DataBinder.Eval(Container.DataItem, "MemberName"), DataBinder.Eval(Container.DataItem, "Email"), DataBinder.Eval(Container.DataItem, "ShowEmail")) %></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="TopicReplies" HeaderText="回复" />
<asp:BoundColumn DataField="Click" HeaderText="点击" />
<asp:BoundColumn DataField="AddedDate" HeaderText="发表时间" DataFormatString="{0:yyyy/MM/dd H:mm}" />
</Columns>
</asp:DataGrid>
<p><asp:LinkButton id="FirstPage" CommandName="FirstPage" OnCommand="TopicsGrid_PageChanged" Text="首页" runat="server" />
<asp:LinkButton id="PreviousPage" CommandName="PreviousPage" OnCommand="TopicsGrid_PageChanged" Text="上一页" runat="server" />
<asp:LinkButton id="NextPage" CommandName="NextPage" OnCommand="TopicsGrid_PageChanged" Text="下一页" runat="server" />
<asp:LinkButton id="LastPage" CommandName="LastPage" OnCommand="TopicsGrid_PageChanged" Text="尾页" runat="server" />
第<asp:Label id="PageNumber" Text="1" runat="server" />页，共<asp:Label id="TotalPages" runat="server" />页</p>
<p><asp:HyperLink id="NewTopic2" Text="发表新话题" runat="server" /></p>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
