<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.Login" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Log In</td>
	</tr>
	<tr>
		<td class="BoxStandard">User name</td>
		<td class="BoxStandard"><input type="text" id="edtUserName" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Password</td>
		<td class="BoxStandard"><input type="password" id="edtPassword" runat="server" /></td>
	</tr>
	<tr>
		<td id="TD1" runat="server" class="BoxStandard" colspan="2">
			<asp:Button ID="btnLogin" runat="server" Text="Log In" />
			<asp:HyperLink ID="ForgotPassword" runat="server" Text="Forgotten your password?" />
			<asp:HyperLink ID="NotRegistered" runat="server" NavigateUrl="~/Users/Register.aspx" Text="Not registered?" />
		</td>
	</tr>
</table>
