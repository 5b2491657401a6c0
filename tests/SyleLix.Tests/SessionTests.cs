using System;
using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using Xunit;

namespace SyleLix.Tests
{
	/// <summary>
	/// Issue 2: sessions, settings and permissions through the library
	/// </summary>
	public class SessionTests
	{
		[Fact]
		public void VisitorGetsGuestSession()
		{
			UserSession guest = Db.Guest();
			Assert.False(guest.IsLoggedIn);
			Assert.Equal("Guest", guest.UserDetails.UserName);
		}

		[Fact]
		public void MemberLogsInAndOut()
		{
			UserSession admin = Db.Admin();
			Assert.True(admin.IsLoggedIn);
			Assert.Equal("admin", admin.UserDetails.UserName);
			string id = admin.SessionID;
			admin.Logout();
			// After logout the old session id is refused when a session is built from it.
			Exception e = Assert.ThrowsAny<Exception>(() => new UserSession(id, true, false));
			Assert.Contains("Invalid Session ID", e.Message);
		}

		[Fact]
		public void WrongPasswordGivesSchemaMessage()
		{
			Exception e = Assert.ThrowsAny<Exception>(() => Db.Login("admin", "wrong"));
			// Matched exactly, so a change to the stored message text fails this test.
			Assert.Equal("Invalid username or password", e.Message);
		}

		[Fact]
		public void BoardSettingsRoundTripForAdminOnly()
		{
			Options options = new Options();
			string key = Db.Unique("k");
			// A key never set returns the default passed in.
			Assert.Equal("default", options.GetBoardSettings(Db.BoardID, "Board", key, "default"));
			options.SetBoardSettings(Db.Admin(), "Board", key, "stored");
			Assert.Equal("stored", options.GetBoardSettings(Db.BoardID, "Board", key, "default"));
			// A guest may not write board settings, and the failed write leaves the stored value
			// as it was.
			Assert.ThrowsAny<Exception>(() => options.SetBoardSettings(Db.Guest(), "Board", key, "guest"));
			Assert.Equal("stored", options.GetBoardSettings(Db.BoardID, "Board", key, "default"));
		}

		[Fact]
		public void AdminRightsFollowGroups()
		{
			UserSession admin = Db.Admin();
			Assert.Equal(PermissionResult.UserHasRights, admin.UserDetails.PermUserHasAdminRights);
			Assert.True(admin.IsAdmin);
			Assert.Equal(PermissionResult.NoRights, Db.Guest().UserDetails.PermUserHasAdminRights);
			Assert.False(Db.Guest().IsAdmin);
		}
	}
}
