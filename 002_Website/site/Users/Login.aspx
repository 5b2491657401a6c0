<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Login" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Login" Src="~/Controls/Login.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= GetBoardTitle() %> - Log In</title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmUsers" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<br />
		<dnf:Error ID="ErrMsg" runat="server" Visible="false" />
		<dnf:Login ID="Logindlg1" runat="server" />
		<br />
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
