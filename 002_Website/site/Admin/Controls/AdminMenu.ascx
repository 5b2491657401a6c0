<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.AdminMenu" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">Administration</td>
	</tr>
	<tr>
		<td class="BoxStandard">
			<a href="/Admin/Default.aspx">Admin Home</a><br />
			<a href="/Admin/EditCategories.aspx">Categories &amp; Forums</a><br />
			<a href="/Admin/EditUserGroups.aspx">User Groups</a><br />
			<a href="/Admin/EditDefaultUserGroups.aspx">Default User Groups</a><br />
			<a href="/Admin/EditRanks.aspx">Ranks</a><br />
			<a href="/Admin/EditSettings.aspx">Board Settings</a><br />
			<a href="/Admin/EditFeeds.aspx">Feeds</a><br />
			<a href="/Admin/NoPermission.aspx">No Permission Page</a>
		</td>
	</tr>
</table>
