<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.WebUserControl1" %>
<table id="tblHeader" runat="server" class="Header" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td id="tdTitle" runat="server" class="BoardTitle"></td>
		<td id="tdFeedIcon" runat="server" align="right" width="30"></td>
	</tr>
	<tr>
		<td id="tdMenu" runat="server" class="Menu"></td>
		<td class="Menu" align="right"><a href="/Help/Index.aspx">Help</a>&nbsp;&nbsp;</td>
	</tr>
</table>
<table id="Table1" runat="server" class="Footer" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td id="tdFooterLeft" runat="server" align="left" valign="top"></td>
		<td id="tdFooterRight" runat="server" align="right" valign="top"></td>
	</tr>
</table>
<table id="tblAnnouncement" runat="server" class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td id="Td1" runat="server" class="BoxHeader">Announcement</td>
	</tr>
	<tr>
		<td id="tblAnnouncementCell" runat="server" class="BoxStandard"></td>
	</tr>
</table>
<table id="tblAnnounceSpacer" runat="server" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td height="8"></td>
	</tr>
</table>
