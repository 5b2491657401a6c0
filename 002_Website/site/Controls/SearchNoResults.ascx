<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.SearchNoResults" %>
<table id="Table1" runat="server" class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td id="cellPostDetails" runat="server" class="BoxHeader">Search Results</td>
	</tr>
	<tr>
		<td id="cellMessage" runat="server" class="BoxStandard">Your search returned no results</td>
	</tr>
</table>
