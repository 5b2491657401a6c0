/*
 * Provides the forum's data access against SQL Server. Nearly every implemented operation opens
 * its own connection, begins a transaction, runs one stored procedure and closes the connection in
 * a finally block. Inputs pass through the AddParam overloads, which check text length, and
 * results come back either as output parameters or as result-set columns read by position.
 * Procedures report failure as a code in @opEXCEPTION or in an exception column; a non-empty code
 * is turned into message text by GetExceptionMsg over a second connection and thrown. Writes
 * commit on success, most lookups roll back, and the Admin and User methods rewrap errors as
 * AdminException or UserException.
 */
namespace SyleLix.Library.DAL
{
	using System;
	using System.Web;
	using System.Data;
	using System.Diagnostics;
	using System.Collections;
	using System.Data.SqlClient;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Enums;
	using SyleLix.Library.Exceptions;


	/// <summary>
	/// Database Class for MSSQL
	/// </summary>
	internal class MSSQLDB : DatabaseBaseClass
	{
		/// <summary>
		/// Caches the server version string. Null means it has not been fetched yet, and
		/// GetDatabaseVersion fills it on first use.
		/// </summary>
		private string _DbVersion = null;

		/// <summary>
		/// Capacity hint for the list that GetExceptionMsgInfo builds, matching the three values
		/// that method adds.
		/// </summary>
		private const int _ExceptionOutputSize = 3;
		/// <summary>
		/// These values serve as both the list positions GetExceptionMsgInfo fills and the
		/// parameter indexes it reads from, so they must stay 0, 1 and 2 in this order.
		/// </summary>
		private enum ExceptionInfo
		{
			ID = 0,
			Error = 1,
			Message = 2
		}

		/// <summary>
		/// Leaves _DbVersion null, so the version query runs lazily through GetDatabaseVersion,
		/// using whatever connection string the base class holds.
		/// </summary>
		public MSSQLDB() : base()
		{
			
		}

		/// <summary>
		/// The version query runs during construction, so a bad connection string or an unreachable
		/// server makes the constructor itself throw.
		/// </summary>
		public MSSQLDB(string ConnString) : base(ConnString) 
		{
			// Opens and closes a separate connection just for this query, before any other call is
			// made on the object.
			_DbVersion = GetDBVersionInfo();
		}

		/// <summary>
		/// Queries at most once when the value is still null. If the query returned no rows, the
		/// cached value is the empty string, which is not null, so it is not fetched again.
		/// </summary>
		protected override string GetDatabaseVersion()
		{
			if (_DbVersion == null)
				_DbVersion = GetDBVersionInfo();

			return _DbVersion;
		}

		/// <summary>
		/// Encodes a flag in the one-character form the procedures take; for example, true becomes
		/// "T" and false becomes "F".
		/// </summary>
		private string BoolToStr(System.Boolean Value)
		{
			if (Value)
				return "T";
			return "F";
		}
		/// <summary>
		/// Only the exact string "T" maps to true. Lower-case "t", "F", an empty string and null
		/// all give false.
		/// </summary>
		private System.Boolean StrToBool(System.String Value)
		{
			if (Value == "T")
				return true;
			return false;
		}

		#region Private Helpers

		/// <summary>
		/// Every stored-procedure call needs this. Without it, the procedure name is sent as a
		/// plain text batch, and the added parameters are not passed to the procedure's arguments.
		/// </summary>
		private void PrepareCommand(SqlCommand cmd)
		{
			cmd.CommandType = CommandType.StoredProcedure;
		}

		/// <summary>
		/// General overload taking an explicit direction and value. No size is set here, so the
		/// parameter's length is not fixed by this method.
		/// </summary>
		private void AddParam(SqlCommand cmd, System.String ParamName, SqlDbType ParamType, ParameterDirection Direction, Object ParamValue)
		{
			cmd.Parameters.Add(ParamName, ParamType);
			cmd.Parameters[ParamName].Direction = Direction;
			cmd.Parameters[ParamName].Value = ParamValue;
		}
		/// <summary>
		/// Output overload: it sets Direction to Output and Size to 8000 and gives no value, so
		/// returned varchar text of up to 8000 characters fits. Size is also set for BigInt and Int
		/// outputs, where fixed-length types ignore it.
		/// </summary>
		private void AddParam(SqlCommand cmd, System.String ParamName, SqlDbType ParamType)
		{
			cmd.Parameters.Add(ParamName, ParamType);
			cmd.Parameters[ParamName].Size = 8000;
			cmd.Parameters[ParamName].Direction = ParameterDirection.Output;
		}
		/// <summary>
		/// Input overload with no length check, used for numbers, dates and values that may be
		/// null. A null value goes straight into the parameter.
		/// </summary>
		private void AddParam(SqlCommand cmd, System.String ParamName, SqlDbType ParamType, Object ParamValue)
		{
			cmd.Parameters.Add(ParamName, ParamType);
			cmd.Parameters[ParamName].Direction = ParameterDirection.Input;
			cmd.Parameters[ParamName].Value = ParamValue;
		}
		/// <summary>
		/// Length-checked text input. The value is cast to string first, so a non-string value
		/// throws InvalidCastException and a null string throws NullReferenceException when Length
		/// is read. With TextLength 50, a 50-character session ID passes and a 51-character one
		/// throws before any parameter is added.
		/// </summary>
		private void AddParam(SqlCommand cmd, System.String ParamName, SqlDbType ParamType, int TextLength, Object ParamValue)
		{
			string ParamString = (string) ParamValue;

			if (ParamString.Length > TextLength)
				throw new System.Exception("Text Exceeds permitted Length");

			cmd.Parameters.Add(ParamName, ParamType);
			// The declared size follows the limit checked above rather than the actual text
			// length; for example, a 10-character section is still declared as 60.
			cmd.Parameters[ParamName].Size		= TextLength;
			cmd.Parameters[ParamName].Direction = ParameterDirection.Input;
			cmd.Parameters[ParamName].Value		= ParamValue;
		}

 		/// <summary>
 		/// Looks up an exception code over a new connection of its own. This lets it run while the
 		/// caller still has a connection, transaction or open reader. The lookup writes nothing, so
 		/// its transaction is rolled back on both paths.
 		/// </summary>
 		private System.Collections.ArrayList GetExceptionMsgInfo(System.String ID)
		{
			System.Collections.ArrayList ExceptionMsgs = new System.Collections.ArrayList(_ExceptionOutputSize);
			
			SqlConnection conn = new SqlConnection(this._ConnString);
			// Opened before the try block, so a failure to open propagates without reaching the
			// finally that closes the connection.
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_EXCEPTION_MSG_GET";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					
					PrepareCommand(cmd);

					// Codes are limited to 50 characters; a longer code makes AddParam throw
					// before the lookup runs.
					AddParam(cmd, "@ipEXCEPTION", SqlDbType.VarChar, 50, ID);
					AddParam(cmd, "@opID", SqlDbType.VarChar);
					AddParam(cmd, "@opERROR", SqlDbType.VarChar);
					AddParam(cmd, "@opCOMMENTS", SqlDbType.VarChar);
						
					// The output parameters hold their values only once ExecuteNonQuery has
					// returned.
					cmd.ExecuteNonQuery();

					// Parameters are indexed in the order they were added. So ExceptionInfo.ID,
					// Error and Message read @ipEXCEPTION, @opID and @opERROR, and the three
					// values land at list positions 0, 1 and 2.
					ExceptionMsgs.Add((string) cmd.Parameters[(int) ExceptionInfo.ID].Value);
					ExceptionMsgs.Add((string) cmd.Parameters[(int) ExceptionInfo.Error].Value);
					ExceptionMsgs.Add((string) cmd.Parameters[(int) ExceptionInfo.Message].Value);

					t1.Rollback();
				}
				catch (Exception e)
				{
					// The text is written to the console first; then the lookup is rolled back and
					// the original exception is rethrown to the caller.
					Console.WriteLine(e.Message);
					t1.Rollback();
					throw;
				}
			}
			finally
			{
				// Runs on both success and failure, so the lookup's connection is always released
				// once it has opened.
				conn.Close();
			}

