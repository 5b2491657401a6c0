<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.WebForm1" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="BoardStats" Src="~/Controls/BoardStats.ascx" %>
<%@ Register TagPrefix="dnf" TagName="NoPermissions" Src="~/Controls/NoPermissions.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= GetBoardTitle() %></title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
<% if (GetFeedLink().Length > 0) { %>
	<link rel="alternate" type="<%= GetFeedType() %>" title="<%= HttpUtility.HtmlAttributeEncode(GetFeedTitle()) %>" href="<%= GetFeedLink() %>" />
<% } %>
</head>
<body>
	<form id="frmIndex" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<table width="100%" cellpadding="0" cellspacing="0" border="0">
			<tr>
				<td id="tdHeaderSpace" runat="server" height="20">&nbsp;</td>
			</tr>
			<tr>
				<td id="tdCategories" runat="server" valign="top">
					<dnf:NoPermissions ID="Permissions" runat="server" Visible="false" />
					<table id="tblCategories" runat="server" width="100%" cellpadding="0" cellspacing="0" border="0"></table>
				</td>
			</tr>
			<tr>
				<td id="tdFooterSpace" runat="server" height="20">&nbsp;</td>
			</tr>
		</table>
		<dnf:BoardStats ID="boardstats1" runat="server" />
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
