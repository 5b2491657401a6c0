<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.EditRanks" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="AdminMenu" Src="~/Admin/Controls/AdminMenu.ascx" %>
<%@ Register TagPrefix="admin" TagName="ListRanks" Src="~/Admin/Controls/ListRanks.ascx" %>
<%@ Register TagPrefix="admin" TagName="CreateRank" Src="~/Admin/Controls/CreateRank.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= HttpUtility.HtmlEncode(SyleLix.WebSite.Global.Title) %> - Administration - Ranks</title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmAdmin" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<table width="100%" cellpadding="0" cellspacing="0" border="0">
			<tr>
				<td id="tdHeaderSpace" runat="server" colspan="2" height="20">&nbsp;</td>
			</tr>
			<tr>
				<td class="AdminMenuCell" valign="top" width="180">
					<dnf:AdminMenu ID="AdminMenu1" runat="server" />
				</td>
				<td valign="top">
					<dnf:Error ID="Error1" runat="server" />
					<admin:ListRanks ID="List1" runat="server" />
					<br />
					<admin:CreateRank ID="Create1" runat="server" />
					<br />
				</td>
			</tr>
			<tr>
				<td id="tdFooterSpace" runat="server" colspan="2" height="20">&nbsp;</td>
			</tr>
		</table>
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
