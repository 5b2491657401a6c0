<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.ViewTopic" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="NoPermissions" Src="~/Controls/NoPermissions.ascx" %>
<%@ Register TagPrefix="dnf" TagName="PostHeader" Src="~/Controls/PostHeader.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= HttpUtility.HtmlEncode(GetBoardTitle() + " - " + GetTopicTitle()) %></title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmViewTopic" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<dnf:NoPermissions ID="Permissions" runat="server" Visible="false" />
		<dnf:PostHeader ID="PostHeader1" runat="server" Visible="false" />
		<table width="100%" cellpadding="0" cellspacing="0" border="0">
			<tr>
				<td id="tdHeaderSpace" runat="server" height="20">&nbsp;</td>
			</tr>
			<tr>
				<td id="tdPosts" runat="server" valign="top">
					<table id="tblPosts" runat="server" width="100%" cellpadding="0" cellspacing="0" border="0"></table>
				</td>
			</tr>
			<tr>
				<td id="tdFooterSpace" runat="server" height="20">&nbsp;</td>
			</tr>
		</table>
		<dnf:PostHeader ID="PostHeader2" runat="server" Visible="false" />
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
