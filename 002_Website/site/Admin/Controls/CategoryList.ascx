<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Classes.Categories" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">Categories</td>
	</tr>
</table>
<asp:DataGrid ID="grdCategories" runat="server" AutoGenerateColumns="false" Width="100%" CellPadding="2" OnItemCreated="CategoryList_ItemCreated">
	<Columns>
		<asp:BoundColumn DataField="ID" HeaderText="ID" />
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:BoundColumn DataField="Position" HeaderText="Position" />
		<asp:ButtonColumn ButtonType="PushButton" CommandName="EDIT" Text="Edit" />
	</Columns>
</asp:DataGrid>
