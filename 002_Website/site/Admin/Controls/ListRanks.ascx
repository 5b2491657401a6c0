<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.ListRanks" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">Ranks</td>
	</tr>
</table>
<asp:DataGrid ID="grdRanks" runat="server" AutoGenerateColumns="false" Width="100%" CellPadding="2" OnItemCreated="RanksList_ItemCreated">
	<Columns>
		<asp:BoundColumn DataField="ID" HeaderText="ID" />
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:BoundColumn DataField="MinimumPosts" HeaderText="Minimum Posts" />
		<asp:ButtonColumn ButtonType="PushButton" CommandName="EDIT" Text="Edit" />
	</Columns>
</asp:DataGrid>
