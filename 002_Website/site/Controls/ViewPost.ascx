<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.ViewPost" %>
<table id="Table1" runat="server" class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td id="cellPostDate" runat="server" class="BoxHeader" colspan="2"></td>
		<td id="cellPostNumber" runat="server" class="BoxHeader" align="right"></td>
	</tr>
	<tr>
		<td id="cellUserDetails" runat="server" class="BoxStandard" width="180" valign="top"></td>
		<td id="cellMessage" runat="server" class="BoxStandard" colspan="2" valign="top"></td>
	</tr>
	<tr>
		<td class="BoxStandard">&nbsp;</td>
		<td id="cellOptions" runat="server" class="BoxStandard" colspan="2" align="right">
			<asp:Button ID="btnQuote" runat="server" Text="Quote" />
			<asp:Button ID="btnEdit" runat="server" Text="Edit" />
			<asp:Button ID="btnDelete" runat="server" Text="Delete" />
		</td>
	</tr>
</table>
