<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Help.Controls.HelpHeader" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader">Formatting Help</td>
	</tr>
	<tr>
		<td class="BoxStandard">
			<p>Posts are plain text: HTML is shown as typed, never run, and line breaks are kept.
			When you write a topic or a reply you can turn on BBCode (tags in square brackets),
			image tags and smilies for that post with the options under the message box.</p>
			<p>
				<a href="#formatting">Text formatting</a> |
				<a href="#links">Links and images</a> |
				<a href="#quotes">Quotes</a> |
				<a href="#code">Code</a> |
				<a href="#nested">Nested tags</a> |
				<a href="#smilies">Smilies</a>
			</p>
		</td>
	</tr>
</table>
<br />
