<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.DeletePost" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Error" Src="~/Controls/Error.ascx" %>
<%@ Register TagPrefix="dnf" TagName="PostDelete" Src="~/Controls/PostDelete.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= HttpUtility.HtmlEncode(GetBoardTitle() + " - Delete Post") %></title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmDeletePost" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<br />
		<dnf:Error ID="Error1" runat="server" Visible="false" />
		<dnf:PostDelete ID="PostDelete1" runat="server" />
		<br />
		<dnf:Footer ID="Footer1" runat="server" />
	</form>
</body>
</html>
