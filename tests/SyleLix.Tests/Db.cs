using System;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using SyleLix.Library.BOL;
using Xunit;

// the tests share one board and one site: run them one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyleLix.Tests
{
	/// <summary>
	/// Reaches the test database directly (outbox) and opens library sessions as the website does
	/// </summary>
	public static class Db
	{
		public const long BoardID = 1;
		public const string Ip = "127.0.0.1";

		public static string Unique(string prefix)
		{
			// The result is the prefix plus the first 8 hex digits of a new Guid, e.g. "g" and 8
			// digits. This keeps names apart on the shared database across tests and runs.
			return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		public static UserSession Guest()
		{
			return UserSession.LoginGuestUser(BoardID, 1, false, Ip);
		}

		public static UserSession Login(string user, string password)
		{
			return UserSession.Login(BoardID, user, password, 1, false, Ip);
		}

		public static UserSession Admin()
		{
			return Login("admin", "admin");
		}

		public static string Scalar(string sql, params object[] args)
		{
			// Every call opens its own connection and disposes it. No connection is shared between
			// calls.
			using (MySqlConnection conn = new MySqlConnection("Server=127.0.0.1;Port=3307;Database=sylelix;Uid=sylelix;Pwd=sylelix;SslMode=None;CharSet=utf8"))
			{
				conn.Open();
				MySqlCommand cmd = new MySqlCommand(sql, conn);
				// Arguments bind in order to @p0, @p1 and so on, so the SQL must use those names.
				for (int i = 0; i < args.Length; i++)
					cmd.Parameters.AddWithValue("@p" + i, args[i]);
				object o = cmd.ExecuteScalar();
				// No row and SQL NULL both give null. Any other value comes back as text, e.g.
				// COUNT(*) of nothing gives "0".
				return o == null || o is DBNull ? null : o.ToString();
			}
		}

		/// <summary>
		/// The password in the newest mail of the outbox to this address
		/// </summary>
		public static string MailedPassword(string email)
		{
			// The newest mail to the address wins. With no mail, Scalar gives null and Regex.Match
			// throws.
			string body = Scalar("SELECT BODY FROM DNFBB_MAIL_OUTBOX WHERE MAIL_TO = @p0 ORDER BY ID DESC LIMIT 1", email);
			return Regex.Match(body, @"Password:\s*(\S+)").Groups[1].Value;
		}

		/// <summary>
		/// Makes a category with a forum open to every user group (as the admin)
		/// </summary>
		public static Forum NewForum(out Category category)
		{
			Admin a = new Admin(Admin(), BoardID);
			category = a.CategoryCreate(BoardID, Unique("Cat"), 1);
			Forum forum = a.ForumCreate(category, Unique("Forum"), 1);
			// Every existing group gets access, so any test session can see the forum.
			for (int i = 0; i < a.UserGroups.Count; i++)
				a.ForumUserGroupAdd(forum, a.UserGroups[i]);
			return forum;
		}

		/// <summary>
		/// Makes a member (registered as a guest does) and logs it in
		/// </summary>
		public static UserSession NewMember(out string name)
		{
			name = Unique("m");
			// The member registers through a guest session. Its password is known only from the
			// mailed message.
			Guest().UserCreate(name, name + "@example.com", "Real " + name, "Here", "", Ip);
			return Login(name, MailedPassword(name + "@example.com"));
		}
	}
}
