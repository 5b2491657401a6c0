<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Help.Controls.HelpTextFormatting" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader"><a id="formatting"></a>Text formatting</td>
	</tr>
	<tr>
		<td class="BoxStandard">
			<p>With BBCode on, these tags change the look of the text between them (upper or lower case both work):</p>
			<p>[b]Bold text[/b] produces <b>Bold text</b></p>
			<p>[i]Italic text[/i] produces <i>Italic text</i></p>
			<p>[u]Underlined text[/u] produces <u>Underlined text</u></p>
			<p>A tag that is not closed is shown as typed.</p>
		</td>
	</tr>
</table>
<br />
