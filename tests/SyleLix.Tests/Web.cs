using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;

namespace SyleLix.Tests
{
	/// <summary>
	/// A browser for the running site: keeps cookies and posts WebForms back with their hidden fields
	/// </summary>
	public class Web
	{
		public const string Root = "http://127.0.0.1:8080";
		public readonly CookieContainer Cookies = new CookieContainer();
		readonly HttpClient _client;
		public string Html = "";
		public Uri Url;
		public HttpResponseMessage Response;

		public Web()
		{
			_client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = true });
			_client.Timeout = TimeSpan.FromMinutes(3);
		}

		public string Get(string path)
		{
			return Read(_client.GetAsync(Root + path).Result);
		}

		/// <summary>
		/// Posts the current page back: its hidden fields, the given fields and the button pressed
		/// </summary>
		public string Post(string button, params string[] nameValues)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
				form[Attr(m.Value, "name")] = HttpUtility.HtmlDecode(Attr(m.Value, "value"));
			for (int i = 0; i < nameValues.Length; i += 2)
				form[Field(nameValues[i])] = nameValues[i + 1];
			if (button != null)
				form[Field(button)] = "Submit";
			string action = HttpUtility.HtmlDecode(Attr(Regex.Match(Html, "<form[^>]*>", RegexOptions.IgnoreCase).Value, "action"));
			// The action is resolved against the address of the last response, which is the
			// post-redirect one, so relative actions work.
			return Read(_client.PostAsync(new Uri(Url, action), new FormUrlEncodedContent(form)).Result);
		}

		/// <summary>
		/// The full name of a control on the page from the end of its id, e.g. "txtUsername"
		/// </summary>
		public string Field(string idEnd)
		{
			// Matches a name ending in $, : or _ plus idEnd; with no match, idEnd is used as
			// given.
			Match m = Regex.Match(Html, "name=\"([^\"]*[$:_]" + Regex.Escape(idEnd) + ")\"");
			return m.Success ? m.Groups[1].Value : idEnd;
		}

		string Read(HttpResponseMessage response)
		{
			Response = response;
			Url = response.RequestMessage.RequestUri;
			Html = response.Content.ReadAsStringAsync().Result;
			return Html;
		}

		static string Attr(string tag, string name)
		{
			// The leading whitespace stops "name" matching the tail of a longer attribute; only
			// double-quoted values are read, and a missing one gives "".
			return Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase).Groups[1].Value;
		}

		/// <summary>
		/// A new member (Db.NewMember, whose session this gives) logged in through the login page
		/// </summary>
		public static Web NewMember(out string name, out SyleLix.Library.BOL.UserSession session)
		{
			session = Db.NewMember(out name);
			return new Web().Login(name, Db.MailedPassword(name + "@example.com"));
		}

		/// <summary>
		/// Logs in through the login page
		/// </summary>
		public Web Login(string user, string password)
		{
			Get("/Users/Login.aspx");
			Post("btnLogin", "edtUserName", user, "edtPassword", password);
			return this;
		}
	}
}
