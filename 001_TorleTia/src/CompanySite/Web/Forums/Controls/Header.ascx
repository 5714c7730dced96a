<%@ Control Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Forums.Web.Controls.User.Header" %>
<div>
<asp:HyperLink id="LinkToCategories" NavigateUrl="~/Forums/Forum.aspx?ForumID=1" Text="论坛" runat="server" />
&gt; <asp:HyperLink id="LinkToForum" runat="server" />
&gt; <asp:HyperLink id="LinkToTopic" runat="server" />
| <a href="MyProfile.aspx"><asp:Label id="LinkToProfileText" runat="server" /></a>
</div>
