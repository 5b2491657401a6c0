<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.PostHeader" %>
<table id="Table1" runat="server" width="100%" cellpadding="4" cellspacing="0" border="0">
	<tr>
		<td id="cellLink" runat="server" align="left"></td>
		<td id="Td1" runat="server" align="right">
			<asp:Button ID="btnReply" runat="server" Text="Reply" />
			<asp:Button ID="btnManageTopic" runat="server" Text="Manage Topic" />
			<asp:Button ID="btnSubscribe" runat="server" Text="Subscribe" />
		</td>
	</tr>
</table>
