<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.ManageTopic" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<%@ Register TagPrefix="dnf" TagName="TopicManagement" Src="~/Controls/TopicManagement.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= HttpUtility.HtmlEncode(GetBoardTitle() + " - Manage Topic: " + GetTopicTitle()) %></title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmManageTopic" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<table id="tblCategories" runat="server" width="100%" cellpadding="0" cellspacing="0" border="0">
			<tr>
				<td id="tdHeaderSpace" runat="server" height="20">&nbsp;</td>
			</tr>
			<tr>
				<td id="tdTopics" runat="server" valign="top">
					<dnf:Error ID="Error1" runat="server" />
					<dnf:TopicManagement ID="TopicManagement1" runat="server" />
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
