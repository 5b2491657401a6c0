<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.EditCategory" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Edit Category</td>
	</tr>
	<tr class="BoxStandard">
		<td width="150">Name</td>
		<td><input type="text" id="txtCatName" runat="server" maxlength="100" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Position</td>
		<td><asp:TextBox ID="txtCatPos" runat="server" Columns="5" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:Button ID="btnUpdate" runat="server" Text="Update" CssClass="ButtonControl" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:CheckBox ID="cbConfirmDelete" runat="server" Text="Confirm delete" />
			<asp:Button ID="btnDeleteCategory" runat="server" Text="Delete Category" CssClass="ButtonControl" /></td>
	</tr>
</table>
