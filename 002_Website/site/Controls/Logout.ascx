<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.Logout" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">Log Out</td>
	</tr>
	<tr>
		<td class="BoxStandard">Do you want to log out?</td>
	</tr>
	<tr>
		<td class="BoxStandard">
			<asp:Button ID="btnLogout" runat="server" Text="Log Out" />
			<asp:Button ID="btnCancel" runat="server" Text="Cancel" />
		</td>
	</tr>
</table>
