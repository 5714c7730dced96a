<%@ Application Inherits="TorleTia.CompanySite.Web.Global" %>
