using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using SyleLix.Library.BOL;
using Xunit;

namespace SyleLix.Tests
{
	/// <summary>
	/// Issue 6: the member pages (register, log in and out, password, profile, members list) over HTTP
	/// </summary>
	public class MemberPageTests
	{
		#region Helpers
		/// <summary>
		/// Makes a member through the library and logs it in on a new browser
		/// </summary>
		static Web NewMemberWeb(out string name, out string password)
		{
			UserSession session;
			Web web = Web.NewMember(out name, out session);
			// Web.NewMember gives no password, so it is read from the mail sent on registration.
			password = Db.MailedPassword(name + "@example.com");
			return web;
		}

		/// <summary>
		/// A new browser holding the login cookies of the given one, but not its ASP.NET session
		/// </summary>
		static Web NewVisit(Web web)
		{
			Web visit = new Web();
			foreach (Cookie c in web.Cookies.GetCookies(new Uri(Web.Root)))
				if (c.Name != "ASP.NET_SessionId")
					visit.Cookies.Add(new Uri(Web.Root), new Cookie(c.Name, c.Value));
			return visit;
		}

		/// <summary>
		/// The login cookies keep the member logged in without holding the password
		/// </summary>
		static void AssertNoCookieHolds(Web web, string password)
		{
			foreach (Cookie c in web.Cookies.GetCookies(new Uri(Web.Root)))
				Assert.DoesNotContain(password, c.Value);
		}

		/// <summary>
		/// The text of the error box, "" when none shows
		/// </summary>
		static string Error(string html)
		{
			// Matches any id ending in tdErrorMessage, whatever prefix the page puts before it; no
			// match gives "" through the empty group.
			return Regex.Match(html, "id=\"[^\"]*tdErrorMessage\"[^>]*>([^<]*)<").Groups[1].Value;
		}

		/// <summary>
		/// The value of a text input from the end of its id
		/// </summary>
		static string Value(string html, string idEnd)
		{
			// Both steps give "" when the tag or its value attribute is missing.
			string tag = Regex.Match(html, "<input[^>]*id=\"[^\"]*" + idEnd + "\"[^>]*>").Value;
			return Regex.Match(tag, "value=\"([^\"]*)\"").Groups[1].Value;
		}

		/// <summary>
		/// Reads the six digits of the validation image as a person does: the site draws them in Arial 12
		/// at (10, 5), so each place takes the digit whose drawing here matches the image's dark pixels best
		/// </summary>
		static string ReadCode(byte[] gif)
		{
			using (Bitmap image = new Bitmap(new MemoryStream(gif)))
			using (Font font = new Font("Arial", 12))
			{
				bool[,] dark = new bool[image.Width, image.Height];
				for (int x = 0; x < image.Width; x++)
					for (int y = 0; y < image.Height; y++)
						dark[x, y] = image.GetPixel(x, y).R < 128;
				string code = "";
				// Each place draws the digits already read plus one candidate, so earlier digits
				// sit where the site drew them; mismatches from places not yet read weigh about
				// the same for every candidate.
				for (int place = 0; place < 6; place++)
				{
					int best = int.MaxValue;
					char bestDigit = '0';
					for (char digit = '0'; digit <= '9'; digit++)
						using (Bitmap drawn = new Bitmap(image.Width, image.Height))
						using (Graphics g = Graphics.FromImage(drawn))
						{
							g.SmoothingMode = SmoothingMode.AntiAlias;
							g.Clear(Color.White);
							g.DrawString(code + digit, font, Brushes.Black, 10, 5);
							int misses = 0;
							for (int x = 0; x < image.Width; x++)
								for (int y = 0; y < image.Height; y++)
									if ((drawn.GetPixel(x, y).R < 128) != dark[x, y])
										misses++;
							// Strict less-than keeps the lowest digit on a tie.
							if (misses < best)
							{
								best = misses;
								bestDigit = digit;
							}
						}
					code += bestDigit;
				}
				return code;
			}
		}
		#endregion

