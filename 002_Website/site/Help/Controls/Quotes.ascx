<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Help.Controls.Quotes" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader"><a id="quotes"></a>Quotes</td>
	</tr>
	<tr>
		<td class="BoxStandard">
			<p>With BBCode on, text between quote tags is set apart. The Quote button under a post starts
			a reply holding that post in a quote with its author's name.</p>
			<p>[quote]Text to quote[/quote] produces</p>
			<div class="Quote"><div class="QuoteHeader">Quote:</div>Text to quote</div>
			<p>[quote=Fred]Text to quote[/quote] produces</p>
			<div class="Quote"><div class="QuoteHeader">Fred wrote:</div>Text to quote</div>
		</td>
	</tr>
</table>
<br />
