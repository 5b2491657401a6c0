<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.EditForum" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Edit Forum</td>
	</tr>
	<tr class="BoxStandard">
		<td width="150">Name</td>
		<td><input type="text" id="txtForumName" runat="server" maxlength="100" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Description</td>
		<td><textarea id="txtForumDesc" runat="server" rows="4" cols="40"></textarea></td>
	</tr>
	<tr class="BoxStandard">
		<td>URL</td>
		<td><input type="text" id="txtURL" runat="server" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Position</td>
		<td><asp:TextBox ID="txtForumPos" runat="server" Columns="5" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Category</td>
		<td><asp:DropDownList ID="lstCategory" runat="server" DataTextField="Name" DataValueField="ID" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:Button ID="btnUpdate" runat="server" Text="Update" CssClass="ButtonControl" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:CheckBox ID="cbConfirmDelete" runat="server" Text="Confirm delete" />
			<asp:Button ID="btnDeleteCategory" runat="server" Text="Delete Forum" CssClass="ButtonControl" /></td>
	</tr>
</table>
