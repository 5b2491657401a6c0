<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.TopicHeader" %>
<table id="Table1" runat="server" width="100%" cellpadding="4" cellspacing="0" border="0">
	<tr>
		<td id="cellLink" runat="server" align="left"></td>
		<td id="Td1" runat="server" align="right">
			<asp:Button ID="btnNewTopic" runat="server" Text="New Topic" />
			<asp:Button ID="btnSubscribe" runat="server" Text="Subscribe" />
		</td>
	</tr>
</table>
