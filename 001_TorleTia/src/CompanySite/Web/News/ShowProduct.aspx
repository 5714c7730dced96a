<%@ Page Language="c#" AutoEventWireup="false" Inherits="CompanySite.News.ShowProduct" %>
<html>
<head><meta charset="utf-8"><title>产品展示</title></head>
<body>
<h1>产品展示</h1>
<p><a href="/ShowProduct.aspx">查看全部产品</a></p>
</body>
</html>
