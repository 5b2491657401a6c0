<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.PostDelete" %>
<table id="Table1" runat="server" class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Delete this post?</td>
	</tr>
	<tr>
		<td id="cellPostDetails" runat="server" class="BoxStandard" colspan="2"></td>
	</tr>
	<tr>
		<td id="cellUserDetails" runat="server" class="BoxStandard" width="180" valign="top"></td>
		<td id="cellMessage" runat="server" class="BoxStandard" valign="top"></td>
	</tr>
	<tr>
		<td class="BoxStandard" colspan="2" align="right"><asp:Button ID="btnConfirmDelete" runat="server" Text="Delete Post" /></td>
	</tr>
</table>
