<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Controls.TopicManagement" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td id="Td1" runat="server" class="BoxHeader" colspan="2">Manage Topic</td>
	</tr>
	<tr>
		<td class="BoxStandard" width="150">Topic name</td>
		<td class="BoxStandard"><input id="edtTopicName" runat="server" type="text" maxlength="100" size="60" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">Options</td>
		<td class="BoxStandard">
			<asp:CheckBox ID="cbSticky" runat="server" Text="Sticky" />
			<asp:CheckBox ID="cbClosed" runat="server" Text="Closed" />
		</td>
	</tr>
	<tr>
		<td class="BoxStandard">Forum</td>
		<td class="BoxStandard"><asp:DropDownList ID="lstForums" runat="server" /></td>
	</tr>
	<tr>
		<td class="BoxStandard">&nbsp;</td>
		<td class="BoxStandard"><asp:Button ID="btnUpdate" runat="server" Text="Update Topic" /></td>
	</tr>
	<tr>
		<td id="Td3" runat="server" class="BoxHeader" colspan="2">Delete Topic</td>
	</tr>
	<tr>
		<td class="BoxStandard">&nbsp;</td>
		<td class="BoxStandard">
			<asp:CheckBox ID="cbConfirmDelete" runat="server" Text="Yes, delete this topic and all its posts" />
			<asp:Button ID="btnDelete" runat="server" Text="Delete Topic" />
		</td>
	</tr>
</table>
