<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Logout" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Logout" Src="~/Controls/Logout.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= GetBoardTitle() %> - Log Out</title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmUsers" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<br />
		<dnf:Error ID="ErrMsg" runat="server" Visible="false" />
		<dnf:Logout ID="Logout1" runat="server" />
		<br />
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
