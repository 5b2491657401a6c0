<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Profile" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<%@ Register TagPrefix="dnf" TagName="MessageDlg" Src="~/Controls/MessageDlg.ascx" %>
<%@ Register TagPrefix="dnf" TagName="ProfileMenu" Src="~/Users/Controls/ProfileMenu.ascx" %>
<%@ Register TagPrefix="dnf" TagName="ChangeUserName" Src="~/Users/Controls/ChangeUserName.ascx" %>
<%@ Register TagPrefix="dnf" TagName="ChangeSignature" Src="~/Users/Controls/ChangeSignature.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= GetBoardTitle() %> - Profile</title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmUsers" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<br />
		<dnf:Error ID="ErrMsg" runat="server" Visible="false" />
		<dnf:MessageDlg ID="MessageDlg1" runat="server" Visible="false" />
		<dnf:ProfileMenu ID="ProfileMenu1" runat="server" />
		<br />
		<dnf:ChangeUserName ID="ChangeUserName1" runat="server" />
		<br />
		<dnf:ChangeSignature ID="ChangeSignature1" runat="server" />
		<br />
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
