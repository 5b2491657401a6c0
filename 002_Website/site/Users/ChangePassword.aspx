<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.ChangePassword" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<%@ Register TagPrefix="dnf" TagName="ChangePassword" Src="~/Controls/ChangePassword.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= GetBoardTitle() %> - Change Password</title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmUsers" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<br />
		<dnf:Error ID="ErrMsg" runat="server" Visible="false" />
		<dnf:ChangePassword ID="ChangePassword1" runat="server" />
		<br />
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
