<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.PostNewTopic" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">New Topic</td>
	</tr>
	<tr>
		<td class="BoxStandard" width="150">Subject</td>
		<td class="BoxStandard"><input id="txtSubject" runat="server" type="text" maxlength="100" size="60" /></td>
	</tr>
	<tr>
		<td class="BoxStandard" valign="top">Message<br /><br /><a href="/Help/Index.aspx" target="_blank">Formatting help</a></td>
		<td class="BoxStandard"><textarea id="txtMessage" runat="server" rows="12" cols="70"></textarea></td>
	</tr>
	<tr>
		<td class="BoxStandard">Options</td>
		<td class="BoxStandard">
			<asp:CheckBox ID="cbShowSmilies" runat="server" Text="Show smilies" />
			<asp:CheckBox ID="cbShowImgTags" runat="server" Text="Show images" />
			<asp:CheckBox ID="cbShowBBCode" runat="server" Text="Use BBCode" />
			<asp:CheckBox ID="cbSubscribe" runat="server" Text="Subscribe to this topic" />
		</td>
	</tr>
	<tr>
		<td class="BoxStandard">&nbsp;</td>
		<td class="BoxStandard">
			<img id="imgValidation" runat="server" alt="Validation code" />
			<input id="txtValidationCode" runat="server" type="text" maxlength="10" size="10" />
		</td>
	</tr>
	<tr>
		<td class="BoxStandard">&nbsp;</td>
		<td class="BoxStandard">
			<asp:Button ID="btnPreview" runat="server" Text="Preview" />
			<asp:Button ID="btnSubmit" runat="server" Text="Post Topic" />
		</td>
	</tr>
</table>