		[Fact]
		public void RegisterWithImageCodeThenLogInWithMailedPassword()
		{
			string name = Db.Unique("r"), email = name + "@example.com";
			Web web = new Web();
			web.Get("/Users/Register.aspx");
			// The empty real name trips the length rule before the code is checked.
			web.Post("btnCreateAccount", "txtUsername", name, "txtEmail", email, "txtRealname", "", "txtLocation", "Here", "txtValidationCode", "1");
			Assert.Contains("Real name must be at least 1 characters long", Error(web.Html));
			web.Post("btnCreateAccount", "txtUsername", name, "txtEmail", email, "txtRealname", "Real", "txtLocation", "Here", "txtValidationCode", "wrong");
			Assert.Contains("Validation Keys do not match", Error(web.Html));

			// the code is read off the image (not the server's clock); the form is posted back as it stands, with its error
			string form = web.Html;
			// The image request replaces the page and URL, and Post works from both, so they are
			// kept and set back below.
			Uri page = web.Url;
			web.Get("/Users/GetImage.aspx");
			Assert.Equal("image/gif", web.Response.Content.Headers.ContentType.MediaType);
			string code = ReadCode(web.Response.Content.ReadAsByteArrayAsync().Result);
			// "hh" is the 12-hour clock; the check shows the code is not simply the response time
			// as hhmmss.
			Assert.NotEqual(web.Response.Headers.Date.Value.UtcDateTime.ToString("hhmmss"), code);
			web.Html = form;
			web.Url = page;
			web.Post("btnCreateAccount", "txtUsername", name, "txtEmail", email, "txtRealname", "Real", "txtLocation", "Here", "txtValidationCode", code);
			Assert.Contains("Account Created", web.Html);
			Assert.Equal("", Error(web.Html));
			// Logged in through a new browser so the check does not rest on the registering one's
			// cookies.
			Assert.Equal("/Index.aspx", new Web().Login(name, Db.MailedPassword(email)).Url.AbsolutePath);

			// a code serves one account only
			string other = Db.Unique("r");
			web.Get("/Users/Register.aspx");
			web.Post("btnCreateAccount", "txtUsername", other, "txtEmail", other + "@example.com", "txtRealname", "Real", "txtLocation", "Here", "txtValidationCode", code);
			Assert.Contains("Validation Keys do not match", Error(web.Html));
		}

		[Fact]
		public void LoginKeepsMemberThroughCookiesUntilLogout()
		{
			string name, password;
			Db.NewMember(out name);
			password = Db.MailedPassword(name + "@example.com");

			Web web = new Web().Login(name, "wrong");
			Assert.Equal("/Users/Login.aspx", web.Url.AbsolutePath);
			// Matched exactly, including the two spaces after the full stop.
			Assert.Equal("Login Failed.  Please verify your username and password and try again.", Error(web.Html));

			web.Login(name, password);
			Assert.Equal("/Index.aspx", web.Url.AbsolutePath);
			// The login cookies must not carry the password in any form shown as plain text.
			AssertNoCookieHolds(web, password);
			Assert.Contains("/Users/Profile.aspx", web.Html);
			Assert.Contains("/Users/Logout.aspx", web.Html);

			Web visit = NewVisit(web);
			visit.Get("/Users/Profile.aspx");
			// Staying on the profile page rather than landing on NoPermission shows the cookies
			// alone sign the visit in.
			Assert.Equal("/Users/Profile.aspx", visit.Url.AbsolutePath);

			visit.Get("/Users/Logout.aspx");
			// Logging out takes the button post on the logout page.
			visit.Post("btnLogout");
			Assert.Equal("/Index.aspx", visit.Url.AbsolutePath);
			Assert.Contains("/Users/Login.aspx", visit.Html);
			visit.Get("/Users/Profile.aspx");
			// After logout the same cookies no longer open member pages.
			Assert.Equal("/Users/NoPermission.aspx", visit.Url.AbsolutePath);
		}

