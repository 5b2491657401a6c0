<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.EditDefaultUserGroups" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="3">Default User Groups for New Members</td>
	</tr>
	<tr class="BoxStandard">
		<td>Default Groups</td>
		<td></td>
		<td>Other Groups</td>
	</tr>
	<tr class="BoxStandard">
		<td><asp:ListBox ID="lstDefUserGroups" runat="server" Rows="8" Width="200" /></td>
		<td align="center">
			<asp:Button ID="btnAssignGroup" runat="server" Text="Assign" CssClass="ButtonControl" /><br />
			<asp:Button ID="btnUnassignGroup" runat="server" Text="Unassign" CssClass="ButtonControl" />
		</td>
		<td><asp:ListBox ID="lstUserGroups" runat="server" Rows="8" Width="200" /></td>
	</tr>
</table>
