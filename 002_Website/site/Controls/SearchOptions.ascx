<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.SearchOptions" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Search</td>
	</tr>
	<tr>
		<td class="BoxStandard" width="150">Keywords</td>
		<td class="BoxStandard"><input id="txtSearch" runat="server" type="text" maxlength="100" size="40" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Author</td>
		<td class="BoxStandard"><input id="txtAuthor" runat="server" type="text" maxlength="50" size="25" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Forum</td>
		<td class="BoxStandard"><asp:DropDownList ID="cmbForum" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Search in</td>
		<td class="BoxStandard">
			<asp:DropDownList ID="cmbSearchIn" runat="server">
				<asp:ListItem Value="1" Text="Messages" />
				<asp:ListItem Value="2" Text="Topic subjects" />
				<asp:ListItem Value="3" Text="Messages and subjects" Selected="true" />
			</asp:DropDownList>
		</td>
	</tr>
	<tr>
		<td class="BoxStandard">Posts after (dd/mm/yyyy hh:mm)</td>
		<td class="BoxStandard"><asp:TextBox ID="txtPostsAfter" runat="server" MaxLength="16" Columns="16" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Sort by</td>
		<td class="BoxStandard">
			<asp:DropDownList ID="cmbSortBy" runat="server">
				<asp:ListItem Value="1" Text="Post date" />
				<asp:ListItem Value="2" Text="Author" />
				<asp:ListItem Value="3" Text="Topic subject" />
				<asp:ListItem Value="4" Text="Forum" />
			</asp:DropDownList>
			<asp:DropDownList ID="cmbSortOrder" runat="server">
				<asp:ListItem Value="F" Text="Descending" />
				<asp:ListItem Value="T" Text="Ascending" />
			</asp:DropDownList>
		</td>
	</tr>
	<tr>
		<td class="BoxStandard">Show</td>
		<td class="BoxStandard">
			<asp:DropDownList ID="cmbCount" runat="server">
				<asp:ListItem Value="10" Text="10 results" />
				<asp:ListItem Value="25" Text="25 results" Selected="true" />
				<asp:ListItem Value="50" Text="50 results" />
				<asp:ListItem Value="100" Text="100 results" />
			</asp:DropDownList>
		</td>
	</tr>
	<tr>
		<td class="BoxStandard">&nbsp;</td>
		<td class="BoxStandard"><asp:Button ID="btnSearch" runat="server" Text="Search" /></td>
	</tr>
</table>
