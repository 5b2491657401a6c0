<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Classes.BaseWebForm" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="NoPermissions" Src="~/Controls/NoPermissions.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= GetBoardTitle() %> - Banned</title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmUsers" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<br />
		<dnf:NoPermissions ID="Permissions" runat="server" Message="You have been banned from this board." />
		<br />
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
