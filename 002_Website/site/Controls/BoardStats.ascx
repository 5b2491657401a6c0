<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.BoardStats" %>
<table id="tblFooter" runat="server" class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Board Statistics</td>
	</tr>
	<tr>
		<td id="tdFooterLeft" runat="server" class="BoxStandard" align="left" valign="top"></td>
		<td id="tdFooterRight" runat="server" class="BoxStandard" align="right" valign="top"></td>
	</tr>
	<tr>
		<td id="tdOnlineUsers" runat="server" class="BoxStandard" colspan="2"></td>
	</tr>
</table>
