<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.EditSettings" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">General Settings</td>
	</tr>
	<tr class="BoxStandard">
		<td width="200">Board Title</td>
		<td><input type="text" id="txtBoardTitle" runat="server" maxlength="100" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Login Days</td>
		<td><input type="text" id="txtLoginDays" runat="server" size="5" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Use Internal Cache</td>
		<td><asp:CheckBox ID="cbInternalCache" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Show Smilies in Titles</td>
		<td><asp:CheckBox ID="cbShowSmiliesInTitles" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Require Post Validation</td>
		<td><asp:CheckBox ID="cbRequirePostValidation" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Allow Avatars</td>
		<td><asp:CheckBox ID="cbAllowAvatars" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:Button ID="btnUpdateGeneralSettings" runat="server" Text="Update General Settings" CssClass="ButtonControl" /></td>
	</tr>
</table>
<br />
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Cookies</td>
	</tr>
	<tr class="BoxStandard">
		<td width="200">User Name Cookie</td>
		<td><input type="text" id="txtCookieUserName" runat="server" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Password Cookie</td>
		<td><input type="text" id="txtCookiePassword" runat="server" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:Button ID="btnUpdateCookies" runat="server" Text="Update Cookies" CssClass="ButtonControl" /></td>
	</tr>
</table>
<br />
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Announcement</td>
	</tr>
	<tr class="BoxStandard">
		<td width="200">Show Announcement</td>
		<td><asp:CheckBox ID="cbShowAnnouncement" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Show on Every Page</td>
		<td><asp:CheckBox ID="cbGlobalAnnouncement" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Announcement</td>
		<td><textarea id="txtAnnouncement" runat="server" rows="5" cols="50"></textarea></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:Button ID="btnUpdateAnnouncements" runat="server" Text="Update Announcement" CssClass="ButtonControl" /></td>
	</tr>
</table>
