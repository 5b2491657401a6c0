<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Controls.ViewUserProfile" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Profile</td>
	</tr>
	<tr>
		<td class="BoxStandard">User name</td>
		<td id="tdUserName" runat="server" class="BoxStandard"></td>
	</tr>
	<tr>
		<td class="BoxStandard">Real name</td>
		<td id="tdRealName" runat="server" class="BoxStandard"></td>
	</tr>
	<tr>
		<td class="BoxStandard">E-mail</td>
		<td id="tdEMail" runat="server" class="BoxStandard"></td>
	</tr>
	<tr>
		<td class="BoxStandard">Location</td>
		<td id="tdLocation" runat="server" class="BoxStandard"></td>
	</tr>
	<tr>
		<td class="BoxStandard">Home page</td>
		<td id="tdHomePage" runat="server" class="BoxStandard"></td>
	</tr>
	<tr>
		<td class="BoxStandard">Registered</td>
		<td id="tdDateRegistered" runat="server" class="BoxStandard"></td>
	</tr>
	<tr>
		<td class="BoxStandard">Active</td>
		<td id="tdActive" runat="server" class="BoxStandard"></td>
	</tr>
	<tr>
		<td class="BoxStandard">Topics</td>
		<td id="tdTopics" runat="server" class="BoxStandard"></td>
	</tr>
	<tr>
		<td class="BoxStandard">Posts</td>
		<td id="tdPosts" runat="server" class="BoxStandard"></td>
	</tr>
</table>
