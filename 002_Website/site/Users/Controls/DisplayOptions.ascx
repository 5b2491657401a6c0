<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Controls.DisplayOptions" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Display Options</td>
	</tr>
	<tr>
		<td class="BoxStandard">Language</td>
		<td class="BoxStandard">
			<asp:DropDownList ID="cmbLanuages" runat="server">
				<asp:ListItem Value="English">English</asp:ListItem>
			</asp:DropDownList>
		</td>
	</tr>
	<tr>
		<td class="BoxStandard">Style</td>
		<td class="BoxStandard"><asp:DropDownList ID="cmbStyle" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard" colspan="2"><asp:Button ID="btnUpdateDisplayOptions" runat="server" Text="Update Display Options" /></td>
	</tr>
</table>
