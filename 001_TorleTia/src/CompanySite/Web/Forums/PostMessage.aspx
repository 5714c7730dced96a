<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Forums.Web.PostMessage" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<%@ Register TagPrefix="forum" TagName="Header" Src="Controls/Header.ascx" %>
<html>
<head><meta charset="utf-8"><title>发表留言</title></head>
<body>
<form runat="server">
<uc:SiteHeader runat="server" />
<forum:Header id="Header" runat="server" />
<h1><asp:Label id="lbHeader" runat="server" /></h1>
<p><asp:Label id="lbWelcome" runat="server" /></p>
<asp:ValidationSummary runat="server" />
<p>主题 <asp:TextBox id="Subject" Columns="60" runat="server" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" ControlToValidate="Subject" ErrorMessage="请输入主题" Display="Dynamic" runat="server">*</asp:RequiredFieldValidator></p>
<p>内容<br><asp:TextBox id="Message" TextMode="MultiLine" Columns="60" Rows="12" runat="server" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator2" ControlToValidate="Message" ErrorMessage="请输入内容" Display="Dynamic" runat="server">*</asp:RequiredFieldValidator>
<asp:RegularExpressionValidator id="Regularexpressionvalidator3" ControlToValidate="Message" ValidationExpression="[\s\S]{1,4000}" ErrorMessage="内容最多4000个字符" Display="Dynamic" runat="server">*</asp:RegularExpressionValidator></p>
<p><asp:LinkButton id="SubmitMessage" Text="发表" OnClick="SubmitMessage_Click" runat="server" />
<asp:LinkButton id="CancelMessage" Text="取消" OnClick="CancelMessage_Click" CausesValidation="false" runat="server" /></p>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
