<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.UserGroupList" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">User Groups</td>
	</tr>
</table>
<asp:DataGrid ID="grdUserGroups" runat="server" AutoGenerateColumns="false" Width="100%" CellPadding="2" OnItemCreated="UserGroupList_ItemCreated">
	<Columns>
		<asp:BoundColumn DataField="ID" HeaderText="ID" />
		<asp:BoundColumn DataField="Title" HeaderText="Title" />
		<asp:BoundColumn DataField="GroupType" HeaderText="Type" />
		<asp:BoundColumn DataField="Active" HeaderText="Active" />
		<asp:ButtonColumn ButtonType="PushButton" CommandName="EDIT" Text="Edit" />
	</Columns>
</asp:DataGrid>
