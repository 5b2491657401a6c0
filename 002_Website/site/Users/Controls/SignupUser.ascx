<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Controls.SignupUser" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Register</td>
	</tr>
	<tr>
		<td id="Td1" runat="server" class="BoxStandard">User name</td>
		<td class="BoxStandard"><input type="text" id="txtUsername" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">E-mail (your password is sent there)</td>
		<td class="BoxStandard"><input type="text" id="txtEmail" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Real name</td>
		<td class="BoxStandard"><input type="text" id="txtRealname" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Location</td>
		<td class="BoxStandard"><input type="text" id="txtLocation" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Home page</td>
		<td class="BoxStandard"><input type="text" id="txtHomepage" runat="server" /></td>
	</tr>
	<tr>
		<td id="Td3" runat="server" class="BoxStandard">Type the code in the image <img src="/Users/GetImage.aspx" alt="validation code" /></td>
		<td id="Td4" runat="server" class="BoxStandard"><input type="text" id="txtValidationCode" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard" colspan="2"><asp:Button ID="btnCreateAccount" runat="server" Text="Create Account" /></td>
	</tr>
</table>
