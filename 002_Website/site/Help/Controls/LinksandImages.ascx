<%@ Control Language="C#" AutoEventWireup="false" Inherits="SyleLix.WebSite.Help.Controls.LinksandImages" %>
<table class="Block" width="100%" cellpadding="0" cellspacing="0" border="0">
	<tr>
		<td class="BoxHeader"><a id="links"></a>Links and images</td>
	</tr>
	<tr>
		<td class="BoxStandard">
			<p>With BBCode on, you can link to another page:</p>
			<p>[url]http://www.example.com[/url] produces <a href="http://www.example.com" target="_blank">http://www.example.com</a></p>
			<p>[url=http://www.example.com]Example site[/url] produces <a href="http://www.example.com" target="_blank">Example site</a></p>
			<p>With image tags on, you can show a picture from the web:</p>
			<p>[img]http://www.example.com/picture.png[/img] shows the picture found at that address.</p>
			<p>The address may not contain spaces.</p>
			<p>Only addresses starting with http:// or https:// become links.</p>
		</td>
	</tr>
</table>
<br />
