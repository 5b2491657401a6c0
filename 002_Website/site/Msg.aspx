<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Msg" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="MessageDlg" Src="~/Controls/MessageDlg.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= HttpUtility.HtmlEncode(GetBoardTitle() + " - " + GetMsgTitle()) %></title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmMsg" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<table width="100%" cellpadding="0" cellspacing="0" border="0">
			<tr>
				<td id="tdHeaderSpace" runat="server" height="20">&nbsp;</td>
			</tr>
			<tr>
				<td id="tdCategories" runat="server" valign="top">
					<dnf:MessageDlg ID="MessageDlg1" runat="server" />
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
