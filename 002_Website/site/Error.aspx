<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.ErrorPage" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= HttpUtility.HtmlEncode(SyleLix.WebSite.Global.Title) %> - Error</title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmError" runat="server">
		<table class="Header" width="100%" cellpadding="0" cellspacing="0" border="0">
			<tr>
				<td class="BoardTitle"><%= HttpUtility.HtmlEncode(SyleLix.WebSite.Global.Title) %></td>
			</tr>
			<tr>
				<td class="Menu">&nbsp;&nbsp;<a href="/Index.aspx">Index</a></td>
			</tr>
		</table>
		<br />
		<dnf:Error ID="Error1" runat="server" />
	</form>
</body>
</html>
