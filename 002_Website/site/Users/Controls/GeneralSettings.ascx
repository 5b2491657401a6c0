<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Controls.GeneralSettings" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">General Settings</td>
	</tr>
	<tr>
		<td class="BoxStandard">E-mail</td>
		<td class="BoxStandard"><input type="text" id="txtEMail" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Real name</td>
		<td class="BoxStandard"><input type="text" id="txtRealName" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Date of birth (dd/mm/yyyy)</td>
		<td class="BoxStandard"><input type="text" id="txtDateOfBirth" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Home page</td>
		<td class="BoxStandard"><input type="text" id="txtHomePage" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Avatar</td>
		<td class="BoxStandard"><input type="text" id="txtAvatar" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Location</td>
		<td class="BoxStandard"><input type="text" id="txtLocation" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Hide online status</td>
		<td class="BoxStandard"><asp:CheckBox ID="cbHideOnlineStatus" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard" colspan="2"><asp:Button ID="btnUpdateGeneralOptions" runat="server" Text="Update General Settings" /></td>
	</tr>
</table>
