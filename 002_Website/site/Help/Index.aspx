<%@ Page Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Help.Index" %>
<%@ Register TagPrefix="dnf" TagName="Header" Src="~/Controls/WebUserControl1.ascx" %>
<%@ Register TagPrefix="dnf" TagName="Footer" Src="~/Controls/Footer.ascx" %>
<%@ Register TagPrefix="help" TagName="HelpHeader" Src="~/Help/Controls/HelpHeader.ascx" %>
<%@ Register TagPrefix="help" TagName="HelpTextFormatting" Src="~/Help/Controls/HelpTextFormatting.ascx" %>
<%@ Register TagPrefix="help" TagName="LinksandImages" Src="~/Help/Controls/LinksandImages.ascx" %>
<%@ Register TagPrefix="help" TagName="Quotes" Src="~/Help/Controls/Quotes.ascx" %>
<%@ Register TagPrefix="help" TagName="Code" Src="~/Help/Controls/Code.ascx" %>
<%@ Register TagPrefix="help" TagName="NestedTags" Src="~/Help/Controls/NestedTags.ascx" %>
<%@ Register TagPrefix="help" TagName="Smilies" Src="~/Help/Controls/Smilies.ascx" %>
<!DOCTYPE html>
<html>
<head>
	<title><%= HttpUtility.HtmlEncode(GetBoardTitle() + " - Help") %></title>
	<link rel="stylesheet" type="text/css" href="/Styles/Default.css" />
	<link rel="icon" href="/favicon.ico" />
</head>
<body>
	<form id="frmHelp" runat="server">
		<dnf:Header ID="Header1" runat="server" />
		<table width="100%" cellpadding="0" cellspacing="0" border="0">
			<tr>
				<td id="tdHeaderSpace" runat="server" height="20">&nbsp;</td>
			</tr>
			<tr>
				<td id="tdCategories" runat="server" valign="top">
					<help:HelpHeader ID="HelpHeader1" runat="server" />
					<help:HelpTextFormatting ID="HelpTextFormatting1" runat="server" />
					<help:LinksandImages ID="LinksandImages1" runat="server" />
					<help:Quotes ID="Quotes1" runat="server" />
					<help:Code ID="Code1" runat="server" />
					<help:NestedTags ID="NestedTags1" runat="server" />
					<help:Smilies ID="Smilies1" runat="server" />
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
