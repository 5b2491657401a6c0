<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.ChangePassword" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Change Password</td>
	</tr>
	<tr>
		<td id="Td1" runat="server" class="BoxStandard">New password</td>
		<td id="Td2" runat="server" class="BoxStandard"><input type="password" id="edtNewPassword" runat="server" /></td>
	</tr>
	<tr>
		<td id="Td3" runat="server" class="BoxStandard">Confirm new password</td>
		<td id="Td4" runat="server" class="BoxStandard"><input type="password" id="edtConfirmNewPassword" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard" colspan="2"><asp:Button ID="btnChangePassword" runat="server" Text="Change Password" /></td>
	</tr>
</table>
