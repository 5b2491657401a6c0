<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.ForgottenPassword" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Forgotten Password</td>
	</tr>
	<tr>
		<td id="tdEmail" runat="server" class="BoxStandard">E-mail address</td>
		<td id="tdEMailInput" runat="server" class="BoxStandard"><input type="text" id="edtEMail" runat="server" /></td>
	</tr>
	<tr>
		<td id="tdReminderSent" runat="server" class="BoxStandard" colspan="2">A reminder with a new password has been sent to your e-mail address.</td>
	</tr>
	<tr>
		<td class="BoxStandard" colspan="2"><asp:Button ID="btnSendReminder" runat="server" Text="Send Reminder" /></td>
	</tr>
</table>
