<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Help.Controls.Code" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader"><a id="code"></a>Code</td>
	</tr>
	<tr>
		<td class="BoxStandard">
			<p>With BBCode on, text between code tags keeps its spaces and is shown in a fixed width font.
			Nothing inside a code block is formatted: no other tags, no smilies.</p>
			<p>[code]if (a &gt; b) return a;[/code] produces</p>
			<pre class="Code">if (a &gt; b) return a;</pre>
			<p>Name the language to colour its keywords, types and comments: [code=csharp] (also [code=c#] or [code=cs]) for C#,
			[code=sql] for SQL.</p>
			<p>[code=csharp]// the larger one<br />int Max(int a, int b) { return a &gt; b ? a : b; }[/code] produces</p>
			<pre class="Code"><span class="codeComment">// the larger one</span>
<span class="codeType">int</span> Max(<span class="codeType">int</span> a, <span class="codeType">int</span> b) { <span class="codeKeyword">return</span> a &gt; b ? a : b; }</pre>
		</td>
	</tr>
</table>
<br />
