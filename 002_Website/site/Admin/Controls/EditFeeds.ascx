<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Admin.Controls.EditFeeds" %>
<table class="Block" width="100%" cellpadding="2" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader" colspan="2">Feeds</td>
	</tr>
	<tr class="BoxStandard">
		<td width="200">Feed Type</td>
		<td><asp:DropDownList ID="lstFeedType" runat="server" AutoPostBack="true" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Show Board Feed</td>
		<td><asp:CheckBox ID="cbShowBoardFeed" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Show Category Feeds</td>
		<td><asp:CheckBox ID="cbShowCategoryFeed" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Show Forum Feeds</td>
		<td><asp:CheckBox ID="cbShowForumFeeds" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Include Full Message</td>
		<td><asp:CheckBox ID="cbIncludeFullMsgInFeed" runat="server" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Message Fragment Length</td>
		<td><input type="text" id="txtMessageFragmentLength" runat="server" size="5" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Number of Feed Items</td>
		<td><input type="text" id="txtNumberOfFeedItems" runat="server" size="5" /></td>
	</tr>
	<tr class="BoxStandard">
		<td>Web Master Email</td>
		<td><input type="text" id="txtFeedWebAdmin" runat="server" size="40" /></td>
	</tr>
	<tr class="BoxStandard">
		<td></td>
		<td><asp:Button ID="btnUpdateFeeds" runat="server" Text="Update Feeds" CssClass="ButtonControl" /></td>
	</tr>
</table>
