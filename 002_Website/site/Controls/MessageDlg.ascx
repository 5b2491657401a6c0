<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.MessageDlg" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td id="tdTitle" runat="server" class="BoxHeader"></td>
	</tr>
	<tr>
		<td id="tdMsg" runat="server" class="BoxStandard"></td>
	</tr>
</table>
