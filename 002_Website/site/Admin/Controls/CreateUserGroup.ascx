<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.CreateUserGroup" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Create User Group</td>
	</tr>
	<tr class="BoxStandard">
		<td width="150">Name</td>
		<td><input type="text" id="txtUserGroupName" runat="server" maxlength="100" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:Button ID="btnCreate" runat="server" Text="Create User Group" CssClass="ButtonControl" /></td>
	</tr>
</table>