		[Fact]
		public void ForgottenPasswordMailsAWorkingPasswordOrShowsError()
		{
			string name;
			Db.NewMember(out name);
			string email = name + "@example.com", old = Db.MailedPassword(email);
			Web web = new Web();
			web.Get("/Users/ForgotPassword.aspx");
			web.Post("btnSendReminder", "edtEMail", email);
			Assert.Contains("A reminder with a new password has been sent", web.Html);
			string fresh = Db.MailedPassword(email);
			// Each reminder sets a new password, so the mailed one changes and the new one logs
			// in.
			Assert.NotEqual(old, fresh);
			Assert.Equal(name, Db.Login(name, fresh).UserDetails.UserName);

			// an address longer than 30 characters, as registration allows
			string longName = Db.Unique("l"), longEmail = longName + ".with.a.longer.address@example.com";
			Db.Guest().UserCreate(longName, longEmail, "Real", "Here", "", Db.Ip);
			web.Get("/Users/ForgotPassword.aspx");
			web.Post("btnSendReminder", "edtEMail", longEmail);
			Assert.Contains("A reminder with a new password has been sent", web.Html);
			Assert.Equal(longName, Db.Login(longName, Db.MailedPassword(longEmail)).UserDetails.UserName);

			web.Get("/Users/ForgotPassword.aspx");
			web.Post("btnSendReminder", "edtEMail", Db.Unique("nobody") + "@example.com");
			// An unknown address shows some error instead of the reminder text.
			Assert.NotEqual("", Error(web.Html));
			Assert.DoesNotContain("A reminder with a new password has been sent", web.Html);
		}

		[Fact]
		public void ChangedPasswordKeepsMemberLoggedInThroughCookies()
		{
			string name, password;
			Web web = NewMemberWeb(out name, out password);
			web.Get("/Users/ChangePassword.aspx");
			web.Post("btnChangePassword", "edtNewPassword", "new1", "edtConfirmNewPassword", "other");
			// Matched as the site spells it.
			Assert.Equal("Confimation password must match new Password", Error(web.Html));
			web.Post("btnChangePassword", "edtNewPassword", "new1", "edtConfirmNewPassword", "new1");
			Assert.Equal("/Users/Profile.aspx", web.Url.AbsolutePath);
			Assert.Equal(name, Db.Login(name, "new1").UserDetails.UserName);
			// After the change the cookies hold neither password, yet still sign a new visit in.
			AssertNoCookieHolds(web, "new1");

			Web visit = NewVisit(web);
			visit.Get("/Users/Profile.aspx");
			Assert.Equal("/Users/Profile.aspx", visit.Url.AbsolutePath);
		}

		[Fact]
		public void ProfileChangesUserNameSignatureDisplayAndGeneralOptions()
		{
			string name, password;
			Web web = NewMemberWeb(out name, out password);
			string renamed = Db.Unique("n");
			web.Get("/Users/Profile.aspx");
			Assert.Contains("/Users/General.aspx", web.Html);
			web.Post("btnChangeUserName", "txtUserName", renamed);
			Assert.Contains("Succesfully changed user name", web.Html);

			web.Get("/Users/Profile.aspx");
			// Each form is posted right after a fresh get of its page, so the post carries that
			// page's own fields.
			web.Post("btnUpdateSinature", "txtSignature", "", "cbShowSignature", "on");
			Assert.Equal("Invalid signature, can not be blank", Error(web.Html));
			web.Get("/Users/Profile.aspx");
			web.Post("btnUpdateSinature", "txtSignature", "My sig", "cbShowSignature", "on");
			Assert.Contains("Succesfully updated signature", web.Html);

			web.Get("/Users/Display.aspx");
			web.Post("btnUpdateDisplayOptions", "cmbLanuages", "English", "cmbStyle", "Default");
			Assert.Contains("Succesfully updated display options", web.Html);

			web.Get("/Users/General.aspx");
			web.Post("btnUpdateGeneralOptions", "txtEMail", renamed + "@example.com", "txtRealName", "Real", "txtLocation", "There",
				"txtDateOfBirth", "03/04/1980");
			Assert.Contains("Succesfully updated general settings", web.Html);
			Assert.Equal("03/04/1980", Value(web.Get("/Users/General.aspx"), "txtDateOfBirth"));

			User user = Db.Login(renamed, password).UserDetails;
			Assert.Equal("My sig", user.Signature);
			Assert.True(user.ShowSignature);
			Assert.Equal("Default", user.Style);
			Assert.Equal("There", user.Location);
			Assert.Equal(new DateTime(1980, 4, 3), user.DOB.Date);

			// the general options need their own right, not the display options'
			SyleLix.Library.BOL.Admin admin = new SyleLix.Library.BOL.Admin(Db.Admin(), Db.BoardID);
			UserGroup general = admin.UserGroupCreate(Db.Unique("G"), true);
			admin.UserGroupAssignTask(general, SyleLix.Library.Enums.Task.UpdateGeneralOptions);
			// Takes the member out of every group, so the new group's single task is the only
			// right left.
			Db.Scalar("DELETE FROM DNFBB_USERTOUSERGROUPS WHERE USER_ID = @p0", user.ID);
			general.UserAdd(Db.Admin(), user);
			// Logs in anew after the group change before using the general page.
			web = new Web().Login(renamed, password);
			web.Get("/Users/General.aspx");
			web.Post("btnUpdateGeneralOptions", "txtEMail", renamed + "@example.com", "txtRealName", "Real", "txtLocation", "Elsewhere",
				"txtDateOfBirth", "03/04/1980");
			Assert.Contains("Succesfully updated general settings", web.Html);
			Assert.Equal("Elsewhere", Db.Login(renamed, password).UserDetails.Location);
		}

