<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.EditRank" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Edit Rank</td>
	</tr>
	<tr class="BoxStandard">
		<td width="150">Name</td>
		<td><input type="text" id="txtRankName" runat="server" maxlength="100" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Minimum Posts</td>
		<td><asp:TextBox ID="txtMinPosts" runat="server" Columns="5" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:Button ID="btnUpdate" runat="server" Text="Update" CssClass="ButtonControl" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:CheckBox ID="cbConfirmDelete" runat="server" Text="Confirm delete" />
			<asp:Button ID="btnDelete" runat="server" Text="Delete Rank" CssClass="ButtonControl" /></td>
	</tr>
</table>
