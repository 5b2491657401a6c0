<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.Error" %>
<table id="tblError" runat="server" class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">Error</td>
	</tr>
	<tr>
		<td id="tdErrorMessage" runat="server" class="BoxStandard"></td>
	</tr>
</table>
