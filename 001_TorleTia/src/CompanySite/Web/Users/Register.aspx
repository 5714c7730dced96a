<%@ Page Language="c#" AutoEventWireup="false" Inherits="TorleTia.WebModules.Accounts.Web.Register" %>
<%@ Register TagPrefix="uc" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><meta charset="utf-8"><title>新用户注册</title></head>
<body>
<form runat="server">
<uc:SiteHeader runat="server" />
<h1>新用户注册</h1>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Label id="CreateError" ForeColor="Red" Visible="false" runat="server" />
<p>用户名 <asp:TextBox id="UserName" runat="server" />
<asp:RequiredFieldValidator id="FirstRequired" ControlToValidate="UserName" ErrorMessage="请输入用户名" Display="Dynamic" runat="server">*</asp:RequiredFieldValidator>
<asp:RegularExpressionValidator id="Regularexpressionvalidator1" ControlToValidate="UserName" ValidationExpression="\S{1,50}" ErrorMessage="用户名不能含空格，最多50个字符" Display="Dynamic" runat="server">*</asp:RegularExpressionValidator></p>
<p>密码 <asp:TextBox id="Password" TextMode="Password" runat="server" />
<asp:RequiredFieldValidator id="PasswordRequired" ControlToValidate="Password" ErrorMessage="请输入密码" Display="Dynamic" runat="server">*</asp:RequiredFieldValidator>
<asp:RegularExpressionValidator id="Regularexpressionvalidator2" ControlToValidate="Password" ValidationExpression="\S{1,50}" ErrorMessage="密码不能含空格，最多50个字符" Display="Dynamic" runat="server">*</asp:RegularExpressionValidator></p>
<p>确认密码 <asp:TextBox id="NewPasswordConfirm" TextMode="Password" runat="server" />
<asp:RequiredFieldValidator id="Requiredfieldvalidator1" ControlToValidate="NewPasswordConfirm" ErrorMessage="请再次输入密码" Display="Dynamic" runat="server">*</asp:RequiredFieldValidator>
<asp:CompareValidator id="AddPasswordsAValidator" ControlToValidate="NewPasswordConfirm" ControlToCompare="Password" ErrorMessage="两次输入的密码不一致" Display="Dynamic" runat="server">*</asp:CompareValidator></p>
<p>电子邮件 <asp:TextBox id="EmailAddress" runat="server" />
<asp:RequiredFieldValidator id="EmailRequired" ControlToValidate="EmailAddress" ErrorMessage="请输入电子邮件" Display="Dynamic" runat="server">*</asp:RequiredFieldValidator>
<asp:RegularExpressionValidator id="EmailAddressRegExp" ControlToValidate="EmailAddress" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="电子邮件格式不正确" Display="Dynamic" runat="server">*</asp:RegularExpressionValidator></p>
<p><asp:Button id="Submit" Text="注册" runat="server" /></p>
<uc:SiteFooter runat="server" />
</form>
</body>
</html>