			return ExceptionMsgs;
		}


		/// <summary>
		/// Returns the list entry at ExceptionInfo.Message. Every caller wraps this text in a new
		/// Exception, which is why later catch blocks can match on message strings.
		/// </summary>
		private String GetExceptionMsg(System.String ID)
		{
			return GetExceptionMsgInfo(ID)[(int) ExceptionInfo.Message].ToString();
		}


		private String GetDBVersionInfo()
		{
			System.String DbVersion = "";
	
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "SELECT @@VERSION;";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					
					// The reader is left to be released by conn.Close in the finally below.
					SqlDataReader reader = cmd.ExecuteReader();
					if (reader.HasRows)
					{
						while (reader.Read())
						{
							DbVersion = reader.GetString(0);
						}
					}
				}
				catch 
				{
					// On failure the transaction is rolled back and the original exception
					// propagates. On success, the pending transaction ends when the connection is
					// closed.
					t1.Rollback();
					throw;
				}
			}
			finally
			{
				conn.Close();
			}

			return DbVersion;
		}

		#endregion

		#region DataBase Settings methods
		/// <summary>
		/// Writes one settings value for the session's board, keyed by section and key. Section and
		/// key are limited to 60 characters and the value to 2000, all checked before the call.
		/// </summary>
		public override String SetBoardSettings(UserSession Session, 
			System.String Section, System.String Key, System.String Value)
		{
			String rValue = "";

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				// Begun on the connection just opened; the command below must be given this same
				// transaction, or it cannot run on this connection.
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_SETTINGS_SET";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					
					PrepareCommand(cmd);

					// Session IDs are limited to 50 characters here, as in every session-based
					// call in this class.
					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipPSSECTION", SqlDbType.VarChar, 60, Section);
					AddParam(cmd, "@ipPSKEY", SqlDbType.VarChar, 60, Key);
					AddParam(cmd, "@ipPSVALUE", SqlDbType.VarChar, 2000, Value);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();
				
					// A non-empty code is turned into message text and thrown. This skips the
					// commit, and the catch below rolls back.
					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					// Parameters are indexed in add order, so index 3 is @ipPSVALUE, the value
					// passed in; that is the text this method returns.
					rValue = (String) cmd.Parameters[3].Value;
					t1.Commit();
				}
				catch 
				{
					t1.Rollback();
					throw;
				}
			}
			finally
			{
				conn.Close();
			}

			return rValue;
		}

		/// <summary>
		/// Reads a setting by board ID instead of by session, so no login is needed. Nothing is
		/// written, so the transaction is rolled back on both paths.
		/// </summary>
		public override String GetBoardSettings(System.Int64 BoardID, System.String Section, System.String Key)
		{
			String rValue = "";
	
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_SETTINGS_GET";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					
					PrepareCommand(cmd);

					// The board ID goes through the unchecked input overload because it is a
					// number, not text.
					AddParam(cmd, "@ipBOARDID", SqlDbType.BigInt, BoardID);
					AddParam(cmd, "@ipPSSECTION", SqlDbType.VarChar, 60, Section);
					AddParam(cmd, "@ipPSKEY", SqlDbType.VarChar, 60, Key);
					AddParam(cmd, "@opPSVALUE", SqlDbType.VarChar);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();
				
					// Throw the exception after the sp has completed
					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					// Index 3 is @opPSVALUE, the fourth parameter added: board ID, section and key
					// come first.
					rValue = (String) cmd.Parameters[3].Value;
					t1.Rollback();
				}
				catch 
				{
					t1.Rollback();
					throw;
				}
			}
			finally
			{
				conn.Close();
			}

			return rValue;
		}
		#endregion

		#region Security methods

		/// <summary>
		/// Maps the outcome of a permission check onto PermissionResult, so the expected refusals
		/// come back as results instead of exceptions.
		/// </summary>
		public override PermissionResult VerifyUserPermissions(UserSession Session, Task task)
		{
			PermissionResult result = PermissionResult.NoRights;

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();
			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_CHECK_TASK_PERMISSIONS";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					// Convert.ToInt64 turns the Task enum into its underlying number for the
					// BigInt parameter.
					AddParam(cmd, "@ipTASKID", SqlDbType.BigInt, Convert.ToInt64(task));
					AddParam(cmd, "@opUSERID", SqlDbType.BigInt);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					// Reached only when the procedure returned an empty exception code, which is
					// the only path to UserHasRights.
					result = PermissionResult.UserHasRights;
				}
				finally
				{
					// Runs on success and failure alike, so nothing this check does is kept. It
					// runs before the outer catch examines the message.
					t1.Rollback();
				}
			}
			catch (Exception e)
			{
				// The message is the text GetExceptionMsg looked up, so each case must match that
				// stored text exactly. For example, a lookup returning "User is banned" yields
				// UserIsBanned, while any other text, including SQL errors, is rethrown unchanged
				// by the default case.
				switch(e.Message)
				{
					case "User does not have rights for task":
						result = PermissionResult.NoRights;
						break;
					case "Invalid TaksID":
						result = PermissionResult.InvalidTaskID;
						break;
					case "User is banned":
						result = PermissionResult.UserIsBanned;
						break;
					case "Invalid Session ID":
						result = PermissionResult.InvalidSession;
						break;
					default:
						throw;
				}
			}
			finally 
			{
				conn.Close();
			}
		
			return result;
		}

		

		#endregion

		#region Authentication methods
		public override string Login(long BoardID, string Username, string Password, int Days, string IPAddress)
		{
			String result = "";

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();
			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_LOGIN";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipBOARDID", SqlDbType.BigInt, BoardID);
					AddParam(cmd, "@ipUSERNAME", SqlDbType.VarChar, 100, Username);
					AddParam(cmd, "@ipPASSWORD", SqlDbType.VarChar, 100, Password);
					// The end time is computed from the local clock. Days = 30 gives the current
					// local time plus 30 days; Days = 0 gives the current time itself.
					AddParam(cmd, "@ipENDSESSION", SqlDbType.DateTime, DateTime.Now.AddDays(Days));
					AddParam(cmd, "@ipIPADDRESS", SqlDbType.VarChar, 15, IPAddress);
					AddParam(cmd, "@opSESSION", SqlDbType.VarChar);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					// Index 5 is @opSESSION, the sixth parameter added. The commit follows, so the
					// new session is kept.
					result = (String) cmd.Parameters[5].Value;
					t1.Commit();
				}
				catch
				{
					t1.Rollback();
					throw;
				}
			}
			finally 
			{
				conn.Close();
			}

			return result;
		}
		/// <summary>
		/// Guest form of Login: it takes no credentials but follows the same end-time and IP-length
		/// rules.
		/// </summary>
		public override string LoginGuest(long BoardID, int Days, string IPAddress)
		{
			String result = "";

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();
			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_LOGIN_GUEST";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipBOARDID", SqlDbType.BigInt, BoardID);
					AddParam(cmd, "@ipENDSESSION", SqlDbType.DateTime, DateTime.Now.AddDays(Days));
					AddParam(cmd, "@ipIPADDRESS", SqlDbType.VarChar, 15, IPAddress);
					AddParam(cmd, "@opSESSION", SqlDbType.VarChar);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));
	
					// Index 3 is @opSESSION here, because only board ID, end time and IP come
					// before it.
					result = (String) cmd.Parameters[3].Value;
					t1.Commit();
				}
				catch
				{
					t1.Rollback();
					throw;
				}
			}
			finally 
			{
				conn.Close();
			}

			return result;
		}
		/// <summary>
		/// Ends a session. The change is committed only when no exception code comes back.
		/// </summary>
		public override void Logout(UserSession Session)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();
			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_LOGOUT";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));
		
					t1.Commit();
				}
				catch
				{
					t1.Rollback();
					throw;
				}
			}
			finally 
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Asks the database to reset the password of the account on this board that has this
		/// e-mail address (up to 100 characters).
		/// </summary>
		public override void UserSendPasswordReminder(long BoardID, System.String EMail)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USERS_PASSWORD_RESET";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipBOARDID", SqlDbType.BigInt, BoardID);
					AddParam(cmd, "@ipEMAIL", SqlDbType.VarChar, 100, EMail);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));
					
					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();

					// A message containing the users-table not-found text is replaced by "Invalid
					// EMail Address". Any other failure is rethrown as is, after the rollback
					// above.
					if (e.Message.IndexOf("Record not found in Table DNFBB_USERS") > -1)
						throw new Exception("Invalid EMail Address");
					throw;
				}
			}
			finally 
			{
				conn.Close();
			}
		}
		#endregion

		#region Board Methods
		/// <summary>
		/// Builds the categories the session can see from result-set rows. The output parameters
		/// are declared, but the values are read from the reader by column position.
		/// </summary>
		public override Categories CategoriesGet(UserSession Session)
		{
			Categories categories = new Categories(Session);

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_GET_VISIBLE_CATEGORIES";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opBOARD_ID", SqlDbType.BigInt);
					AddParam(cmd, "@opCATEGORY_ID", SqlDbType.BigInt);
					AddParam(cmd, "@opCATEGORY_NAME", SqlDbType.VarChar);
					AddParam(cmd, "@opCATEGORY_POSITION", SqlDbType.Int);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					// The rows are read while the transaction is still open; it is rolled back
					// only after the reader has been closed.
					SqlDataReader reader = cmd.ExecuteReader();
					try
					{
						if (reader.HasRows)
						{
							while (reader.Read())
							{
								// Columns are read by position: 0 board ID, 1 category ID, 2 name,
								// 3 position, 4 exception code. Reordering the procedure's columns
								// breaks these reads.
								long BoardID	= reader.GetInt64(0);
								long CategoryID	= reader.GetInt64(1);
								string Name		= reader.GetString(2);
								int Position	= reader.GetInt32(3);

								// Each row carries the exception code. The first row with a code
								// stops the loop, and the categories built so far are never
								// returned.
								if (reader.GetString(4) != "")
									throw new Exception(this.GetExceptionMsg(reader.GetString(4)));
				
								// Each Category keeps the session passed in, alongside the values
								// from its row.
								Category category = new Category(Session, BoardID, CategoryID, Name, Position);
								categories.Add(category);
							}
						}
					}
					catch (Exception e)
					{
						Debug.Assert(true, e.Message);
						throw;
					}
					finally
					{
						// Closing the reader before the rollback below is required, because the
						// connection cannot run another command while a reader is open on it
						// unless multiple active result sets are enabled.
						reader.Close();
					}
				}
				finally
				{
					// Unconditional, because this lookup writes nothing.
					t1.Rollback();
				}
			}
			finally 
			{
				conn.Close();
			}

			return categories;
		}

		public override SyleLix.Library.BOL.Category CategoryGet(UserSession Session, System.Int64 CategoryID)
		{
			return null;
		}

		#endregion

		#region Administration Methods

		#region Administration Miscellaneous Methods
		/// <summary>
		/// Checks whether a board exists; no session is needed. Despite being a read, it commits on
		/// success.
		/// </summary>
		public override bool AdminBoardExists(long BoardID)
		{
			bool rVal = false;

			SqlConnection con = new SqlConnection(this._ConnString);
			con.Open();

			try
			{
				SqlTransaction t1 = con.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_BOARD_EXISTS";

					SqlCommand cmd = new SqlCommand(sql, con, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipBOARDID", SqlDbType.BigInt, BoardID);
					// @opEXISTS is the second parameter added, which is why it is read below at
					// index 1.
					AddParam(cmd, "@opEXISTS", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();
				
					// Only the exact text "T" counts as true; any other value leaves false.
					rVal = ((string) cmd.Parameters[1].Value) == "T";

					t1.Commit();
				}
				catch(Exception e)
				{
					t1.Rollback();
					// Any failure, including a database error, becomes an AdminException carrying
					// only the original message text.
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				con.Close();
			}

			return rVal;
		}
		#endregion

		#region Administration forum censoring methods
		/// <summary>
		/// Adds a find-and-replace censor entry. Both strings are limited to 60 characters, checked
		/// before the call.
		/// </summary>
		public override Censor AdminCensorAdd(UserSession Session, System.String Find, System.String ReplaceWith)
		{
			Censor rCens = null;

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_CENSOR_CREATE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ip_FOR", SqlDbType.VarChar, 60, Find);
					AddParam(cmd, "@ipREPLACE_WITH", SqlDbType.VarChar, 60, ReplaceWith);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally 
			{
				conn.Close();
			}

			return rCens;
		}

		/// <summary>
		/// Deletes a censor entry; only censor.ID is sent.
		/// </summary>
		public override void AdminCensorDelete(UserSession Session, Censor censor)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_CENSOR_DELETE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCENSORID", SqlDbType.BigInt, censor.ID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally 
			{
				conn.Close();
			}	
		}

		/// <summary>
		/// Lists censor entries from result-set rows.
		/// </summary>
		public override Censors AdminCensorGet(UserSession Session)
		{
			Censors censors = new Censors();

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_CENSOR_GET";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					// @ipID, @ip_FOR and @ipREPLACE_WITH are added through the output overload, so
					// they are output parameters despite their prefix.
					AddParam(cmd, "@ipID", SqlDbType.BigInt);
					AddParam(cmd, "@ip_FOR", SqlDbType.VarChar);
					AddParam(cmd, "@ipREPLACE_WITH", SqlDbType.VarChar);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					SqlDataReader reader = cmd.ExecuteReader();
					try
					{
						if (reader.HasRows)
						{
							while (reader.Read())
							{
								// Column order: 0 ID, 1 find text, 2 replacement, 3 exception
								// code.
								long ID = reader.GetInt64(0); 
								string Find = reader.GetString(1); 
								string ReplaceWith = reader.GetString(2); 

								if (reader.GetString(3) != "")
									throw new Exception(this.GetExceptionMsg(reader.GetString(3)));

								Censor c = new Censor(ID, Find, ReplaceWith);
								censors.Add(c);

							}
						}
					}
					finally
					{
						reader.Close();
					}
					// Unlike most lookups here, this one commits. The finally above has already
					// closed the reader, which the commit requires.
					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally 
			{
				conn.Close();
			}

			return censors;
		}
		#endregion

		#region Administration Category Methods
		/// <summary>
		/// Reads the same row shape and column order as CategoriesGet, but through the admin
		/// procedure. Every failure, including one from the rollback, surfaces as AdminException.
		/// </summary>
		public override SyleLix.Library.BOL.Categories AdminCategoriesGet(UserSession Session)
		{
			Categories categories = new Categories(Session);

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					try
					{
						String sql = "DNF_ADMIN_CATEGORIES_GET";
						SqlCommand cmd = new SqlCommand(sql, conn, t1);
						PrepareCommand(cmd);

						AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@opBOARD_ID", SqlDbType.BigInt);
						AddParam(cmd, "@opCATEGORY_ID", SqlDbType.BigInt);
						AddParam(cmd, "@opCATEGORY_NAME", SqlDbType.VarChar);
						AddParam(cmd, "@opCATEGORY_POSITION", SqlDbType.Int);
						AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

						SqlDataReader reader = cmd.ExecuteReader();
						try
						{
							if (reader.HasRows)
							{
								while (reader.Read())
								{
									long BoardID	= reader.GetInt64(0);
									long CategoryID	= reader.GetInt64(1);
									string Name		= reader.GetString(2);
									int Position	= reader.GetInt32(3);

									if (reader.GetString(4) != "")
										throw new Exception(this.GetExceptionMsg(reader.GetString(4)));
				
									Category category = new Category(Session, BoardID, CategoryID, Name, Position);
									categories.Add(category);
								}
							}
						}
						catch (Exception e)
						{
							Debug.Assert(true, e.Message);
							throw;
						}
						finally
						{
							reader.Close();
						}
					}
					finally
					{
						// Rolls back whether reading succeeded or failed. An exception thrown here
						// is also caught below and wrapped.
						t1.Rollback();
					}
				}
				catch (Exception e)
				{
					throw new AdminException(e.Message);
				}
			}
			finally 
			{
				conn.Close();
			}

			return categories;
		}

		public override Category AdminCategoryCreate(UserSession Session, long BoardID, System.String Name, int Position)
		{
			Category c = null;

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_CATEGORY_CREATE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCATEGORYNAME", SqlDbType.VarChar, 100, Name);
					AddParam(cmd, "@ipPOSITION", SqlDbType.Int, Position);
					// @opCATEGORYID is the fourth parameter added, which is why it is read below
					// at index 3.
					AddParam(cmd, "@opCATEGORYID", SqlDbType.BigInt);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					// Unboxing to Int64 requires a real number. A DBNull value throws
					// InvalidCastException, which the catch turns into AdminException.
					System.Int64 CategoryID = (System.Int64) cmd.Parameters[3].Value;
					
					// BoardID is not sent to the procedure; it is only copied into the returned
					// Category.
					c = new Category(Session, BoardID, CategoryID, Name, Position);
					
					t1.Commit();
				}
				catch(Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}

			return c;
		}

		/// <summary>
		/// Deletes by Category.ID; the object's other fields are not sent.
		/// </summary>
		public override void AdminCategoryDelete(UserSession Session, SyleLix.Library.BOL.Category Category)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_CATEGORY_DELETE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCATEGORYID", SqlDbType.BigInt, Category.ID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch(Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Writes the name (up to 100 characters) and position for the category identified by
		/// Category.ID.
		/// </summary>
		public override void AdminCategoryUpdate(UserSession Session, SyleLix.Library.BOL.Category Category)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_CATEGORY_UPDATE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);
				
					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCATEGORYID", SqlDbType.BigInt, Category.ID);
					AddParam(cmd, "@ipCATEGORYNAME", SqlDbType.VarChar, 100, Category.Name);
					AddParam(cmd, "@ipPOSITION", SqlDbType.Int, Category.Position);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}
		#endregion

		#region Administration Forum Methods
		/// <summary>
		/// Lists a category's forums for administration. Topic and post counts, last poster and
		/// last post time are not read from the database; they are filled with 0, an empty string
		/// and the current time.
		/// </summary>
		public override Forums AdminForumsGet(UserSession Session, Category category)
		{
			Forums forums = new Forums();

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_FORUMS_GET";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					// Only category.ID is sent, but the whole category object is passed to every
					// Forum built below.
					AddParam(cmd, "@ipCATEGORYID", SqlDbType.BigInt, category.ID);
					AddParam(cmd, "@opFORUMID", SqlDbType.BigInt);
					AddParam(cmd, "@opNAME", SqlDbType.VarChar);
					AddParam(cmd, "@opURL", SqlDbType.VarChar);
					AddParam(cmd, "@opDESCRIPTION", SqlDbType.VarChar);
					AddParam(cmd, "@opPOSITION", SqlDbType.Int);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					SqlDataReader reader = cmd.ExecuteReader();
					try
					{
						if (reader.HasRows)
						{
							while (reader.Read())
							{
								// Columns are read by position: 0 ID, 1 name, 2 URL, 3
								// description, 4 position, 5 exception code. This order differs
								// from the order in which the output parameters are declared.
								long ID = reader.GetInt64(0);
								string Name = reader.GetString(1);
								string Description = reader.GetString(3);
								string URL = reader.GetString(2);

								int	NumberOfTopics = 0; 
								int NumberOfPosts = 0;

								long LastPosterID = 0;
								string LastPosterName = String.Empty;
								

								System.DateTime LastPost = System.DateTime.Now;


								int Position = reader.GetInt32(4);

								if (reader.GetString(5) != "")
									throw new Exception(this.GetExceptionMsg(reader.GetString(5)));

								Forum forum = new Forum
									(Session, ID, Name, Description, URL, NumberOfTopics, NumberOfPosts, LastPosterID, LastPosterName, LastPost, Position, 
									category);
			
								forums.Add(forum);
							}
						}
					}
					catch (Exception e)
					{
						// Only errors raised while reading rows are wrapped in AdminException. A
						// failure in ExecuteReader or earlier propagates unchanged.
						throw new AdminException(e.Message);
					}
					finally
					{
						reader.Close();
					}
				}
				finally
				{
					t1.Rollback();
				}
			}
			finally 
			{
				conn.Close();
			}

			return forums;
		}

		/// <summary>
		/// Creates a forum in a category. Name is sent as both the name and the description, and
		/// the URL is sent as an empty string.
		/// </summary>
		public override Forum AdminForumCreate(UserSession Session, Category category, System.String Name, int Position)
		{
			Forum forum = null;

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_FORUM_CREATE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCATEGORYID", SqlDbType.BigInt, category.ID);
					// The name is checked against 50 characters even though the description slot
					// allows 2000, so a 60-character name throws before the call.
					AddParam(cmd, "@ipNAME", SqlDbType.VarChar, 50, Name);
					AddParam(cmd, "@ipURL", SqlDbType.VarChar, 100, "");
					AddParam(cmd, "@ipDESCRIPTION", SqlDbType.VarChar, 2000, Name);
					AddParam(cmd, "@ipPOSITION", SqlDbType.Int, Position);
					AddParam(cmd, "@opFORUMID", SqlDbType.BigInt);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					// Index 6 is @opFORUMID, which comes after session, category, name, URL,
					// description and position.
					System.Int64 ForumID = (System.Int64) cmd.Parameters[6].Value;
					
			
					// ID, Name, Description, URL, NumberOfTopics, NumberOfPosts, 
					// LastPosterID, LastPosterName, LastPost, Position
					forum = new Forum
						(Session, ForumID, Name, Name, "", 0, 0, 1, "", DateTime.Now, Position, 
						category);
					
					t1.Commit();
				}
				catch(Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}

			return forum;
		}
	
		/// <summary>
		/// Deletes a forum by forum.ID and commits only when no exception code is returned.
		/// </summary>
		public override void AdminForumDelete(UserSession Session, SyleLix.Library.BOL.Forum forum)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_FORUM_DELETE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUMID", SqlDbType.BigInt, forum.ID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Sends every editable field of the forum. Because forum.Category.ID is read,
		/// forum.Category must not be null.
		/// </summary>
		public override void AdminForumUpdate(UserSession Session, SyleLix.Library.BOL.Forum forum)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_FORUM_ALTER";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUMID", SqlDbType.BigInt, forum.ID);
					AddParam(cmd, "@ipCATEGORYID", SqlDbType.BigInt, forum.Category.ID);
					// Name is limited to 100 characters here, while AdminForumCreate checks the
					// same field against 50.
					AddParam(cmd, "@ipNAME", SqlDbType.VarChar, 100, forum.Name);
					AddParam(cmd, "@ipURL", SqlDbType.VarChar, 100, forum.URL);
					AddParam(cmd, "@ipDESCRIPTION", SqlDbType.VarChar, 2000, forum.Description);
					AddParam(cmd, "@ipPOSITION", SqlDbType.Int, forum.Position);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					// PrepareCommand only sets CommandType, so calling it after the parameters are
					// added has the same effect, as long as it comes before execution.
					PrepareCommand(cmd);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Lists the user groups linked to a forum. Row columns are 0 board ID, 1 group ID, 2
		/// title, 3 group type, 4 active flag and 5 exception code.
		/// </summary>
		public override UserGroups AdminForumGetUserGroups(UserSession Session, Forum forum)
		{
			UserGroups usergroups = new UserGroups();

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_FORUMS_GET_USER_GRPS";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUMID", SqlDbType.BigInt, forum.ID);
					AddParam(cmd, "@opBOARDID", SqlDbType.BigInt);
					AddParam(cmd, "@opID", SqlDbType.BigInt);
					AddParam(cmd, "@opTITLE", SqlDbType.VarChar);
					AddParam(cmd, "@opGROUP_TYPE", SqlDbType.SmallInt);
					AddParam(cmd, "@opGROUP_ACTIVE", SqlDbType.VarChar);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					SqlDataReader reader = cmd.ExecuteReader();
					try
					{
						if (reader.HasRows)
						{
							while (reader.Read())
							{
								// The exception column is checked before any other column of the
								// row is read.
								if (reader.GetString(5) != "")
									throw new Exception(this.GetExceptionMsg(reader.GetString(5)));

								// Active is true only for exactly "T". Column 3 is cast straight
								// to UserGroupType without a range check, so an unknown number
								// yields an undefined enum value.
								UserGroup usergroup = new UserGroup(reader.GetInt64(0), reader.GetInt64(1), 
									reader.GetString(2), reader.GetString(4) == "T", 
									(SyleLix.Library.Enums.UserGroupType) reader.GetInt32(3));
							
								usergroups.Add(usergroup);
							}
						}
					}
					catch(Exception e)
					{
						Debug.Assert(true, e.Message, e.StackTrace);
						throw;
					}
					finally
					{
						reader.Close();
					}

					// The lookup is rolled back after the reader is closed. On failure, the catch
					// below rolls back and wraps the error.
					t1.Rollback();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}

			return usergroups;
		}

		#endregion

		#region Administration UserGroup Methods
		/// <summary>
		/// Lists all user groups for the session. It uses the same column layout as
		/// AdminForumGetUserGroups, with the group type read as a 16-bit value.
		/// </summary>
		public override UserGroups AdminUserGroupsGet(UserSession Session)
		{
			UserGroups usergroups = new UserGroups();

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_USERGROUPS_GET";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opBOARDID", SqlDbType.BigInt);
					AddParam(cmd, "@opID", SqlDbType.BigInt);
					AddParam(cmd, "@opTITLE", SqlDbType.VarChar);
					AddParam(cmd, "@opGROUP_TYPE", SqlDbType.SmallInt);
					AddParam(cmd, "@opGROUP_ACTIVE", SqlDbType.VarChar);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					SqlDataReader reader = cmd.ExecuteReader();
					try
					{
						if (reader.HasRows)
						{
							while (reader.Read())
							{
								if (reader.GetString(5) != "")
									throw new Exception(this.GetExceptionMsg(reader.GetString(5)));

								UserGroup usergroup = new UserGroup(reader.GetInt64(0), reader.GetInt64(1), 
									reader.GetString(2), reader.GetString(4) == "T", 
									(SyleLix.Library.Enums.UserGroupType) reader.GetInt16(3));
							
								usergroups.Add(usergroup);
							}
						}
					}
					catch(Exception e)
					{
						Debug.Assert(	true, 
										e.Message, 
										e.StackTrace);

						throw;
					}
					finally
					{
						reader.Close();
					}
					t1.Rollback();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			catch (Exception e)
			{
				// This outer catch only rethrows, so callers still see the AdminException from the
				// inner catch, or any connection-level error unchanged.
				Debug.Assert(	true, 
								e.Message, 
								e.StackTrace);

				throw;
			}
			finally
			{
				conn.Close();
			}

			return usergroups;
		}
		

		/// <summary>
		/// Deletes the group identified by usergroup.ID.
		/// </summary>
		public override void AdminUserGroupDelete(UserSession Session, SyleLix.Library.BOL.UserGroup usergroup)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_USERGROUPS_DELETE";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipID", SqlDbType.BigInt, usergroup.ID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));
					
					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Writes the title and active flag; the group type is not sent.
		/// </summary>
		public override void AdminUserGroupUpdate(UserSession Session, SyleLix.Library.BOL.UserGroup usergroup)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_USERGROUPS_ALTER";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipID", SqlDbType.BigInt, usergroup.ID);
					AddParam(cmd, "@ipTITLE", SqlDbType.VarChar, 50, usergroup.Title);
					// The flag is sent as the one-character text "T" or "F", so the 1-character
					// limit always holds.
					AddParam(cmd, "@ipGROUP_ACTIVE", SqlDbType.VarChar, 1, usergroup.Active ? "T": "F");
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
		
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Creates a group and builds the returned UserGroup from the row the procedure sends back,
		/// rather than from the inputs.
		/// </summary>
		public override UserGroup AdminUserGroupCreate(UserSession Session, System.String Name, System.Boolean Active)
		{
			UserGroup usergroup = null;

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_USERGROUPS_CREATE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipNAME", SqlDbType.VarChar, 100, Name);
					// Same "T"/"F" encoding as BoolToStr, written inline.
					AddParam(cmd, "@ipACTIVE", SqlDbType.VarChar, 1, Active ? "T":"F");
					AddParam(cmd, "@opBOARDID", SqlDbType.BigInt);
					AddParam(cmd, "@opID", SqlDbType.BigInt);
					AddParam(cmd, "@opTITLE", SqlDbType.VarChar);
					AddParam(cmd, "@opGROUP_TYPE", SqlDbType.SmallInt);
					AddParam(cmd, "@opGROUP_ACTIVE", SqlDbType.VarChar);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					SqlDataReader reader = cmd.ExecuteReader();
					// The reader is closed on both branches before Commit, because the connection
					// cannot commit while a reader is still open on it.
					if (reader.HasRows)
					{
						try
						{
							while (reader.Read())
							{
								if (reader.GetString(5) != "")
									throw new Exception(this.GetExceptionMsg(reader.GetString(5)));

								// If several rows come back, the last one wins. If none come back,
								// the method returns null after committing.
								usergroup = new UserGroup(reader.GetInt64(0), reader.GetInt64(1), 
									reader.GetString(2), reader.GetString(4) == "T", 
									(SyleLix.Library.Enums.UserGroupType) reader.GetInt32(3));
							}
						}
						catch (Exception e)
						{
							Debug.Assert(true, e.Message, e.StackTrace);
							throw;
						}
						finally
						{
							reader.Close();
						}
					}
					else
						reader.Close();
					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}

			return usergroup;
		}

		/// <summary>
		/// Links a user group to a forum by their IDs and commits only when no exception code is
		/// returned.
		/// </summary>
		public override void AdminForumUserGroupAdd(UserSession Session, Forum forum, UserGroup usergroup)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USRGRPSTOFORUM_INS";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUM_ID", SqlDbType.BigInt, forum.ID);
					AddParam(cmd, "@ipUSERGROUP_ID", SqlDbType.BigInt, usergroup.ID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();
				
					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Removes the forum-to-group link. Its parameters mirror AdminForumUserGroupAdd.
		/// </summary>
		public override void AdminForumUserGroupRemove(UserSession Session, Forum forum, UserGroup usergroup)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USRGRPSTOFORUM_DEL";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUM_ID", SqlDbType.BigInt, forum.ID);
					AddParam(cmd, "@ipUSERGROUP_ID", SqlDbType.BigInt, usergroup.ID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
		
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Answers whether a group holds a task permission. The check commits rather than rolling
		/// back.
		/// </summary>
		public override bool AdminUserGroupHasPermission(UserSession Session,
														UserGroup usergroup, Task task)
		{
			bool rVal = false;

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_USERGROUPS_HAS_PERM";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipGROUPID", SqlDbType.BigInt, usergroup.ID);
					// The task is sent as a 32-bit Int here, while VerifyUserPermissions sends the
					// same enum as BigInt.
					AddParam(cmd, "@ipTASKID", SqlDbType.Int, (int) task);
					AddParam(cmd, "@opHAS_PERMISSION", SqlDbType.VarChar);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
		
					cmd.ExecuteNonQuery();
				
					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					// Only an exact "T" sets true; empty or any other text leaves false.
					if ((string) cmd.Parameters["@opHAS_PERMISSION"].Value == "T")
						rVal = true;
					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}

			return rVal;
		}

		/// <summary>
		/// Grants a task to a group. Stored-procedure parameters bind by name, so the
		/// task-before-group order here does not affect the call.
		/// </summary>
		public override void AdminUserGroupAssignTask(UserSession Session,
														UserGroup usergroup, Task task)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_USRGRP_TASK_ASSIGN";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTASKID", SqlDbType.Int, (int) task);
					AddParam(cmd, "@ipUSERGROUPID", SqlDbType.BigInt, usergroup.ID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
		
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Revokes a task from a group, using the same parameters as AdminUserGroupAssignTask.
		/// </summary>
		public override void AdminUserGroupUnAssignTask(UserSession Session,
													UserGroup usergroup, Task task)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_USRGRP_TASK_UNASSIGN";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTASKID", SqlDbType.Int, (int) task);
					AddParam(cmd, "@ipUSERGROUPID", SqlDbType.BigInt, usergroup.ID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
		
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		#endregion

		#region Administration Rank Methods
		/// <summary>
		/// Reads ranks as ID, name and minimum post count per row, with the exception code in
		/// column 3. Nothing is written, so the transaction is rolled back.
		/// </summary>
		public override SyleLix.Library.BOL.Ranks AdminRanksGet(UserSession Session)
		{
			Ranks ranks = new Ranks();

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_RANKS_GET";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opID", SqlDbType.BigInt);
					AddParam(cmd, "@opRANK", SqlDbType.VarChar);
					// Minimum posts is a 16-bit value, matching the short stored in each Rank.
					AddParam(cmd, "@opMIN_POSTS", SqlDbType.SmallInt);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					SqlDataReader reader = cmd.ExecuteReader();
					try
					{
						if (reader.HasRows)
						{
							while (reader.Read())
							{
								long ID				= reader.GetInt64(0);
								string Name			= reader.GetString(1);
								short MinimumPosts	= reader.GetInt16(2);

								if (reader.GetString(3) != "")
									throw new Exception(this.GetExceptionMsg(reader.GetString(3)));
				
								Rank rank = new Rank(ID, Name, MinimumPosts);
								ranks.Add(rank);
							}
						}
					}
					finally
					{
						reader.Close();
					}

					t1.Rollback();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally 
			{
				conn.Close();
			}

			return ranks;
		}

		/// <summary>
		/// Updates a rank's name (up to 100 characters) and its minimum posts by rank ID.
		/// </summary>
		public override void AdminRanksUpdate(UserSession Session, SyleLix.Library.BOL.Rank rank)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_RANK_ALTER";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipRANKID", SqlDbType.BigInt, rank.ID);
					AddParam(cmd, "@ipRANK", SqlDbType.VarChar, 100, rank.Name);
					AddParam(cmd, "@ipPOSTS", SqlDbType.SmallInt, rank.MinimumPosts);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
		
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));
					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally 
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Deletes a rank by rank.ID.
		/// </summary>
		public override void AdminRanksDelete(UserSession Session, SyleLix.Library.BOL.Rank rank)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_RANK_DELETE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipRANKID", SqlDbType.BigInt, rank.ID);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
		
					cmd.ExecuteNonQuery();
				
					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new AdminException(e.Message);
				}
			}
			finally 
			{
				conn.Close();
			}
		}

		public override Rank AdminRanksCreate(UserSession Session, string Name, short MinimumPosts)
		{
			Rank rank = null;

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_ADMIN_RANK_CREATE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipRANK", SqlDbType.VarChar, 100, Name);
					AddParam(cmd, "@ipPOSTS", SqlDbType.SmallInt, MinimumPosts);
					AddParam(cmd, "@opNEWID", SqlDbType.BigInt);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					// Index 3 is @opNEWID, after session, name and minimum posts.
					long ID	= (long) cmd.Parameters[3].Value;
					
					rank = new Rank(ID, Name, MinimumPosts);
					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					// The procedure reports a duplicate minimum-post count with this text, which
					// is replaced by a clearer AdminException. For example, creating a second rank
					// for 10 posts gives this message. Other failures keep their original message.
					if (e.Message.IndexOf("Failed to create rank as a rank already exists for that many posts") > -1)
						throw new AdminException("Ranks must have a unique value for Minimum Posts");
					throw new AdminException(e.Message);
				}
			}
			finally 
			{
				conn.Close();
			}

			return rank;
		}
		#endregion

		#region Administration Usergroup Default Methods

		public override void AdminDefaultUserGroupAdd(UserSession Session, UserGroup Usergroup)
		{
		}
		public override void AdminDefaultUserGroupDelete(UserSession Session, UserGroup Usergroup)
		{
		}

		public override UserGroups AdminDefaultUserGroups(UserSession Session)
		{
			return null;
		}
		#endregion

		#region Administration UserGroup Users Methods

		public override void UserGroupUserAdd(UserSession Session, 
											UserGroup usergroup, User user)
		{
		}
		public override void UserGroupUserRemove(UserSession Session, 
											UserGroup usergroup, User user)
		{
		}

		public override Users UserGroupUsers(UserSession Session, UserGroup usergroup)
		{
			return null;
		}

		public override bool UserGroupUserIsMember(UserSession Session, 
											UserGroup usergroup, User user)
		{
			return false;
		}

		#endregion

		#endregion

		#region Forum Methods
		/// <summary>
		/// Lists the forums of a category that the session can see, including counts and last-post
		/// details. Nothing is written, so the transaction is always rolled back, and errors
		/// propagate unwrapped.
		/// </summary>
		public override Forums GetForums(UserSession Session, Category category)
		{
			Forums forums = new Forums();

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_GET_VISIBLE_FORUMS";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCATEGORYID", SqlDbType.BigInt, category.ID);
					AddParam(cmd, "@opFORUM_ID", SqlDbType.BigInt);
					AddParam(cmd, "@opFORUM_NAME", SqlDbType.VarChar);
					AddParam(cmd, "@opFORUM_DESCRIPTION", SqlDbType.VarChar);
					AddParam(cmd, "@opREDIRECT_URL", SqlDbType.VarChar);
					AddParam(cmd, "@opNUM_TOPICS", SqlDbType.Int);
					AddParam(cmd, "@opNUM_POSTS", SqlDbType.Int);
					AddParam(cmd, "@opLAST_POSTER_ID", SqlDbType.BigInt);
					AddParam(cmd, "@opLAST_POSTER_NAME", SqlDbType.VarChar);
					AddParam(cmd, "@opLAST_POST", SqlDbType.DateTime);
					AddParam(cmd, "@opPOSITION", SqlDbType.Int);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					SqlDataReader reader = cmd.ExecuteReader();
					try
					{
						if (reader.HasRows)
						{
							while (reader.Read())
							{
								// Column order: 0 ID, 1 name, 2 description, 3 URL, 4 topics, 5
								// posts, 6 last poster ID, 7 last poster name, 8 last post time, 9
								// position, 10 exception code.
								long ID				= reader.GetInt64(0);
								string Name			= reader.GetString(1);
								string Description	= reader.GetString(2);
								string URL			= reader.GetString(3);

								int	NumberOfTopics	= reader.GetInt32(4); 
								int NumberOfPosts	= reader.GetInt32(5);

								long LastPosterID			= reader.GetInt64(6);
								string LastPosterName		= reader.GetString(7);
								// Only this column tolerates null; a null last post becomes a date
								// parsed from "1/1/1000". That text reads as 1 January in both
								// day-first and month-first cultures.
								System.DateTime LastPost	= (reader.IsDBNull(8)) ? System.DateTime.Parse("1/1/1000") : reader.GetDateTime(8);

								int Position		= reader.GetInt32(9);

								// The exception column is checked after the row's other fields
								// have been read.
								if (reader.GetString(10) != "")
									throw new Exception(this.GetExceptionMsg(reader.GetString(10)));

								Forum forum = new Forum
									(Session, ID, Name, Description, URL, NumberOfTopics, NumberOfPosts, LastPosterID, LastPosterName, LastPost, Position, 
									category);
			
								forums.Add(forum);
							}
						}
					}
					finally
					{
						reader.Close();
					}
				}
				finally
				{
					t1.Rollback();
				}
			}
			finally 
			{
				conn.Close();
			}

			return forums;
		}

		public override SyleLix.Library.BOL.Forum ForumGet(UserSession Session, System.Int64 ForumID)
		{
			return null;
		}
		#endregion

		#region Topic Methods

		public override SyleLix.Library.BOL.Topic TopicCreate(UserSession Session, SyleLix.Library.BOL.Forum forum, 
			System.String IPAddress, System.String Subject, System.String Message, System.Boolean Subscribe, 
			System.Boolean ShowSmilies, System.Boolean ShowImgTags, System.Boolean ShowBBCode)
		{
			return null;
		}
		public override Topics TopicsGet(UserSession Session, SyleLix.Library.BOL.Forum forum)
		{
			return null;
		}
		public override SyleLix.Library.BOL.Topic TopicGet(UserSession Session, System.Int64 TopicID)
		{
			return null;
		}
		public override void TopicIncrementCount(UserSession Session, SyleLix.Library.BOL.Topic topic)
		{
		}
		public override void TopicClosed(UserSession Session, SyleLix.Library.BOL.Topic topic, System.Boolean Closed)
		{
		}
		public override void TopicSticky(UserSession Session, SyleLix.Library.BOL.Topic topic, System.Boolean Sticky)
		{
		}
		public override void TopicSubject(UserSession Session, SyleLix.Library.BOL.Topic topic, System.String Subject)
		{
		}
		public override void TopicMoveForum(UserSession Session, SyleLix.Library.BOL.Topic topic, SyleLix.Library.BOL.Forum NewForum)
		{
		}
		public override void TopicDelete(UserSession Session, SyleLix.Library.BOL.Topic topic)
		{
		}

		public override void TopicSubscribe(UserSession Session, SyleLix.Library.BOL.User user, SyleLix.Library.BOL.Topic topic)
		{
		}
		public override void TopicUnsubscribe(UserSession Session, SyleLix.Library.BOL.User user, SyleLix.Library.BOL.Topic topic)
		{
		}
		public override bool TopicSubscribed(UserSession Session, SyleLix.Library.BOL.User user, SyleLix.Library.BOL.Topic topic)
		{
			return false;
		}
		#endregion

		#region Post Methods

		public override SyleLix.Library.BOL.Post PostGet(UserSession Session, System.Int64 PostID)
		{
			return null;
		}

		public override void PostUpdate(UserSession Session, SyleLix.Library.BOL.Post post)
		{
		}

		public override Posts PostsGet(UserSession Session, SyleLix.Library.BOL.Topic topic)
		{
			return null;
		}
		public override void PostAdd(UserSession Session, SyleLix.Library.BOL.Topic topic, System.String IPAddress, 
							System.String message, System.Boolean Subscribe, System.Boolean ShowSmilies, 
							System.Boolean ShowImgTags, System.Boolean ShowBBCode)
		{
		}
		public override void PostDelete(UserSession Session, SyleLix.Library.BOL.Post post)
		{
		}
		#endregion

		#region Forum Subscription Methods
		public override void UserSubscribeToForum(UserSession Session, SyleLix.Library.BOL.Forum forum, SyleLix.Library.BOL.User user, System.Boolean Subscribe)
		{
		}
		public override bool UserSubscribedToForum(UserSession Session, SyleLix.Library.BOL.User user, SyleLix.Library.BOL.Forum forum)
		{
			return false;
		}
		#endregion

		#region User Methods

		/// <summary>
		/// Marks a user account verified, using the user ID and a code of up to 25 characters.
		/// </summary>
		public override void UserVerify(UserSession Session, System.Int64 UserID, System.String VerificationCode)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USER_VERIFY";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSERID", SqlDbType.BigInt, UserID);
					AddParam(cmd, "@ipVERIFICATIONCODE", SqlDbType.VarChar, 25, VerificationCode);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch
				{
					t1.Rollback();
					// Every failure, whether a bad code, a length error or a database error, is
					// replaced by one fixed message, and the original exception is not passed on.
					throw new System.Exception("Failed to verify user account.  Please contact the forum's Administrator");
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Loads one user. Only the first row of the result is used, and with no rows the method
		/// returns null.
		/// </summary>
		public override User UserGet(UserSession Session, long UserID)
		{
			User u = null;

			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USERS_GET";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);
					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					// A UserID of 0 is sent as a null parameter value instead of the number 0.
					AddParam(cmd, "@ipID", SqlDbType.BigInt, ((UserID == 0) ? null : (object) UserID));
					AddParam(cmd, "@opBOARDID", SqlDbType.BigInt);
					AddParam(cmd, "@opID",  SqlDbType.BigInt);
					AddParam(cmd, "@opUSERNAME", SqlDbType.VarChar);
					AddParam(cmd, "@opPWORD", SqlDbType.VarChar);
					AddParam(cmd, "@opEMAIL", SqlDbType.VarChar);
					AddParam(cmd, "@opUSER_ACTIVE", SqlDbType.VarChar);
					AddParam(cmd, "@opTITLE", SqlDbType.VarChar);
					AddParam(cmd, "@opREALNAME", SqlDbType.VarChar);
					AddParam(cmd, "@opDOB", SqlDbType.DateTime);
					AddParam(cmd, "@opURL", SqlDbType.VarChar);
					AddParam(cmd, "@opLOCATION", SqlDbType.VarChar);
					AddParam(cmd, "@opSIGNATURE", SqlDbType.VarChar);
					AddParam(cmd, "@opSHOW_SIG", SqlDbType.VarChar);
					AddParam(cmd, "@opLANG", SqlDbType.VarChar);
					AddParam(cmd, "@opSTYLE", SqlDbType.VarChar);
					AddParam(cmd, "@opNUM_POSTS", SqlDbType.Int);
					AddParam(cmd, "@opLAST_POST", SqlDbType.DateTime);
					AddParam(cmd, "@opDATE_REGISTERED", SqlDbType.DateTime);
					AddParam(cmd, "@opREGISTRATION_IP", SqlDbType.VarChar);
					AddParam(cmd, "@opLAST_VISIT", SqlDbType.DateTime);
					AddParam(cmd, "@opADMIN_NOTES", SqlDbType.VarChar);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					SqlDataReader reader = cmd.ExecuteReader();
					try
					{
						if (reader.Read())
						{
							// Columns by position: 0 board, 1 ID, 2 username, 3 password, 4
							// e-mail, 5 active, 6 title, 7 real name, 8 birth date, 9 URL, 10
							// location, 11 signature, 12 show-signature, 13 language, 14 style, 15
							// post count, 16 last post, 17 registered, 18 registration IP, 19 last
							// visit, 20 admin notes, 21 exception code.
							long boardid			= reader.GetInt64(0);
							long id					= reader.GetInt64(1);
							string username			= reader.GetString(2);
							string password			= reader.GetString(3);
							string email			= reader.GetString(4);
							bool useractive			= (reader.GetString(5) == "T");
							string title			= reader.GetString(6);
							string realname			= reader.GetString(7);
							string url				= reader.GetString(9);
							string location			= reader.GetString(10);
							string signature		= reader.GetString(11);
							bool showsignature		= (reader.GetString(12) == "T");
							string language			= reader.GetString(13);
							string style			= reader.GetString(14);
							int numberofposts		= reader.GetInt32(15);
							
							// Only columns 8, 16, 17 and 19 are null-checked. When one of them is
							// null, its date stays at default(DateTime), 1 January of year 1.
							DateTime dateregistered		= new DateTime();
							DateTime lastposttime		= new DateTime();
							DateTime lastvisit			= new DateTime();

							DateTime dob = new DateTime();
							if (!reader.IsDBNull(8))
								dob = reader.GetDateTime(8);

							if (!reader.IsDBNull(16))
								lastposttime = reader.GetDateTime(16);
							if (!reader.IsDBNull(17))
								dateregistered = reader.GetDateTime(17);
							string registrationip	= reader.GetString(18);
							if (!reader.IsDBNull(19))
								lastvisit = reader.GetDateTime(19);
							string adminnotes		= reader.GetString(20);
							string exception		= reader.GetString(21);
							if (exception != "")
								throw new Exception(this.GetExceptionMsg(exception));

							// Slots not filled from the row get fixed values: an empty string
							// after the URL, 0 after the post count, and an empty string and false
							// at the end.
							u = new User(Session, id, username, email, useractive, 
								title, realname, dob, url, "", location, signature, 
								showsignature, language, style, numberofposts, 0, lastposttime, 
								dateregistered, registrationip, lastvisit, adminnotes, "", false);
						}
					}
					finally
					{
						reader.Close();
					}
				}
				finally
				{
					t1.Rollback();
				}
			}
			catch (Exception e)
			{
				// Any exception from this method's work ends up here. A message containing "Record
				// not found" becomes a fixed not-found UserException; others keep their text.
				if (e.Message.IndexOf("Record not found") > -1)
					throw new UserException("Invalid User/User not found.");
				throw new UserException(e.Message);
			}
			finally
			{
				conn.Close();
			}

			return u;
		}

		/// <summary>
		/// Changes a password (up to 100 characters) and commits only when no exception code is
		/// returned.
		/// </summary>
		public override void UserChangePassword(UserSession Session, User user, string NewPassword)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USER_CHANGE_PASSWORD";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					// A null user is sent as a null user ID, so user.ID is never read on null.
					AddParam(cmd, "@ipUSERID", SqlDbType.BigInt, (user == null) ? null : (object) user.ID);
					AddParam(cmd, "@ipNEWPASSWORD", SqlDbType.VarChar, 100, NewPassword);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new UserException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}
		/// <summary>
		/// Saves the signature (up to 2500 characters) and its show flag. No user ID is sent; only
		/// the session ID identifies the account in the call.
		/// </summary>
		public override void UserUpdateSignature(UserSession Session, User user)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USER_UPDATE_SIG";
					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					// BoolToStr turns the show flag into "T" or "F", which fits the 1-character
					// limit.
					AddParam(cmd, "@ipSHOWSIGNATURE", SqlDbType.VarChar, 1, BoolToStr(user.ShowSignature));
					AddParam(cmd, "@ipSIGNATURE", SqlDbType.VarChar, 2500, user.Signature);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));
						
					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new UserException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Registers a user. User name, e-mail, real name and URL are each limited to 100
		/// characters, location to 30 and IP to 15. A 31-character location throws "Text Exceeds
		/// permitted Length", and nothing is sent.
		/// </summary>
		public override void UserCreate(UserSession Session, System.String UserName, System.String Email, System.String RealName, 
			System.String Location, System.String URL, System.String IPAddress)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USER_CREATE";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);
				
					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSERNAME", SqlDbType.VarChar, 100, UserName);
					AddParam(cmd, "@ipEMAIL", SqlDbType.VarChar, 100, Email);
					AddParam(cmd, "@ipREALNAME", SqlDbType.VarChar, 100, RealName);
					AddParam(cmd, "@ipLOCATION", SqlDbType.VarChar, 30, Location);
					AddParam(cmd, "@ipURL", SqlDbType.VarChar, 100, URL);
					AddParam(cmd, "@ipIPADDRESS", SqlDbType.VarChar, 15, IPAddress);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);

					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();

				}
				catch(Exception e)
				{
					t1.Rollback();
					throw new UserException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Renames the account tied to the session; only the session ID and the new name (up to 100
		/// characters) are sent.
		/// </summary>
		public override void UserChangeUserName(UserSession Session, System.String NewUserName)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USER_CHANGE_USER_NAME";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSERNAME", SqlDbType.VarChar, 100, NewUserName);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();

				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new UserException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}
		/// <summary>
		/// Saves the user's language and style, each limited to 25 characters, for the session's
		/// account.
		/// </summary>
		public override void UserUpdateDisplayOptions(UserSession Session, User user)
		{
			SqlConnection conn = new SqlConnection(this._ConnString);
			conn.Open();

			try
			{
				SqlTransaction t1 = conn.BeginTransaction();
				try
				{
					String sql = "DNF_USER_CHANGE_DISPLAY";

					SqlCommand cmd = new SqlCommand(sql, conn, t1);

					PrepareCommand(cmd);

					AddParam(cmd, "@ipSESSION", SqlDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipLANGUAGE", SqlDbType.VarChar, 25, user.Language);
					AddParam(cmd, "@ipSTYLE", SqlDbType.VarChar, 25, user.Style);
					AddParam(cmd, "@opEXCEPTION", SqlDbType.VarChar);
			
					cmd.ExecuteNonQuery();

					if ((string) cmd.Parameters["@opEXCEPTION"].Value != "")
						throw new System.Exception(this.GetExceptionMsg((string) cmd.Parameters["@opEXCEPTION"].Value));

					t1.Commit();
				}
				catch (Exception e)
				{
					t1.Rollback();
					throw new UserException(e.Message);
				}
			}
			finally
			{
				conn.Close();
			}
		}

		public override void UserUpdateGeneralOptions(UserSession Session, User user)
		{
		}

		public override void UserUpdateOnlineStatus(UserSession Session)
		{
		}

		public override Users UserSearch(UserSession Session, System.String Text, System.Boolean Ascending, 
			UserSearchCriteria SortBy, System.Int32 Count)
		{
			return null;
		}

		#endregion

		#region User Groups
		public override UserGroups UserUserGroupsGet(UserSession Session)
		{
			return null;
		}
		#endregion

		#region Forums
		public override Forums UserForumsGet(UserSession Session)
		{
			return null;
		}
		#endregion

		#region Statistics

		/// <summary>
		/// C# requires every out parameter to be assigned before return. Here all counts are zero
		/// and MaxUsersDateTime is the current local time.
		/// </summary>
		public override void StatisticsOnlineUsers(UserSession Session, out System.Int64 RegisteredUsers, 
			out System.Int64 Guests, out System.Int64 Administrators, 
			out System.Int64 Moderators, out System.Int64 MaxUsers, 
			out System.DateTime MaxUsersDateTime)
		{
			RegisteredUsers		= 0;
			Guests				= 0;
			MaxUsers			= 0;
			MaxUsersDateTime	= System.DateTime.Now;
			Administrators		= 0;
			Moderators			= 0;
		}

		/// <summary>
		/// Every output gets a fixed value: an empty name and zero for the ID and the counts.
		/// </summary>
		public override void StatisticsBoard(UserSession Session, out System.String LatestUser, out System.Int64 LatestUserID, 
			out System.Int64 TotalUsers, out System.Int64 TopicCount, out System.Int64 PostCount)
		{
			LatestUser			= "";
			LatestUserID		= 0;
			TotalUsers			= 0;
			TopicCount			= 0;
			PostCount			= 0;
		}

		#endregion

		#region Syndication methods
		public override Feeds FeedRSS(UserSession Session, System.Int64 ForumID, System.Int32 ItemCount)
		{
			return null;
		}
		public override Feeds FeedRSSCategory(UserSession Session, System.Int64 CategoryID, System.Int32 ItemCount)
		{
			return null;
		}
		public override Feeds FeedOnlineUsers(UserSession Session)
		{
			return null;
		}
		#endregion

		#region Search methods
		public override Posts DoSearch(UserSession Session, System.String Text, System.String Author, SyleLix.Library.BOL.Forum forum, System.Int32 Type, 
									System.Int32 SortBy, System.Boolean Ascending, System.DateTime FromDateTime, System.Int32 ResultType, 
									System.Int32 Count)
		{
			return null;
		}
		#endregion
	}
}
