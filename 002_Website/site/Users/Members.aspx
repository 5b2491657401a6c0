<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Members" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<%@ Register TagPrefix="dnf" TagName="UserSearch" Src="~/Users/Controls/UserSearch.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= GetBoardTitle() %> - Members</title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmUsers" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<br />
		<dnf:Error ID="ErrMsg" runat="server" Visible="false" />
		<dnf:UserSearch ID="UserSearch1" runat="server" />
		<br />
		<table id="tblMembers" runat="server" class="Block" width="100%" cellpadding="0" cellspacing="0" border="0"></table>
		<br />
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
