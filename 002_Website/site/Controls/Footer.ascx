<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.Footer" %>
<table id="tblFooter" runat="server" class="Footer" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td id="tdFooterLeft" runat="server" align="left" valign="top"></td>
		<td id="tdFooterRight" runat="server" align="right" valign="top">
			Powered by <asp:HyperLink ID="lnkPoweredBy" runat="server" />
		</td>
	</tr>
</table>
