<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.EditForumUserGroups" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="3">Forum User Groups</td>
	</tr>
	<tr class="BoxStandard">
		<td>Assigned</td>
		<td></td>
		<td>Unassigned</td>
	</tr>
	<tr class="BoxStandard">
		<td><asp:ListBox ID="lstAssignedGroups" runat="server" SelectionMode="Multiple" Rows="8" Width="200" /></td>
		<td align="center">
			<asp:Button ID="btnAssingGroup" runat="server" Text="Assign" CssClass="ButtonControl" /><br />
			<asp:Button ID="btnUnassingGroup" runat="server" Text="Unassign" CssClass="ButtonControl" />
		</td>
		<td><asp:ListBox ID="lstUnassignedGroups" runat="server" SelectionMode="Multiple" Rows="8" Width="200" /></td>
	</tr>
</table>
