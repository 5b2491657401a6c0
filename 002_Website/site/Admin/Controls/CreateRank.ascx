<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.CreateRank" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Create Rank</td>
	</tr>
	<tr class="BoxStandard">
		<td width="150">Name</td>
		<td><input type="text" id="txtName" runat="server" maxlength="100" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Minimum Posts</td>
		<td><asp:TextBox ID="txtPosition" runat="server" Text="0" Columns="5" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:Button ID="btnCreateForum" runat="server" Text="Create Rank" CssClass="ButtonControl" /></td>
	</tr>
</table>
