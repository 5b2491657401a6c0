<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Controls.UserGroups" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">Assigned user groups</td>
		<td class="BoxHeader">&nbsp;</td>
		<td class="BoxHeader">Other user groups</td>
	</tr>
	<tr>
		<td class="BoxStandard"><asp:ListBox ID="lstAssignedUserGroups" runat="server" SelectionMode="Multiple" Rows="6" /></td>
		<td class="BoxStandard" align="center">
			<asp:Button ID="btnAssignGroup" runat="server" Text="&lt; Add" /><br />
			<asp:Button ID="btnUnassignGroup" runat="server" Text="Remove &gt;" />
		</td>
		<td class="BoxStandard"><asp:ListBox ID="lstUnassignedUserGroups" runat="server" SelectionMode="Multiple" Rows="6" /></td>
	</tr>
</table>
