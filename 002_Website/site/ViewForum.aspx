<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.ViewForum" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="NoPermissions" Src="~/Controls/NoPermissions.ascx" %>
<%@ Register TagPrefix="dnf" TagName="TopicHeader" Src="~/Controls/TopicHeader.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= HttpUtility.HtmlEncode(GetBoardTitle() + " - " + GetForumTitle()) %></title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmViewForum" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<dnf:NoPermissions ID="Permissions" runat="server" Visible="false" />
		<table id="tblCategories" runat="server" visible="false" width="100%" cellpadding="0" cellspacing="0" border="0">
			<tr>
				<td id="tdHeaderSpace" runat="server" height="20">&nbsp;</td>
			</tr>
			<tr>
				<td><dnf:TopicHeader ID="TopicHeader1" runat="server" /></td>
			</tr>
			<tr>
				<td id="tdTopics" runat="server" valign="top"></td>
			</tr>
			<tr>
				<td id="tdFooterSpace" runat="server" height="20">&nbsp;</td>
			</tr>
		</table>
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
