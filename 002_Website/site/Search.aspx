<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Search" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<%@ Register TagPrefix="dnf" TagName="SearchOptions" Src="~/Controls/SearchOptions.ascx" %>
<%@ Register TagPrefix="dnf" TagName="SearchNoResults" Src="~/Controls/SearchNoResults.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= HttpUtility.HtmlEncode(GetBoardTitle() + " - Search") %></title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmSearch" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<table width="100%" cellpadding="0" cellspacing="0" border="0">
			<tr>
				<td id="tdHeaderSpace" runat="server" height="20">&nbsp;</td>
			</tr>
			<tr>
				<td id="tdPosts" runat="server" valign="top">
					<dnf:SearchOptions ID="SearchOptions1" runat="server" />
					<br />
					<dnf:Error ID="Error1" runat="server" />
					<dnf:SearchNoResults ID="SearchNoResults1" runat="server" />
					<table id="tblResults" runat="server" width="100%" cellpadding="0" cellspacing="0" border="0"></table>
				</td>
			</tr>
			<tr>
				<td id="tdFooterSpace" runat="server" height="20">&nbsp;</td>
			</tr>
		</table>
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
