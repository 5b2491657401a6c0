<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Controls.ChangeUserName" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">User Name</td>
	</tr>
	<tr>
		<td id="Td3" runat="server" class="BoxStandard">User name</td>
		<td id="Td4" runat="server" class="BoxStandard"><input type="text" id="txtUserName" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard" colspan="2"><asp:Button ID="btnChangeUserName" runat="server" Text="Change User Name" /></td>
	</tr>
</table>
