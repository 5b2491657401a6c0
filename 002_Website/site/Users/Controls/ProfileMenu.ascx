<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Users.Controls.ProfileMenu" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td id="TD1" runat="server" class="BoxHeader">Your Profile</td>
	</tr>
	<tr>
		<td class="BoxStandard"><a href="/Users/General.aspx">General Settings</a></td>
	</tr>
	<tr>
		<td class="BoxStandard"><a href="/Users/Display.aspx">Display Options</a></td>
	</tr>
	<tr>
		<td class="BoxStandard"><a href="/Users/ChangePassword.aspx">Change Password</a></td>
	</tr>
	<tr>
		<td id="mnuPosts" runat="server" class="BoxStandard">Your Posts</td>
	</tr>
</table>