		[Fact]
		public void AdministratorAddsViewedMemberToGroup()
		{
			string name;
			User member = Db.NewMember(out name).UserDetails;
			UserSession admin = Db.Admin();
			UserGroup group = new SyleLix.Library.BOL.Admin(admin, Db.BoardID).UserGroupCreate(Db.Unique("G"), true);

			string path = "/Users/ViewProfile.aspx?userid=" + member.ID;
			Web web = new Web().Login("admin", "admin");
			Assert.Contains(name, web.Get(path));
			web.Post("btnAssignGroup", "lstUnassignedUserGroups", group.ID.ToString());
			// Newlines are replaced because "." does not match them here; the lookahead keeps the
			// match inside the assigned list.
			Assert.Matches("lstAssignedUserGroups[^>]*>(?:(?!</select>).)*" + group.Title, web.Html.Replace("\n", " "));
			Assert.True(group.UserIsAssigned(admin, Users.Find(admin, member.ID)));

			// members see the profile but not the groups
			string html = new Web().Login(name, Db.MailedPassword(name + "@example.com")).Get(path);
			Assert.Contains(name, html);
			Assert.DoesNotContain("lstAssignedUserGroups", html);
		}

		[Fact]
		public void MembersListSearchesByPartOfNameSorted()
		{
			string stem = Db.Unique("s");
			foreach (string n in new[] { "a" + stem + "x", "b" + stem + "y" })
				Db.Guest().UserCreate(n, n + "@example.com", "Real", "Here", "", Db.Ip);
			Web web = new Web();
			web.Get("/Users/Members.aspx");
			// An empty name is refused before any search.
			web.Post("btnSearch", "edtUserName", "", "cmbSortBy", "0", "cmbSortOrder", "1", "cmbReturnCount", "50");
			Assert.Equal("Invalid Search Criteria", Error(web.Html));

			// Sort order 0 gives descending names, so b comes before a; 1 below gives ascending.
			web.Post("btnSearch", "edtUserName", stem, "cmbSortBy", "0", "cmbSortOrder", "0", "cmbReturnCount", "50");
			Assert.Equal("", Error(web.Html));
			Assert.Matches("ViewProfile.aspx\\?userid=\\d+\">b" + stem + "y</a>.*ViewProfile.aspx\\?userid=\\d+\">a" + stem + "x</a>",
				web.Html.Replace("\n", " "));
			web.Post("btnSearch", "edtUserName", stem, "cmbSortBy", "0", "cmbSortOrder", "1", "cmbReturnCount", "50");
			Assert.Matches(">a" + stem + "x</a>.*>b" + stem + "y</a>", web.Html.Replace("\n", " "));
		}

		[Fact]
		public void GuestOnMemberPageLandsOnNoPermissionAndBannedMemberOnUserIsBanned()
		{
			Web web = new Web();
			web.Get("/Users/Profile.aspx");
			Assert.Equal("/Users/NoPermission.aspx", web.Url.AbsolutePath);
			Assert.Contains("You do not have permission to view this page", web.Html);

			string name;
			User member = Db.NewMember(out name).UserDetails;
			Db.Scalar("UPDATE DNFBB_USERS SET BANNED = 'T' WHERE ID = @p0", member.ID);
			web = new Web().Login(name, Db.MailedPassword(name + "@example.com"));
			web.Get("/Users/Profile.aspx");
			Assert.Equal("/Users/UserIsBanned.aspx", web.Url.AbsolutePath);
			Assert.Contains("You have been banned from this board.", web.Html);
		}
	}
}
