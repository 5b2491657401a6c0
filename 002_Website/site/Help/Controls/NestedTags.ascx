<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Help.Controls.NestedTags" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader"><a id="nested"></a>Nested tags</td>
	</tr>
	<tr>
		<td class="BoxStandard">
			<p>Tags can be put inside one another; close them in the reverse order you opened them:</p>
			<p>[b][i]Bold italic text[/i][/b] produces <b><i>Bold italic text</i></b></p>
			<p>[url=http://www.example.com][b]Bold link[/b][/url] produces <a href="http://www.example.com" target="_blank"><b>Bold link</b></a></p>
			<p>Quotes nest too, the inner quote inside the outer one:</p>
			<p>[quote=Fred][quote=Anne]First[/quote]Second[/quote] produces</p>
			<div class="Quote"><div class="QuoteHeader">Fred wrote:</div><div class="Quote"><div class="QuoteHeader">Anne wrote:</div>First</div>Second</div>
			<p>Tags inside [code] are not formatted.</p>
		</td>
	</tr>
</table>
<br />
