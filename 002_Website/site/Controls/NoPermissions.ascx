<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.NoPermissions" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">No Permission</td>
	</tr>
	<tr>
		<td id="tdPermissionMsg" runat="server" class="BoxStandard" align="center">You do not have permission to view this page.</td>
	</tr>
</table>
