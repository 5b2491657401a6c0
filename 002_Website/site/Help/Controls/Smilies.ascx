<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Help.Controls.Smilies" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader"><a id="smilies"></a>Smilies</td>
	</tr>
	<tr>
		<td class="BoxStandard">With smilies on, these codes in a post are shown as pictures:</td>
	</tr>
	<tr>
		<td id="tdSmilies" runat="server" class="BoxStandard"></td>
	</tr>
</table>
