<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Controls.ChangeSignature" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Signature</td>
	</tr>
	<tr>
		<td id="Td1" runat="server" class="BoxStandard">Signature</td>
		<td id="Td2" runat="server" class="BoxStandard"><textarea id="txtSignature" runat="server" rows="4" cols="50"></textarea></td>
	</tr>
	<tr>
		<td id="Td3" runat="server" class="BoxStandard">Show signature</td>
		<td id="Td4" runat="server" class="BoxStandard"><asp:CheckBox ID="cbShowSignature" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard" colspan="2"><asp:Button ID="btnUpdateSinature" runat="server" Text="Update Signature" /></td>
	</tr>
</table>
