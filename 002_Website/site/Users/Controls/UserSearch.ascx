<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Controls.UserSearch" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Find Members</td>
	</tr>
	<tr>
		<td class="BoxStandard">User name contains</td>
		<td class="BoxStandard"><asp:TextBox ID="edtUserName" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Sort by</td>
		<td class="BoxStandard">
			<asp:DropDownList ID="cmbSortBy" runat="server">
				<asp:ListItem Value="0">User name</asp:ListItem>
				<asp:ListItem Value="1">Registered</asp:ListItem>
				<asp:ListItem Value="2">Posts</asp:ListItem>
				<asp:ListItem Value="3">Last visit</asp:ListItem>
			</asp:DropDownList>
			<asp:DropDownList ID="cmbSortOrder" runat="server">
				<asp:ListItem Value="1">Ascending</asp:ListItem>
				<asp:ListItem Value="0">Descending</asp:ListItem>
			</asp:DropDownList>
		</td>
	</tr>
	<tr>
		<td class="BoxStandard">Show</td>
		<td class="BoxStandard">
			<asp:DropDownList ID="cmbReturnCount" runat="server">
				<asp:ListItem Value="10">10</asp:ListItem>
				<asp:ListItem Value="25">25</asp:ListItem>
				<asp:ListItem Value="50" Selected="True">50</asp:ListItem>
				<asp:ListItem Value="100">100</asp:ListItem>
			</asp:DropDownList>
		</td>
	</tr>
	<tr>
		<td class="BoxStandard" colspan="2"><asp:Button ID="btnSearch" runat="server" Text="Search" /></td>
	</tr>
</table>
