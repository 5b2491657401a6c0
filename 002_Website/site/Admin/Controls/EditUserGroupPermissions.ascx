<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.EditUserGroupPermissions" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="3">Permissions</td>
	</tr>
	<tr class="BoxStandard">
		<td>Assigned</td>
		<td></td>
		<td>Unassigned</td>
	</tr>
	<tr class="BoxStandard">
		<td><asp:ListBox ID="lstAssignedPerms" runat="server" SelectionMode="Multiple" Rows="15" Width="250" /></td>
		<td align="center">
			<asp:Button ID="btnAssignGroup" runat="server" Text="Assign" CssClass="ButtonControl" /><br />
			<asp:Button ID="btnUnassignGroup" runat="server" Text="Unassign" CssClass="ButtonControl" />
		</td>
		<td><asp:ListBox ID="lstUnassignedPerms" runat="server" SelectionMode="Multiple" Rows="15" Width="250" /></td>
	</tr>
</table>
