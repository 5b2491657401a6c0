<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.ForumList" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">Forums</td>
	</tr>
</table>
<asp:DataGrid ID="grdForums" runat="server" AutoGenerateColumns="false" Width="100%" CellPadding="2" OnItemCreated="ForumList_ItemCreated">
	<Columns>
		<asp:BoundColumn DataField="ID" HeaderText="ID" />
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:BoundColumn DataField="Description" HeaderText="Description" />
		<asp:BoundColumn DataField="Position" HeaderText="Position" />
		<asp:ButtonColumn ButtonType="PushButton" CommandName="EDIT" Text="Edit" />
	</Columns>
</asp:DataGrid>
