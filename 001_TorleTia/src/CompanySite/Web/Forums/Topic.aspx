<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Forums.Web.Topic" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<%@ Register TagPrefix="forum" TagName="Header" Src="Controls/Header.ascx" %>
<html>
<head><meta charset="utf-8"><title><asp:Literal id="lPostTitle" runat="server" /></title></head>
<body>
<form runat="server">
<uc:SiteHeader runat="server" />
<forum:Header id="Header" runat="server" />
<p><asp:HyperLink id="NewTopic1" NavigateUrl="PostMessage.aspx?Action=NewTopic&amp;ForumID=" Text="发表新话题" runat="server" />
| <asp:HyperLink id="NewReply1" NavigateUrl="PostMessage.aspx?Action=NewReply&amp;TopicID=" Text="回复" runat="server" /></p>
<table id="TitleTable" runat="server">
<tr><td><h1><%# TopicSubject %></h1></td></tr>
</table>
<table id="TopicTable" runat="server">
<tr><td>作者：<%# TopicAuthor %></td><td>发表时间：<%# TopicDate %></td></tr>
<tr><td colspan="2"><asp:Label id="TopicMessage" runat="server" /></td></tr>
<tr><td colspan="2">签名：<%# TopicSignature %></td></tr>
<tr><td colspan="2"><asp:HyperLink id="EditTopic" Text="编辑话题" runat="server" />
<asp:LinkButton id="DeleteTopic" Text="删除话题" CausesValidation="false" runat="server" /></td></tr>
</table>
<asp:DataList id="DataListReply" DataKeyField="ReplyID" runat="server">
<ItemTemplate>
<hr>
<p><b><%# ProcessTags(DataBinder.Eval(Container.DataItem, "Subject")) %></b></p>
<p>作者：<%# GetAuthorText(DataBinder.Eval(Container.DataItem, "MemberName"), DataBinder.Eval(Container.DataItem, "Email"), DataBinder.Eval(Container.DataItem, "ShowEmail")) %>
发表时间：<%# DataBinder.Eval(Container.DataItem, "AddedDate", "{0:yyyy/MM/dd H:mm:ss}") %></p>
<p><%# ProcessLink(DataBinder.Eval(Container.DataItem, "Message")) %></p>
<p>签名：<%# DataBinder.Eval(Container.DataItem, "Signature") %></p>
<p><asp:HyperLink Text="编辑回复" Visible="<%# CanModerateForums %>" NavigateUrl='<%# "PostMessage.aspx?Action=EditReply&ReplyID=" + DataBinder.Eval(Container.DataItem, "ReplyID") + "&TopicID=" + DataBinder.Eval(Container.DataItem, "TopicID") %>' runat="server" />
<asp:LinkButton CommandName="Delete" Text="删除回复" Visible="<%# CanModerateForums %>" CausesValidation="false" runat="server" /></p>
</ItemTemplate>
</asp:DataList>
<p><asp:Literal id="ldPostTitle" runat="server" /> |
<asp:HyperLink id="NewTopic2" Text="发表新话题" runat="server" />
| <asp:HyperLink id="NewReply2" Text="回复" runat="server" />
| <a href="Forum.aspx?ForumID=1"><asp:Literal id="lkPostTitle" runat="server" />：返回论坛</a></p>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
