/*
 * Implements the forum's data access for a Firebird database by running one named stored procedure
 * per operation. Each database method has the same shape: it opens a new connection from the
 * inherited _ConnString and begins a Concurrency transaction. It then builds an FbCommand through
 * PrepareCommand and the AddParam overloads, executes it, commits or rolls back, and closes the
 * connection in a finally block. Single values come back through output parameters read by their
 * insertion index, while lists come from a data reader whose columns are read by position into
 * business objects. Errors are rethrown unchanged or rewrapped as AdminException, UserException or
 * TopicException, sometimes after matching known phrases in the message.
 */
#region Using Directives

using System;
using System.Text;
using System.Data;
using System.Data.Common;
using SyleLix.Library.BOL;
using FirebirdSql.Data.Firebird;
using SyleLix.Library.Enums;
using SyleLix.Library.Exceptions;

#endregion

namespace SyleLix.Library.DAL
{
	/// <summary>
	/// Firebird override of DatabaseBaseClass with no fields of its own. Each database method opens
	/// and closes its own connection and transaction, so no state carries from one call to the next
	/// and the methods need no particular calling order.
	/// </summary>
	internal class FirebirdDB : DatabaseBaseClass
	{
		/// <summary>
		/// Returns a fixed label rather than querying the server, so the text stays the same
		/// whatever server the connection string points at.
		/// </summary>
		protected override string GetDatabaseVersion() 
		{
			return "Firebird v1.5";
		}

		#region Constructors
		/// <summary>
		/// Passes straight to the base constructor; every method here connects with the inherited
		/// _ConnString, so whatever the base leaves in it is what each call uses.
		/// </summary>
		public FirebirdDB() : base()
		{}

		/// <summary>
		/// Hands the connection string to the base class; the methods below read the inherited
		/// _ConnString each time they open a connection.
		/// </summary>
		public FirebirdDB(string ConnString) : base(ConnString) { }
		#endregion

		#region Utility

		/// <summary>
		/// Encodes a flag as the single character the procedures expect: true becomes "T" and false
		/// becomes "F". No other value is ever produced.
		/// </summary>
		private string BoolToStr(bool Value)
		{
			if ( Value ) return "T";
			return "F";
		}

		/// <summary>
		/// Decodes a flag only on an exact match with "T". "F", null, an empty string, a lower-case
		/// "t" or a padded "T " all give false, so any variation in the stored text reads as false.
		/// </summary>
		private bool StrToBool(string Value)
		{
			if ( Value == "T" ) return true;
			return false;
		}

		#endregion

		#region Helpers
		/// <summary>
		/// Marks the command as a stored-procedure call so its text is taken as a procedure name.
		/// It only sets CommandType, so calling it before or after the parameters are added makes
		/// no difference as long as it runs before execution.
		/// </summary>
		private void PrepareCommand(FbCommand cmd)
		{
			cmd.CommandType = CommandType.StoredProcedure;
		}
		/// <summary>
		/// General form of the parameter helpers: adds a typed parameter with an explicit
		/// direction. The value is assigned only when one is supplied.
		/// </summary>
		private void AddParam(
			FbCommand cmd, 
			string ParamName, 
			FbDbType ParamType, 
			ParameterDirection Direction,
			Object ParamValue
			) 
		{
			cmd.Parameters.Add(ParamName, ParamType);
			cmd.Parameters[ParamName].Direction = Direction;
			// A null argument leaves Value unassigned rather than writing null, while a value type
			// such as 0 or false is always sent because its boxed form is never null.
			if (ParamValue != null) {
				cmd.Parameters[ParamName].Value = ParamValue;
			}
		}
		/// <summary>
		/// Declares an output parameter with no value. Its position in the Parameters collection is
		/// fixed by the order of AddParam calls, which is what the numeric indexes read after
		/// execution depend on. For calls that open a reader, the values are taken from the
		/// reader's columns, not from these parameters.
		/// </summary>
		private void AddParam(
			FbCommand cmd,
			string ParamName, 
			FbDbType ParamType
			) 
		{
			cmd.Parameters.Add(ParamName, ParamType);
			cmd.Parameters[ParamName].Direction = ParameterDirection.Output;
		}
		/// <summary>
		/// Input parameter with no length check, used for numbers, dates and a few strings. As in
		/// the general form, a null value is skipped, which lets UserGet, UserChangePassword and
		/// DoSearch send a parameter with no value by passing null.
		/// </summary>
		private void AddParam(
			FbCommand cmd, 
			string ParamName, 
			FbDbType ParamType,
			Object ParamValue
			) 
		{
			cmd.Parameters.Add(ParamName, ParamType);
			cmd.Parameters[ParamName].Direction = ParameterDirection.Input;
			if (ParamValue != null) {
				cmd.Parameters[ParamName].Value = ParamValue;
			}
		}
		/// <summary>
		/// Length-checked text input. The value is cast to string, so only a string or null may be
		/// passed; any other type throws InvalidCastException. A string longer than TextLength
		/// throws before the parameter is added: with TextLength 15, a 16-character IP address
		/// fails here without reaching the database. Unlike the other overloads, Value is assigned
		/// even when null, and Size is set to TextLength.
		/// </summary>
		private void AddParam(
			FbCommand cmd, 
			string ParamName, 
			FbDbType ParamType,
            int TextLength,
			Object ParamValue
			) 
		{
			string ParamString = (string)ParamValue;
			if (ParamString != null && ParamString.Length > TextLength) {
				throw( new System.Exception("Text Exceeds permitted Length"));
			}
			cmd.Parameters.Add(ParamName, ParamType);
			cmd.Parameters[ParamName].Size = TextLength;
			cmd.Parameters[ParamName].Direction = ParameterDirection.Input;
			cmd.Parameters[ParamName].Value = ParamValue;
		}

		#endregion

		#region Settings
		/// <summary>
		/// Stores a setting value for a section and key under the caller's session through
		/// DNF_SETTINGS_SET. Section and key are limited to 60 characters and the value to 2000,
		/// all checked by AddParam before anything is sent. The write is committed only when the
		/// procedure returns without error.
		/// </summary>
		public override string SetBoardSettings(UserSession Session, string Section, string Key, string Value) 
		{
			string Result = "";

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				// Concurrency gives the call a snapshot of data committed before the transaction
				// began. Every method in this class opens its transactions with the same option.
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_SETTINGS_SET";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSession", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipPSSECTION", FbDbType.VarChar, 60, Section);
					AddParam(cmd, "@ipPSKEY", FbDbType.VarChar, 60, Key);
					AddParam(cmd, "@ipPSVALUE", FbDbType.VarChar, 2000, Value);
					cmd.ExecuteNonQuery();
					Result = (string)cmd.Parameters[3].Value;
					Trans.Commit();
				} 
				catch 
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					// Bare rethrow after the rollback above keeps the original exception and
					// stack. Callers therefore see the raw Firebird error or the length-check
					// exception from AddParam.
					throw;
				}
			} 
			finally 
			{
				// Closing in finally releases the connection whether the body succeeded or threw.
				// By this point the transaction has already been committed or rolled back.
				Conn.Close();
			}
			return Result;
		}

		public override string GetBoardSettings(long BoardID, string Section, string Key)
		{
			string Result = "";
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_SETTINGS_GET";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipBoardID", FbDbType.BigInt, BoardID);
					AddParam(cmd, "@ipPSSECTION", FbDbType.VarChar, 60, Section);
					AddParam(cmd, "@ipPSKEY", FbDbType.VarChar, 60, Key);
					AddParam(cmd, "@opPSVALUE", FbDbType.VarChar);
					cmd.ExecuteNonQuery();
					// A direct string cast yields null for a null reference but throws
					// InvalidCastException if the parameter holds any non-string object.
					Result = (string)cmd.Parameters[3].Value;
					// Nothing here needs saving, so the transaction is rolled back rather than
					// committed once the value has been read.
					Trans.Rollback();
				} 
				catch 
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			} 
			finally 
			{
				Conn.Close();
			}

			return Result;
		}
		#endregion

		#region Security
		/// <summary>
		/// Asks DNF_CHECK_TASK_PERMISSIONS whether the session may perform a task, sending the task
		/// enum as a bigint. Success is signalled by the absence of an error: a normal return means
		/// UserHasRights. Each refusal arrives as an FbException whose message text is mapped to a
		/// PermissionResult below.
		/// </summary>
		public override PermissionResult VerifyUserPermissions(UserSession Session, Task task)
		{
			PermissionResult Result = PermissionResult.NoRights;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					// Beginning the transaction inside the outer try means an FbException raised
					// while starting it goes through the same message matching as one raised by
					// the procedure.
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_CHECK_TASK_PERMISSIONS";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipTASKID", FbDbType.BigInt, (long)task);
						AddParam(cmd, "@opUSERID", FbDbType.BigInt);
						cmd.ExecuteNonQuery();
						Result = PermissionResult.UserHasRights;
					}
					finally 
					{
						// Rolled back in a finally because the check never changes data. This
						// finally runs during unwinding, before the catch below examines the
						// exception.
						Trans.Rollback();
					}
				}
				catch (FbException Ex)
				{
					// Matching is by substring of the message, so the procedure's error text must
					// contain these phrases exactly as written here, spelling and case included. A
					// message containing "User is banned", for example, yields UserIsBanned. A
					// message matching none of the phrases is rethrown, and exceptions other than
					// FbException are not caught here at all.
					if (Ex.Message.IndexOf("User does not have rights for task") > -1) Result = PermissionResult.NoRights;
					else
						if (Ex.Message.IndexOf("Invalid TaksID") > -1) Result = PermissionResult.InvalidTaskID;
					else
						if (Ex.Message.IndexOf("User is banned") > -1) Result = PermissionResult.UserIsBanned;
					else
						if (Ex.Message.IndexOf("Invalid Session ID") > -1) Result = PermissionResult.InvalidSession;
					else
						throw;
				}
			}
			finally
			{
				Conn.Close();
			}
			return Result;
		}
		#endregion

		#region Login/Logout
		public override string Login(long BoardID, string Username, string Password, int Days, string IPAddress)
		{
			//Create a connection
			//Workout the daysto add from today to arrive at a new session end date
			//create a new session id for the user
			string Result = "";
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_LOGIN";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipBOARDID", FbDbType.BigInt, BoardID);
					AddParam(cmd, "@ipUSERNAME", FbDbType.VarChar, 100, Username);
					AddParam(cmd, "@ipPASSWORD", FbDbType.VarChar, 100, Password);
					AddParam(cmd, "@ipENDSESSION", FbDbType.TimeStamp, DateTime.Now.AddDays(Days));
					AddParam(cmd, "@ipIPADDRESS", FbDbType.VarChar, 15, IPAddress);
					AddParam(cmd, "@opSESSION", FbDbType.VarChar);
					cmd.ExecuteNonQuery();
					// Index 5 is @opSESSION, counting board 0, username 1, password 2, end 3, IP
					// 4. Inserting or removing an earlier AddParam shifts this index.
					Result = (string)cmd.Parameters[5].Value;
					Trans.Commit();
				} 
				catch 
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			} 
			finally 
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Guest variant of Login: no credentials, the same end-of-session calculation, and the
		/// board id sent as Integer rather than BigInt. The session id is read from index 3,
		/// counting board 0, end 1, IP 2.
		/// </summary>
		public override string LoginGuest(long BoardID, int Days, string IPAddress)
		{
			//Create a connection
			//Workout the daysto add from today to arrive at a new session end date
			//create a new session id for the user
			string Result = "";
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_LOGIN_GUEST";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipBOARDID", FbDbType.Integer, BoardID);
					AddParam(cmd, "@ipENDSESSION", FbDbType.TimeStamp, DateTime.Now.AddDays(Days));
					AddParam(cmd, "@ipIPADDRESS", FbDbType.VarChar, 15, IPAddress);
					AddParam(cmd, "@opSESSION", FbDbType.VarChar);
					cmd.ExecuteNonQuery();
					// Index 3 here is @opSESSION, because this command has only three inputs
					// before it.
					Result = (string)cmd.Parameters[3].Value;
					Trans.Commit();
				} 
				catch 
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			} 
			finally 
			{
				Conn.Close();
			} 
			return Result;
		}

		/// <summary>
		/// Ends a session via DNF_LOGOUT. The session id is the only input, limited to 50
		/// characters like the other length-checked session parameters.
		/// </summary>
		public override void Logout(UserSession Session)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try
				{
					string usp = "DNF_LOGOUT";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				} 
				catch 
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Runs DNF_USERS_PASSWORD_RESET for an e-mail address on a board. A failure whose message
		/// mentions the missing user record is replaced by a plain "Invalid EMail Address"
		/// exception. Any other failure is rethrown unchanged.
		/// </summary>
		public override void UserSendPasswordReminder(long BoardID, string EMail)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USERS_PASSWORD_RESET";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipBOARDID", FbDbType.BigInt, BoardID);
					AddParam(cmd, "@ipEMAIL", FbDbType.VarChar, 100, EMail);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				} 
				catch (System.Exception Ex)
				{
					Trans.Rollback();
					// Rollback happens before the message is inspected, so the replacement
					// exception leaves with the transaction already undone. The original exception
					// is not attached to it as an inner exception.
					if (Ex.Message.IndexOf("Record not found in Table DNFBB_USERS") > -1)
						throw (new System.Exception("Invalid EMail Address"));
					else
						throw;
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}
		#endregion

		#region Categories
		/// <summary>
		/// Lists the categories visible to the session through DNF_GET_VISIBLE_CATEGORIES, building
		/// one Category per row. Rows are read by position: board id 0, category id 1, name 2,
		/// position 3. Any change in the procedure's column order changes what lands in each field.
		/// The output parameters declared above are not read; the reader supplies the data.
		/// </summary>
		public override Categories CategoriesGet(UserSession Session)
		{
			Categories Categories = new Categories(Session);

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					try 
					{
						string usp = "DNF_GET_VISIBLE_CATEGORIES";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@opBOARDID", FbDbType.BigInt);
						AddParam(cmd, "@opCATEGORY_ID", FbDbType.BigInt);
						AddParam(cmd, "@opCATEGORY_NAME", FbDbType.VarChar);
						AddParam(cmd, "@opCATEGORY_POSITION", FbDbType.Integer);
						// The nested finally blocks close the reader first and then end the
						// transaction, so the reader is never left open past its transaction.
						FbDataReader reader = cmd.ExecuteReader();

						try 
						{
							while (reader.Read())
							{
								long BoardId;
								long CategoryId;
								string CategoryName;
								int CategoryPosition;
								Category category;

								BoardId = reader.GetInt64(0);
								CategoryId = reader.GetInt64(1);
								CategoryName = reader.GetString(2);
								CategoryPosition = reader.GetInt32(3);
								category = new Category(Session, BoardId, CategoryId, CategoryName, CategoryPosition);
								Categories.Add(category);

							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						// Committed in a finally, so this also runs when reading fails, before the
						// exception continues to the rethrow below.
						Trans.Commit();
					}
				} catch
				{
					// Bare rethrow: no wrapping and no extra rollback, so errors reach the caller
					// as they were raised.
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Categories;
		}

		public override Category CategoryGet(UserSession Session, long CategoryID)
		{
			return null;
		}
		#endregion

		#region Admin

		#region IsBoardExists
		/// <summary>
		/// Asks DNF_ADMIN_BOARD_EXISTS about a board id. The answer is a single character in the
		/// second parameter, index 1. Errors are rolled back and rethrown as AdminException
		/// carrying only the original message.
		/// </summary>
		public override bool AdminBoardExists(long BoardID)
		{
			bool Result = false;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_BOARD_EXISTS";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.BigInt, BoardID);
					AddParam(cmd, "@opEXISTS", FbDbType.Char);
					cmd.ExecuteNonQuery();
					// The == comparison gives true only for exactly "T"; a null reference or any
					// other text gives false.
					Result = ((string)cmd.Parameters[1].Value == "T");
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(Ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			} 
			return Result;
		}
		#endregion

		#region Censor
		/// <summary>
		/// Creates a censor entry through DNF_ADMIN_CENSOR_CREATE under the caller's session. The
		/// text to find and its replacement are each limited to 60 characters. Failures are rolled
		/// back and surface as AdminException.
		/// </summary>
		public override Censor AdminCensorAdd(UserSession Session, string Find, string ReplaceWith)
		{
			Censor Result = null;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_CENSOR_CREATE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ip_FOR", FbDbType.VarChar, 60, Find);
					AddParam(cmd, "@ipREPLACE_WITH", FbDbType.VarChar, 60, ReplaceWith);
					cmd.ExecuteNonQuery();

					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					Trans.Rollback();
					throw new AdminException(Ex.Message);
				}
			}
			finally
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Deletes a censor entry. Only censor.ID is sent; the other fields of the object play no
		/// part.
		/// </summary>
		public override void AdminCensorDelete(UserSession Session, Censor censor)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_CENSOR_DELETE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCENSORID", FbDbType.BigInt, censor.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					Trans.Rollback();
					throw new AdminException(Ex.Message);
				}
			}
			finally
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Loads the censor entries for the session. Each row is read as id 0, find text 1 and
		/// replacement 2 into a new Censor. The reader is closed before the commit, and any
		/// failure, including one while reading, is rolled back and rethrown as AdminException.
		/// </summary>
		public override Censors AdminCensorGet(UserSession Session)
		{
			Censors censors = new Censors();
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_CENSOR_GET";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipID", FbDbType.BigInt);
					AddParam(cmd, "@ip_FOR", FbDbType.VarChar);
					AddParam(cmd, "@ipREPLACE_WITH", FbDbType.VarChar);
					FbDataReader Reader = cmd.ExecuteReader();
					try 
					{
						while (Reader.Read())
						{
							long _ID; 
							string _For;
							string _ReplaceWith;
							_ID = Reader.GetInt64(0);
							_For = Reader.GetString(1);
							_ReplaceWith = Reader.GetString(2);
							Censor censor = new Censor(_ID, _For, _ReplaceWith);
							censors.Add(censor);
						}
					}
					finally
					{
						Reader.Close();
					}
					// Committed even though the call only reads; this runs only after every row
					// was read and the reader closed.
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					Trans.Rollback();
					throw new AdminException(Ex.Message);
				}
			}
			finally
			{
				Conn.Close();
			}
			return censors;
		}
		#endregion

		#region Categories
		/// <summary>
		/// Admin counterpart of CategoriesGet, calling DNF_ADMIN_CATEGORIES_GET with the same
		/// column layout. Here the transaction is rolled back, not committed, when reading ends.
		/// </summary>
		public override Categories AdminCategoriesGet(UserSession Session)
		{
			Categories Categories = new Categories(Session);

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					try 
					{
						string usp = "DNF_ADMIN_CATEGORIES_GET";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@opBOARDID", FbDbType.BigInt);
						AddParam(cmd, "@opCATEGORY_ID", FbDbType.BigInt);
						AddParam(cmd, "@opCATEGORY_NAME", FbDbType.VarChar);
						AddParam(cmd, "@opCATEGORY_POSITION", FbDbType.Integer);
						FbDataReader reader = cmd.ExecuteReader();

						try 
						{
							while (reader.Read())
							{
								long BoardId;
								long CategoryId;
								string CategoryName;
								int CategoryPosition;
								Category category;

								BoardId = reader.GetInt64(0);
								CategoryId = reader.GetInt64(1);
								CategoryName = reader.GetString(2);
								CategoryPosition = reader.GetInt32(3);
								category = new Category(Session, BoardId, CategoryId, CategoryName, CategoryPosition);
								Categories.Add(category);

							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						// Rolled back in a finally because the listing changes nothing; this
						// happens before the rethrow below on failure.
						Trans.Rollback();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Categories;
		}

		/// <summary>
		/// Creates a category via DNF_ADMIN_CATEGORY_CREATE and returns a Category built locally
		/// from the arguments plus the new id. The board id in the returned object is the caller's
		/// BoardID argument, not a value read from the database.
		/// </summary>
		public override Category AdminCategoryCreate(UserSession Session, long BoardID, string Name, int Position)
		{
			Category Result = null;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_CATEGORY_CREATE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCATEGORYNAME", FbDbType.VarChar, 100, Name);
					AddParam(cmd, "@ipPOSITION", FbDbType.Integer, Position);
					AddParam(cmd, "@opCATEGORY_ID", FbDbType.BigInt);
					cmd.ExecuteNonQuery();

					// Index 3 is @opCATEGORY_ID, counting session 0, name 1, position 2. The cast
					// unboxes a long, so the value must come back as a 64-bit integer.
					long CategoryId = (long)cmd.Parameters[3].Value;
					Result = new Category(Session, BoardID, CategoryId, Name, Position);

					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(Ex.Message);
				}
			}
			finally
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Deletes a category by id using two layers of handling. The inner catch rolls back and
		/// rethrows. The outer catch then wraps whatever arrives as AdminException, so the raw
		/// FbException never reaches the caller.
		/// </summary>
		public override void AdminCategoryDelete(UserSession Session, Category Category)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					try 
					{
						string usp = "DNF_ADMIN_CATEGORY_DELETE";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipCATEGORYID", FbDbType.BigInt, Category.ID);
						cmd.ExecuteNonQuery();
						Trans.Commit();
					}
					catch 
					{
						Trans.Rollback();
						throw;
					}
				} catch (System.Exception Ex)
				{
					// Any exception from the inner block, including one thrown by Rollback itself,
					// is reported as AdminException with only its message.
					throw new AdminException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Writes the name (up to 100 characters) and position for an existing category id, with
		/// the same rollback-then-wrap nesting as AdminCategoryDelete. A name over 100 characters
		/// fails in AddParam before the procedure runs, and still arrives as AdminException.
		/// </summary>
		public override void AdminCategoryUpdate(UserSession Session, Category Category)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					try 
					{
						string usp = "DNF_ADMIN_CATEGORY_UPDATE";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipCATEGORYID", FbDbType.BigInt, Category.ID);
						AddParam(cmd, "@ipCATEGORYNAME", FbDbType.VarChar, 100, Category.Name);
						AddParam(cmd, "@ipPOSITION", FbDbType.Integer, Category.Position);
						cmd.ExecuteNonQuery();
						Trans.Commit();
					}
					catch 
					{
						Trans.Rollback();
						throw;
					}
				} catch (System.Exception Ex)
				{
					throw new AdminException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}
		#endregion

		#region Forums
		/// <summary>
		/// Lists the forums of one category for administration. The admin procedure supplies only
		/// id, name, URL, description and position, so topic count, post count and last-poster id
		/// are set to 0, the last-poster name to empty, and the last-post time to the current time.
		/// Each Forum receives the category object that was passed in.
		/// </summary>
		public override Forums AdminForumsGet(UserSession Session, Category category)
		{
			Forums Forums = new Forums();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_ADMIN_FORUMS_GET";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipCATEGORYID", FbDbType.BigInt, category.ID);
						AddParam(cmd, "@opFORUM_ID", FbDbType.BigInt);
						AddParam(cmd, "@opFORUM_NAME", FbDbType.VarChar);
						AddParam(cmd, "@opREDIRECT_URL", FbDbType.VarChar);
						AddParam(cmd, "@opFORUM_DESCRIPTION", FbDbType.VarChar);
						AddParam(cmd, "@opPOSITION", FbDbType.Integer);
						FbDataReader reader = cmd.ExecuteReader();

						try 
						{
							while (reader.Read())
							{
								long ForumId = reader.GetInt64(0);
								string Name = reader.GetString(1);
								// Here URL is column 2 and description column 3, the reverse of
								// GetForums and ForumGet, which read description before URL.
								string URL = reader.GetString(2);
								string Description = reader.GetString(3);
								int Topics = 0;
								int Posts = 0;
								long UserID = 0;
								string UserName = string.Empty;
								DateTime LastPost = System.DateTime.Now;
								int Position = reader.GetInt32(4);
								Forum forum = new Forum(
									Session, 
									ForumId, 
									Name, 
									Description, 
									URL, 
									Topics, 
									Posts, 
									UserID, 
									UserName, 
									LastPost, 
									Position, 
									category);
								Forums.Add(forum);
							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						// Rolled back because the listing only reads; this runs before the bare
						// rethrow below sees any failure.
						Trans.Rollback();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Forums;
		}

		/// <summary>
		/// Creates a forum in a category via DNF_ADMIN_FORUM_CREATE. The name is limited to 50
		/// characters and is sent both as the name and as the description. The redirect URL is sent
		/// as an empty string.
		/// </summary>
		public override Forum AdminForumCreate(UserSession Session, Category category, string Name, int Position)
		{
			Forum Result = null;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_FORUM_CREATE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCATEGORYID", FbDbType.BigInt, category.ID);
					AddParam(cmd, "@ipNAME", FbDbType.VarChar, 50, Name);
					AddParam(cmd, "@ipURL", FbDbType.VarChar, 100, "");
					// The description slot receives Name, so a new forum starts with its
					// description equal to its name; the 2000 limit still applies but a
					// 50-character name never reaches it.
					AddParam(cmd, "@ipDESCRIPTION", FbDbType.VarChar, 2000, Name);
					AddParam(cmd, "@ipPOSITION", FbDbType.Integer, Position);
					AddParam(cmd, "@opFORUMID", FbDbType.BigInt);
					cmd.ExecuteNonQuery();

					// Index 6 is @opFORUMID, after session, category, name, URL, description and
					// position. The rest of the Forum is filled locally: zero topics and posts,
					// last-poster id 1 with an empty name, and the current time as last post.
					Result = new Forum(Session, 
						(long)cmd.Parameters[6].Value, 
						Name, 
						Name, 
						"", 
						0, 
						0, 
						1, 
						"", 
						System.DateTime.Now, 
						Position, 
						category);

					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					Trans.Rollback();
					throw new AdminException(Ex.Message);
				}
			}
			finally
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Deletes a forum by id. As with the other admin writes, failure is rolled back and
		/// rethrown as AdminException with the message only.
		/// </summary>
		public override void AdminForumDelete(UserSession Session, Forum forum)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try
				{
					string usp = "DNF_ADMIN_FORUM_DELETE";

					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, forum.ID);
					cmd.ExecuteNonQuery();

					Trans.Commit();
				} 
				catch (System.Exception Ex)
				{
					Trans.Rollback();
					throw new AdminException(Ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}


		/// <summary>
		/// Sends every editable field of the forum, including forum.Category.ID. Forum.Category
		/// must not be null, or the property access throws before the procedure runs. Name and URL
		/// are limited to 100 characters and the description to 2000.
		/// </summary>
		public override void AdminForumUpdate(UserSession Session, Forum forum)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try
				{
					string usp = "DNF_ADMIN_FORUM_ALTER";

					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, forum.ID);
					AddParam(cmd, "@ipCATEGORYID", FbDbType.BigInt, forum.Category.ID);
					AddParam(cmd, "@ipNAME", FbDbType.VarChar, 100, forum.Name);
					AddParam(cmd, "@ipURL", FbDbType.VarChar, 100, forum.URL);
					AddParam(cmd, "@ipDESCRIPTION", FbDbType.VarChar, 2000, forum.Description);
					AddParam(cmd, "@ipPOSITION", FbDbType.Integer, forum.Position);
					// PrepareCommand comes after the parameters here; that order is harmless
					// because it only sets CommandType, which matters only at execution.
					PrepareCommand(cmd);
					cmd.ExecuteNonQuery();

					Trans.Commit();
				} 
				catch (System.Exception Ex)
				{
					Trans.Rollback();
					throw new AdminException(Ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}

		}

		/// <summary>
		/// Lists the user groups linked to one forum through DNF_ADMIN_FORUMS_GET_USER_GRPS. Each
		/// row becomes a UserGroup built from board id 0, group id 1 and title 2. The active flag
		/// is column 4 compared with "T", and the group type is column 3 read as Int32 and cast to
		/// UserGroupType.
		/// </summary>
		public override UserGroups AdminForumGetUserGroups(UserSession Session, Forum forum)
		{
			UserGroups Result = new UserGroups();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_FORUMS_GET_USER_GRPS";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipForumID", FbDbType.BigInt, forum.ID);
					AddParam(cmd, "@opBOARDID", FbDbType.BigInt);
					AddParam(cmd, "@opID", FbDbType.BigInt);
					AddParam(cmd, "@opTITLE", FbDbType.VarChar);
					AddParam(cmd, "@opGROUP_TYPE", FbDbType.SmallInt);
					AddParam(cmd, "@opGROUP_ACTIVE", FbDbType.Char);
					FbDataReader Reader = cmd.ExecuteReader();
					try 
					{
						while (Reader.Read())
						{
							// The UserGroup constructor takes the active flag before the type,
							// which is why column 4 is read before column 3 in the argument list.
							UserGroup u = new UserGroup(Reader.GetInt64(0), Reader.GetInt64(1), Reader.GetString(2), 
								(Reader.GetString(4) == "T"), (UserGroupType)Reader.GetInt32(3));
							Result.Add(u);
						}
					}
					finally 
					{
						Reader.Close();
					}
					// Reached only after all rows are read; a failure earlier is rolled back by
					// the catch below instead.
					Trans.Rollback();
				}
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
			return Result;
		}
		#endregion

		#region Usergroups
		/// <summary>
		/// Lists all user groups the session can see, with the same row layout and UserGroup
		/// construction as AdminForumGetUserGroups but with no forum filter. The transaction is
		/// rolled back after reading.
		/// </summary>
		public override UserGroups AdminUserGroupsGet(UserSession Session)
		{
			UserGroups result = new UserGroups();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_USERGROUPS_GET";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opBOARDID", FbDbType.BigInt);
					AddParam(cmd, "@opID", FbDbType.BigInt);
					AddParam(cmd, "@opTITLE", FbDbType.VarChar);
					AddParam(cmd, "@opGROUP_TYPE", FbDbType.SmallInt);
					AddParam(cmd, "@opGROUP_ACTIVE", FbDbType.Char);
					FbDataReader Reader = cmd.ExecuteReader();
					try 
					{
						while (Reader.Read())
						{
							UserGroup u = new UserGroup(Reader.GetInt64(0), Reader.GetInt64(1), Reader.GetString(2), 
								(Reader.GetString(4) == "T"), (UserGroupType)Reader.GetInt32(3));
							result.Add(u);
						}
					}
					finally 
					{
						Reader.Close();
					}
					Trans.Rollback();
				}
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
			return result;
		}

		/// <summary>
		/// Deletes a user group; only usergroup.ID is sent with the session.
		/// </summary>
		public override void AdminUserGroupDelete(UserSession Session, UserGroup usergroup)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_USERGROUPS_DELETE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipID", FbDbType.BigInt, usergroup.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				} 
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Updates a group's title (up to 50 characters) and active flag. The group type is not
		/// among the inputs, so this call leaves it as it is.
		/// </summary>
		public override void AdminUserGroupUpdate(UserSession Session, UserGroup usergroup)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_USERGROUPS_ALTER";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipID", FbDbType.BigInt, usergroup.ID);
					AddParam(cmd, "@ipTITLE", FbDbType.VarChar, 50, usergroup.Title);
					// The flag goes through the length-checked text overload with length 1, as "T"
					// or "F" written inline rather than through BoolToStr.
					AddParam(cmd, "@ipGROUP_ACTIVE", FbDbType.Char, 1, (usergroup.Active ? "T" : "F"));
					cmd.ExecuteNonQuery();
					Trans.Commit();
				} 
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Creates a user group and returns it as the procedure reports it, taken from the first
		/// row of a result set rather than from output parameters. Name is limited to 100
		/// characters. Failures are rolled back and rethrown as AdminException.
		/// </summary>
		public override UserGroup AdminUserGroupCreate(UserSession Session, string Name, bool Active)
		{
			UserGroup Result = null;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_USERGROUPS_CREATE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipNAME", FbDbType.VarChar, 100, Name);
					AddParam(cmd, "@ipACTIVE", FbDbType.Char, 1, (Active ? "T" : "F"));
					AddParam(cmd, "@opBOARDID", FbDbType.BigInt);
					AddParam(cmd, "@opID", FbDbType.BigInt);
					AddParam(cmd, "@opTITLE", FbDbType.VarChar);
					AddParam(cmd, "@opGROUP_TYPE", FbDbType.SmallInt);
					AddParam(cmd, "@opGROUP_ACTIVE", FbDbType.Char);
					FbDataReader Reader = cmd.ExecuteReader();
					// Only the first row is used. If the procedure returns none, Result stays
					// null, the commit below still runs, and null is returned.
					if (Reader.Read()) {
						try 
						{
							Result = new UserGroup(Reader.GetInt64(0), Reader.GetInt64(1), Reader.GetString(2), 
								(Reader.GetString(4) == "T"), (UserGroupType)Reader.GetInt32(3));
						}
						finally 
						{
							Reader.Close();
						}
					}
					Trans.Commit();
				}
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Links a user group to a forum via DNF_USRGRPSTOFORUM_INS. AdminForumUserGroupRemove is
		/// the reverse operation with the same three inputs.
		/// </summary>
		public override void AdminForumUserGroupAdd(UserSession Session, Forum forum, UserGroup usergroup)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USRGRPSTOFORUM_INS";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUM_ID", FbDbType.BigInt, forum.ID);
					AddParam(cmd, "@ipUSERGROUP_ID", FbDbType.BigInt, usergroup.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				} 
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Unlinks the group from the forum via DNF_USRGRPSTOFORUM_DEL; errors are rolled back and
		/// become AdminException.
		/// </summary>
		public override void AdminForumUserGroupRemove(UserSession Session, Forum forum, UserGroup usergroup)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USRGRPSTOFORUM_DEL";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUM_ID", FbDbType.BigInt, forum.ID);
					AddParam(cmd, "@ipUSERGROUP_ID", FbDbType.BigInt, usergroup.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				} 
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Asks whether a group holds a task permission. Here the task enum is cast to int and sent
		/// as Integer, whereas VerifyUserPermissions sends it as a bigint.
		/// </summary>
		public override bool AdminUserGroupHasPermission(UserSession Session, UserGroup usergroup, Task task)
		{
			bool Result = false;
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_USERGROUPS_HAS_PERM";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipGROUPID", FbDbType.BigInt, usergroup.ID);
					AddParam(cmd, "@ipTASKID", FbDbType.Integer, (int)task);
					AddParam(cmd, "@opHAS_PERMISSION", FbDbType.Char);
					cmd.ExecuteNonQuery();
					// Index 3 is @opHAS_PERMISSION, counting session 0, group 1, task 2; only
					// exactly "T" gives true.
					Result = ((string)cmd.Parameters[3].Value == "T");
					Trans.Commit();
				} 
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Grants a task to a user group. The unassign method below sends the same inputs, in the
		/// same order, to DNF_ADMIN_USRGRP_TASK_UNASSIGN.
		/// </summary>
		public override void AdminUserGroupAssignTask(UserSession Session, UserGroup usergroup, Task task)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_USRGRP_TASK_ASSIGN";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTASKID", FbDbType.Integer, (int)task);
					AddParam(cmd, "@ipUSERGROUPID", FbDbType.BigInt, usergroup.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				} 
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Removes a task from a group; like the assign call, it commits on success and wraps
		/// failures as AdminException.
		/// </summary>
		public override void AdminUserGroupUnAssignTask(UserSession Session, UserGroup usergroup, Task task)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_USRGRP_TASK_UNASSIGN";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTASKID", FbDbType.Integer, (int)task);
					AddParam(cmd, "@ipUSERGROUPID", FbDbType.BigInt, usergroup.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				} 
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}
		#endregion

		#region Ranks
		/// <summary>
		/// Lists the ranks. Each row gives id 0 as Int64, name 1, and minimum posts 2 read with
		/// GetInt16 to match the short taken by the Rank constructor. The transaction is rolled
		/// back after reading.
		/// </summary>
		public override Ranks AdminRanksGet(UserSession Session)
		{
			Ranks Result = new Ranks();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_RANKS_GET";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opID", FbDbType.BigInt);
					AddParam(cmd, "@opRANK", FbDbType.VarChar);
					AddParam(cmd, "@OPMIN_POSTS", FbDbType.SmallInt);
					FbDataReader Reader = cmd.ExecuteReader();
					try 
					{
						while (Reader.Read())
						{
							Rank r = new Rank(
								Reader.GetInt64(0), 
								Reader.GetString(1), 
								Reader.GetInt16(2));
							Result.Add(r);
						}
					}
					finally 
					{
						Reader.Close();
					}
					Trans.Rollback();
				}
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Updates a rank's name (up to 100 characters) and minimum post count, which is sent as
		/// SmallInt.
		/// </summary>
		public override void AdminRanksUpdate(UserSession Session, Rank rank)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try
				{
					string usp = "DNF_ADMIN_RANK_ALTER";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipRANKID", FbDbType.BigInt, rank.ID);
					AddParam(cmd, "@ipRANK", FbDbType.VarChar, 100, rank.Name);
					AddParam(cmd, "@ipPOSTS", FbDbType.SmallInt, rank.MinimumPosts);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				} 
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Deletes a rank by id; failures are rolled back and rethrown as AdminException.
		/// </summary>
		public override void AdminRanksDelete(UserSession Session, Rank rank)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try
				{
					string usp = "DNF_ADMIN_RANK_DELETE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipRANKID", FbDbType.BigInt, rank.ID);
					cmd.ExecuteNonQuery();

					Trans.Commit();
				} 
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Creates a rank and returns a Rank built from the arguments and the new id. The name is
		/// limited to 100 characters and the minimum posts go as SmallInt.
		/// </summary>
		public override Rank AdminRanksCreate(UserSession Session, string Name, short MinimumPosts)
		{
			Rank Result = null;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_RANK_CREATE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipRANK", FbDbType.VarChar, 100, Name);
					AddParam(cmd, "@ipPOSTS", FbDbType.SmallInt, MinimumPosts);
					AddParam(cmd, "@opNEWID", FbDbType.BigInt);
					cmd.ExecuteNonQuery();
					// Index 3 is @opNEWID, after session, rank name and posts; the cast needs a
					// 64-bit integer value.
					long RankID = (long)cmd.Parameters[3].Value;

					Result = new Rank(RankID, Name, MinimumPosts);
					Trans.Commit();
				}
				catch (System.Exception ex)
				{
					Trans.Rollback();
					// Any failure whose message contains the duplicate-value phrase is reported as
					// a Minimum Posts uniqueness error, whichever value caused it. Other failures
					// keep their original message.
					if (ex.Message.IndexOf("attempt to store duplicate value") > -1)
					{
						throw new AdminException("Ranks must have a unique value for Minimum Posts");
					}
					throw new AdminException(ex.Message);
				}
			}
			finally
			{
				Conn.Close();
			}
			return Result;
		}
		#endregion

		#region DefaultUserGroups
		/// <summary>
		/// Adds a group to the board's default groups via DNF_DEF_USERGROUP_INS. Unlike
		/// AdminDefaultUserGroups in this region, errors are rethrown unchanged after rollback
		/// rather than wrapped in AdminException.
		/// </summary>
		public override void AdminDefaultUserGroupAdd(UserSession Session, UserGroup Usergroup)
		{

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_DEF_USERGROUP_INS";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSERGROUP_ID", FbDbType.BigInt, Usergroup.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Removes a group from the defaults via DNF_DEF_USERGROUP_DEL, with the same error
		/// handling as the add.
		/// </summary>
		public override void AdminDefaultUserGroupDelete(UserSession Session, UserGroup Usergroup)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_DEF_USERGROUP_DEL";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSERGROUP_ID", FbDbType.BigInt, Usergroup.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Lists the default user groups with the same row layout as the other group listings. It
		/// rolls back after reading and wraps errors as AdminException.
		/// </summary>
		public override UserGroups AdminDefaultUserGroups(UserSession Session)
		{
			UserGroups Result = new UserGroups();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_ADMIN_DEF_USERGROUPS_GET";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opBOARDID", FbDbType.BigInt);
					AddParam(cmd, "@opID", FbDbType.BigInt);
					AddParam(cmd, "@opTITLE", FbDbType.VarChar);
					AddParam(cmd, "@opGROUP_TYPE", FbDbType.SmallInt);
					AddParam(cmd, "@opGROUP_ACTIVE", FbDbType.Char);
					FbDataReader Reader = cmd.ExecuteReader();
					try 
					{
						while (Reader.Read())
						{
							UserGroup u = new UserGroup(Reader.GetInt64(0), Reader.GetInt64(1), Reader.GetString(2), 
								(Reader.GetString(4) == "T"), (UserGroupType)Reader.GetInt32(3));
							Result.Add(u);
						}
					}
					finally 
					{
						Reader.Close();
					}
					Trans.Rollback();
				}
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			} 
			finally 
			{
				Conn.Close();
			}
			return Result;
		}
		#endregion

		#region Users
		/// <summary>
		/// Adds a user to a group. Only the session and the two ids are sent, and errors propagate
		/// unchanged after rollback.
		/// </summary>
		public override void UserGroupUserAdd(UserSession Session, UserGroup usergroup, User user)
		{

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USERTOUSERGROUPS_INS";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSER_ID", FbDbType.BigInt, user.ID);
					AddParam(cmd, "@ipUSERGROUP_ID", FbDbType.BigInt, usergroup.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Removes a user from a group, mirroring UserGroupUserAdd with DNF_USERTOUSERGROUPS_DEL.
		/// </summary>
		public override void UserGroupUserRemove(UserSession Session, UserGroup usergroup, User user)
		{

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USERTOUSERGROUPS_DEL";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSER_ID", FbDbType.BigInt, user.ID);
					AddParam(cmd, "@ipUSERGROUP_ID", FbDbType.BigInt, usergroup.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		public override bool UserGroupUserIsMember(UserSession Session, UserGroup usergroup, User user)
		{
			bool Result = false;
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USERSGROUP_USER";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSERID", FbDbType.BigInt, user.ID);
					AddParam(cmd, "@ipUSERGROUPID", FbDbType.BigInt, usergroup.ID);
					AddParam(cmd, "@opISMEMBER", FbDbType.VarChar);
					cmd.ExecuteNonQuery();
					Result = StrToBool((string)cmd.Parameters[3].Value);
					// The test writes nothing, so the transaction is rolled back once the value
					// has been read.
					Trans.Rollback();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Lists a group's members as full User objects. Rows are read by position: id 1, name 2,
		/// email 4, active 5, title 6, real name 7, birth date 8, URL 9, avatar 10, location 11,
		/// signature 12, show-signature 13, language 14, style 15, posts 16, topics 17, last post
		/// 18, registered 19, registration IP 20, last visit 21, admin notes 22, rank 23,
		/// hide-online 24. Column 3 is not read.
		/// </summary>
		public override Users UserGroupUsers(UserSession Session, UserGroup usergroup)
		{
			Users users = new Users(Session);

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_USERSGROUP_USERS";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						// This session parameter uses the overload without a length check, so a
						// session id longer than 50 characters is not rejected here before the
						// call.
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, Session.SessionID);
						AddParam(cmd, "@ipUSERGROUPID", FbDbType.BigInt, usergroup.ID);
						AddParam(cmd, "@opID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERNAME", FbDbType.VarChar);
						AddParam(cmd, "@opPWORD", FbDbType.VarChar);
						AddParam(cmd, "@opEMAIL", FbDbType.VarChar);
						AddParam(cmd, "@opUSER_ACTIVE", FbDbType.Char);
						AddParam(cmd, "@opTITLE", FbDbType.VarChar);
						AddParam(cmd, "@opREALNAME", FbDbType.VarChar);
						AddParam(cmd, "@opDOB", FbDbType.Date);
						AddParam(cmd, "@opURL", FbDbType.VarChar);
						AddParam(cmd, "@opAvatar", FbDbType.VarChar);
						AddParam(cmd, "@opLOCATION", FbDbType.VarChar);
						AddParam(cmd, "@opSIGNATURE", FbDbType.VarChar);
						AddParam(cmd, "@opSHOW_SIG", FbDbType.VarChar);
						AddParam(cmd, "@opLANG", FbDbType.VarChar);
						AddParam(cmd, "@opSTYLE", FbDbType.VarChar);
						AddParam(cmd, "@opNUM_POSTS", FbDbType.Integer);
						AddParam(cmd, "@opNUM_TOPICS", FbDbType.Integer);
						AddParam(cmd, "@opLAST_POST", FbDbType.TimeStamp);
						AddParam(cmd, "@opDATE_REGISTERED", FbDbType.TimeStamp);
						AddParam(cmd, "@opREGISTRATION_IP", FbDbType.VarChar);
						AddParam(cmd, "@opLAST_VISIT", FbDbType.TimeStamp);
						AddParam(cmd, "@opADMIN_NOTES", FbDbType.VarChar);
						AddParam(cmd, "@opRANK", FbDbType.VarChar);
						AddParam(cmd, "@opHIDE_ONLINE_STATUS", FbDbType.VarChar);
						FbDataReader Reader = cmd.ExecuteReader();
						try 
						{
							while (Reader.Read())
							{
								long _BoardID = Reader.GetInt64(0);
								long _ID = Reader.GetInt64(1);
								string _UserName = Reader.GetString(2);
								string _EmailAddress = Reader.GetString(4);
								bool _Active = Reader.GetString(5) == "T";
								string _Title = Reader.GetString(6);
								string _Name = Reader.GetString(7);
								string _Url = Reader.GetString(9);
								string _Avatar = Reader.GetString(10);
								string _Location = Reader.GetString(11);
								string _Signature = Reader.GetString(12);
								bool _ShowSignature = Reader.GetString(13) == "T";
								string _Language = Reader.GetString(14);
								string _Style = Reader.GetString(15);
								int _Posts = Reader.GetInt32(16);
								int _Topics = Reader.GetInt32(17);
								string _Rank = Reader.GetString(23);
								bool _HideOnlineStatus = Reader.GetString(24) == "T";

								// Missing dates default to new DateTime(), which is
								// DateTime.MinValue (1 January 0001), not the 1/1/1000 marker used
								// for forums, topics and posts. Code testing for "no date" on a
								// User must compare with MinValue.
								DateTime _DOB = new System.DateTime();
								DateTime _LastPosted = new System.DateTime();
								DateTime _RegistrationDate = new System.DateTime();
								DateTime _LastVisit = new System.DateTime();
								if (!Reader.IsDBNull(8)) _DOB = Reader.GetDateTime(8);
								if (!Reader.IsDBNull(18)) _LastPosted    = Reader.GetDateTime(18);
								if (!Reader.IsDBNull(19)) _RegistrationDate      = Reader.GetDateTime(19);
								string _IPAddress = Reader.GetString(20);
								if (!Reader.IsDBNull(21)) _LastVisit       = Reader.GetDateTime(21);
								string _AdminNotes = Reader.GetString(22);

								User user = new User(Session,_ID, _UserName, _EmailAddress, _Active, _Title, _Name , _DOB, _Url, _Avatar, _Location,
									_Signature, _ShowSignature, _Language, _Style, _Posts, _Topics, _LastPosted,
									_RegistrationDate, _IPAddress, _LastVisit, _AdminNotes, _Rank, _HideOnlineStatus);
								users.Add(user);
							}
						}
						finally 
						{
							Reader.Close();
						}
					}
					finally 
					{
						Trans.Rollback();
					}
				}
				catch (Exception Ex)
				{
					// Every failure becomes UserException. A message containing "Record not found"
					// is replaced by the fixed text "Invalid User/User not found.", and any other
					// message is kept.
					if (Ex.Message.IndexOf("Record not found") > -1) throw new UserException("Invalid User/User not found.");
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}	

			return users;
		}
		#endregion

		#endregion

		#region Forums

		/// <summary>
		/// Lists the forums of a category visible to the session, with their statistics. Columns
		/// are read as id 0, name 1, description 2, URL 3, topics 4, posts 5, last-poster id 6,
		/// last-poster name 7, last post 8, position 9. Each Forum receives the passed category.
		/// </summary>
		public override Forums GetForums(UserSession Session, Category category)
		{
			Forums Forums = new Forums();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_GET_VISIBLE_FORUMS";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipCATEGORYID", FbDbType.BigInt, category.ID);
						AddParam(cmd, "@opFORUM_ID", FbDbType.BigInt);
						AddParam(cmd, "@opFORUM_NAME", FbDbType.VarChar);
						AddParam(cmd, "@opFORUM_DESCRIPTION", FbDbType.VarChar);
						AddParam(cmd, "@opREDIRECT_URL", FbDbType.VarChar);
						AddParam(cmd, "@opNUM_TOPICS", FbDbType.Integer);
						AddParam(cmd, "@opNUM_POSTS", FbDbType.Integer);
						AddParam(cmd, "@opLAST_POSTER_ID", FbDbType.BigInt);
						AddParam(cmd, "@opLAST_POSTER_NAME", FbDbType.VarChar);
						AddParam(cmd, "@opLAST_POST", FbDbType.TimeStamp);
						AddParam(cmd, "@opPOSITION", FbDbType.Integer);
						FbDataReader reader = cmd.ExecuteReader();
						try 
						{
							while (reader.Read())
							{
								long ForumId = reader.GetInt64(0);
								string Name = reader.GetString(1);
								string URL = reader.GetString(3);
								string Description = reader.GetString(2);
								int Topics = reader.GetInt32(4);
								int Posts = reader.GetInt32(5);
								long UserID = reader.GetInt64(6);
								string UserName = reader.GetString(7);
								// A null last-post time becomes 1 January 1000. "1/1/1000" parses
								// to the same date whether the culture puts the day or the month
								// first. DoSearch treats any year-1000 date as "no date".
								DateTime LastPost = (reader.IsDBNull(8)?DateTime.Parse("1/1/1000"):reader.GetDateTime(8));
								int Position = reader.GetInt32(9);
								Forum forum = new Forum(
									Session, 
									ForumId, 
									Name, 
									Description, 
									URL, 
									Topics, 
									Posts, 
									UserID, 
									UserName, 
									LastPost, 
									Position, 
									category);
								Forums.Add(forum);
							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						Trans.Rollback();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Forums;
		}

		/// <summary>
		/// Fetches one forum by id. The id in the returned Forum is the ForumID argument, and the
		/// row is read with name at column 0 through position at column 8. The Forum is given a
		/// null category.
		/// </summary>
		public override Forum ForumGet(UserSession Session, long ForumID)
		{
			Forum Result = null;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_FORUM_GET";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, ForumID);
						AddParam(cmd, "@opFORUM_ID", FbDbType.BigInt);
						AddParam(cmd, "@opFORUM_NAME", FbDbType.VarChar);
						AddParam(cmd, "@opFORUM_DESCRIPTION", FbDbType.VarChar);
						AddParam(cmd, "@opREDIRECT_URL", FbDbType.VarChar);
						AddParam(cmd, "@opNUM_TOPICS", FbDbType.Integer);
						AddParam(cmd, "@opNUM_POSTS", FbDbType.Integer);
						AddParam(cmd, "@opLAST_POSTER_ID", FbDbType.BigInt);
						AddParam(cmd, "@opLAST_POSTER_NAME", FbDbType.VarChar);
						AddParam(cmd, "@opLAST_POST", FbDbType.TimeStamp);
						AddParam(cmd, "@opPOSITION", FbDbType.Integer);
						FbDataReader reader = cmd.ExecuteReader();
						try 
						{
							// Only the first row is used; if none comes back, Result stays null
							// and null is returned.
							if (reader.Read())
							{
								string Name = reader.GetString(0);
								string URL = reader.GetString(2);
								string Description = reader.GetString(1);
								int Topics = reader.GetInt32(3);
								int Posts = reader.GetInt32(4);
								long UserID = reader.GetInt64(5);
								string UserName = reader.GetString(6);
								DateTime LastPost = (reader.IsDBNull(7)?DateTime.Parse("1/1/1000"):reader.GetDateTime(7));
								int Position = reader.GetInt32(8);
								Result = new Forum(
									Session, 
									ForumID, 
									Name, 
									Description, 
									URL, 
									Topics, 
									Posts, 
									UserID, 
									UserName, 
									LastPost, 
									Position, 
									null);
							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						Trans.Rollback();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Result;
		}
		#endregion

		#region Topics

		/// <summary>
		/// Creates a topic with its first message, then returns it freshly loaded through TopicGet.
		/// The subject is limited to 100 characters, the message to 32000, and the four flags go as
		/// "T" or "F".
		/// </summary>
		public override Topic TopicCreate(UserSession Session, Forum forum, string IPAddress, string Subject, string Message, bool Subscribe, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode)
		{
			Topic Result = null;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_TOPIC_CREATE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, forum.ID);
					AddParam(cmd, "@ipIPADDRESS", FbDbType.VarChar, 15, IPAddress);
					AddParam(cmd, "@ipSUBJECT", FbDbType.VarChar, 100, Subject);
					AddParam(cmd, "@ipMESSAGE", FbDbType.VarChar, 32000, Message);
					AddParam(cmd, "@ipSUBSCRIBE", FbDbType.VarChar, 1, BoolToStr(Subscribe));
					AddParam(cmd, "@ipUSERSHOWSMILIES", FbDbType.VarChar, 1, BoolToStr(ShowSmilies));
					AddParam(cmd, "@ipUSERSHOWIMAGES", FbDbType.VarChar, 1, BoolToStr(ShowImgTags));
					AddParam(cmd, "@ipUSERSHOWBBCODE", FbDbType.VarChar, 1, BoolToStr(ShowBBCode));
					AddParam(cmd, "@opTOPICID", FbDbType.BigInt);
					cmd.ExecuteNonQuery();

					// Index 9 is @opTOPICID, after session, forum, IP, subject, message and the
					// four flags.
					long TopicID = (long)cmd.Parameters[9].Value;
					// The commit must come before TopicGet. TopicGet opens its own connection and
					// Concurrency transaction, which sees only data committed before it began. An
					// uncommitted topic would not be found there, and Result would be null.
					Trans.Commit();

					Result = TopicGet(Session, TopicID);
				}
				catch (System.Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					// Any failure, including one raised inside TopicGet after the commit, is
					// reported as TopicException with the original message.
					throw new TopicException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Lists a forum's topics. Column 0 (forum id) is not read; each Topic gets the passed
		/// forum object. Closed and sticky arrive as "T"/"F" strings, and null created or last-post
		/// times become 1 January 1000.
		/// </summary>
		public override Topics TopicsGet(UserSession Session, Forum forum)
		{
			Topics Topics = new Topics();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_GET_VISIBLE_TOPICS";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, forum.ID);
						AddParam(cmd, "@opFORUMID", FbDbType.BigInt);
						AddParam(cmd, "@opTOPICID", FbDbType.BigInt);
						AddParam(cmd, "@opCREATOR", FbDbType.VarChar);
						AddParam(cmd, "@opCREATED", FbDbType.TimeStamp);
						AddParam(cmd, "@opSUBJECT", FbDbType.VarChar);
						AddParam(cmd, "@opVIEWS", FbDbType.Integer);
						AddParam(cmd, "@opPOSTS", FbDbType.Integer);
						AddParam(cmd, "@opCLOSED", FbDbType.VarChar);
						AddParam(cmd, "@opSTICKY", FbDbType.VarChar);
						AddParam(cmd, "@opLASTPOSTER", FbDbType.VarChar);
						AddParam(cmd, "@opLASTPOST", FbDbType.TimeStamp);
						AddParam(cmd, "@opLASTPOSTID", FbDbType.BigInt);
						FbDataReader reader = cmd.ExecuteReader();
						try 
						{
							while (reader.Read())
							{
								long TopicID = reader.GetInt64(1);
								string Creator = reader.GetString(2);
								DateTime Created = (reader.IsDBNull(3)?DateTime.Parse("1/1/1000"):reader.GetDateTime(3));
								string Subject = reader.GetString(4);
								int Views = reader.GetInt32(5);
								int Posts = reader.GetInt32(6);
								bool Closed = StrToBool(reader.GetString(7));
								bool Sticky = StrToBool(reader.GetString(8));
								string LastPoster = reader.GetString(9);
								DateTime LastPost = (reader.IsDBNull(10)?DateTime.Parse("1/1/1000"):reader.GetDateTime(10));
								long LastPostID = reader.GetInt64(11);
								Topic topic = new Topic(Session, forum, TopicID, Creator, Created, Subject, Views, 
									Posts, Closed, Sticky, LastPostID, LastPoster, LastPost);	
								Topics.Add(topic);
							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						// Committed in a finally, so this also runs after a read failure, before
						// the rethrow below.
						Trans.Commit();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Topics;
		}

		/// <summary>
		/// Loads one topic by id and, through ForumGet, its forum. Column 1 (topic id) is not read;
		/// the TopicID argument is used instead. Returns null when no row comes back.
		/// </summary>
		public override Topic TopicGet(UserSession Session, long TopicID)
		{
			Topic Result = null;
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_TOPIC_GET";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, TopicID);
						AddParam(cmd, "@opFORUMID", FbDbType.BigInt);
						AddParam(cmd, "@opTOPICID", FbDbType.BigInt);
						AddParam(cmd, "@opCREATOR", FbDbType.VarChar);
						AddParam(cmd, "@opCREATED", FbDbType.TimeStamp);
						AddParam(cmd, "@opSUBJECT", FbDbType.VarChar);
						AddParam(cmd, "@opVIEWS", FbDbType.Integer);
						AddParam(cmd, "@opPOSTS", FbDbType.Integer);
						AddParam(cmd, "@opCLOSED", FbDbType.VarChar);
						AddParam(cmd, "@opSTICKY", FbDbType.VarChar);
						AddParam(cmd, "@opLASTPOSTER", FbDbType.VarChar);
						AddParam(cmd, "@opLASTPOST", FbDbType.TimeStamp);
						AddParam(cmd, "@opLASTPOSTID", FbDbType.BigInt);
						FbDataReader reader = cmd.ExecuteReader();
						try 
						{
							if (reader.Read())
							{
								long ForumID = reader.GetInt64(0);
								string Creator = reader.GetString(2);
								DateTime Created = (reader.IsDBNull(3)?DateTime.Parse("1/1/1000"):reader.GetDateTime(3));
								string Subject = reader.GetString(4);
								int Views = reader.GetInt32(5);
								int Posts = reader.GetInt32(6);
								bool Closed = StrToBool(reader.GetString(7));
								bool Sticky = StrToBool(reader.GetString(8));
								string LastPoster = reader.GetString(9);
								DateTime LastPost = (reader.IsDBNull(10)?DateTime.Parse("1/1/1000"):reader.GetDateTime(10));
								long LastPostID = reader.GetInt64(11);
								// ForumGet opens a second connection and transaction while this
								// method's connection and reader are still open, so each TopicGet
								// briefly holds two connections. The forum it returns has a null
								// category.
								Result = new Topic(
									Session, 
									ForumGet(Session, ForumID), 
									TopicID, 
									Creator, 
									Created, 
									Subject, 
									Views, 
									Posts, 
									Closed, 
									Sticky, 
									LastPostID, 
									LastPoster, 
									LastPost);
							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						Trans.Commit();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Increments a topic's view counter via DNF_TOPIC_INCREMENT_VIEW_COUNT. Only topic.ID and
		/// the session are sent, and errors become TopicException.
		/// </summary>
		public override void TopicIncrementCount(UserSession Session, Topic topic)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_TOPIC_INCREMENT_VIEW_COUNT";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new TopicException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Sets or clears the closed flag, sent as "T" or "F". Unlike TopicIncrementCount, errors
		/// propagate unchanged after rollback.
		/// </summary>
		public override void TopicClosed(UserSession Session, Topic topic, bool Closed)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_TOPIC_SET_CLOSED";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
					AddParam(cmd, "@ipCLOSED", FbDbType.VarChar, 1, BoolToStr(Closed));
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		
		}

		/// <summary>
		/// Sets or clears the sticky flag in the same way that TopicClosed sets the closed one.
		/// </summary>
		public override void TopicSticky(UserSession Session, Topic topic, bool Sticky)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_TOPIC_SET_STICKY";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
					AddParam(cmd, "@ipSTICKY", FbDbType.VarChar, 1, BoolToStr(Sticky));
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Moves a topic to NewForum by id. The Topic object passed in is not changed by this
		/// method.
		/// </summary>
		public override void TopicMoveForum(UserSession Session, Topic topic, Forum NewForum)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_TOPIC_MOVE_FORUM";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
					AddParam(cmd, "@ipNEWFORUMID", FbDbType.BigInt, NewForum.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		
		}

		/// <summary>
		/// Deletes a topic by id; errors propagate unchanged after rollback.
		/// </summary>
		public override void TopicDelete(UserSession Session, Topic topic)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_TOPIC_DELETE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Subscribes a user to a topic. TopicUnsubscribe calls the same procedure with "F" instead
		/// of "T", so one procedure handles both directions.
		/// </summary>
		public override void TopicSubscribe(UserSession Session, User user, Topic topic)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_TOPIC_USER_SUBSCRIBE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSER", FbDbType.BigInt, user.ID);
					AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
					AddParam(cmd, "@ipSUBSCRIBE", FbDbType.VarChar, 1, BoolToStr(true));
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Same call as TopicSubscribe, with the subscribe flag set to "F".
		/// </summary>
		public override void TopicUnsubscribe(UserSession Session, User user, Topic topic)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_TOPIC_USER_SUBSCRIBE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSER", FbDbType.BigInt, user.ID);
					AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
					AddParam(cmd, "@ipSUBSCRIBE", FbDbType.VarChar, 1, BoolToStr(false));
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		public override bool TopicSubscribed(UserSession Session, User user, Topic topic)
		{
			bool Result = false;
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_TOPIC_USER_SUBSCRIBED";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSER", FbDbType.BigInt, user.ID);
					AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
					AddParam(cmd, "@opSUBSCRIBED", FbDbType.VarChar);
					cmd.ExecuteNonQuery();
					Result = StrToBool((string)cmd.Parameters[3].Value);
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
			return Result;
		}
		#endregion

		#region Posts
		/// <summary>
		/// Loads one post by id. Columns are read as user id 1, user name 2, message 3, posted 4,
		/// last edit 5, last editor id 6, last editor name 7, show-signature 8, signature 9, IP 10,
		/// topic id 11, smilies 12, images 13, BBCode 14. Column 0 is not read; the PostID argument
		/// is used instead. Returns null when no row is found.
		/// </summary>
		public override Post PostGet(UserSession Session, long PostID)
		{
			Post Result = null;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_POST_GET";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipPOSTID", FbDbType.BigInt, PostID);
						AddParam(cmd, "@opPOSTID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERNAME", FbDbType.VarChar);
						AddParam(cmd, "@opMESSAGE", FbDbType.VarChar);
						AddParam(cmd, "@opDATEPOSTED", FbDbType.TimeStamp);
						AddParam(cmd, "@opLASTEDIT", FbDbType.TimeStamp);
						AddParam(cmd, "@opLASTEDITUSERID", FbDbType.BigInt);
						AddParam(cmd, "@opLASTEDITUSERNAME", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSHOWSIGNATURE", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSIGNATURE", FbDbType.VarChar);
						AddParam(cmd, "@opIPADDRESS", FbDbType.VarChar);
						AddParam(cmd, "@opTOPICID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERSHOWSMILIES", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSHOWIMAGES", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSHOWBBCODE", FbDbType.VarChar);
						FbDataReader reader = cmd.ExecuteReader();
						try 
						{
							if (reader.Read())
							{
								long UserId = reader.GetInt64(1);
								string UserName = reader.GetString(2);
								string Message = reader.GetString(3);
								// The posted date has no null check, so the procedure must return
								// one for every post. The edit fields below fall back to 1 January
								// 1000, 0 and an empty string when null.
								DateTime DatePosted = reader.GetDateTime(4);
								DateTime LastEdit = (reader.IsDBNull(5)?DateTime.Parse("1/1/1000"):reader.GetDateTime(5));
								long LastEditUserId = (reader.IsDBNull(6)?0:reader.GetInt64(6));
								string LastEditUserName = (reader.IsDBNull(7)?"":reader.GetString(7));
								bool ShowSignature = StrToBool(reader.GetString(8));
								string Signature = reader.GetString(9);
								string IPAddress = reader.GetString(10);
								long TopicID = reader.GetInt64(11);
								bool ShowSmilies = StrToBool(reader.GetString(12));
								bool ShowImgTags = StrToBool(reader.GetString(13));
								bool ShowBBCode = StrToBool(reader.GetString(14));
								Result = new Post(
									Session, 
									PostID, 
									UserId, 
									UserName, 
									Message, 
									DatePosted, 
									LastEdit, 
									LastEditUserId, 
									LastEditUserName, 
									IPAddress, 
									TopicID, 
									ShowSignature, 
									Signature, 
									ShowSmilies, 
									ShowImgTags, 
									ShowBBCode);
							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						Trans.Rollback();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Result;
		}

		/// <summary>
		/// Saves edits to a post: the message (up to 32000 characters) and its three display flags.
		/// The other Post fields are not sent.
		/// </summary>
		public override void PostUpdate(UserSession Session, Post post)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_POST_UPD";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipPOSTID", FbDbType.BigInt, post.ID);
					AddParam(cmd, "@ipMESSAGE", FbDbType.VarChar, 32000, post.Message);
					AddParam(cmd, "@ipUSERSHOWSMILIES", FbDbType.VarChar, 1, BoolToStr(post.ShowSmilies));
					AddParam(cmd, "@ipUSERSHOWIMAGES", FbDbType.VarChar, 1, BoolToStr(post.ShowImgTags));
					AddParam(cmd, "@ipUSERSHOWBBCODE", FbDbType.VarChar, 1, BoolToStr(post.ShowBBCode));
					cmd.ExecuteNonQuery();

					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Lists all posts of a topic with the same column layout and null handling as PostGet,
		/// except that the post id is read from column 0. The call only reads, so the transaction
		/// is rolled back afterwards.
		/// </summary>
		public override Posts PostsGet(UserSession Session, Topic topic)
		{
			Posts Posts = new Posts();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_POSTS_GET";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
						AddParam(cmd, "@opPOSTID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERNAME", FbDbType.VarChar);
						AddParam(cmd, "@opMESSAGE", FbDbType.VarChar);
						AddParam(cmd, "@opDATEPOSTED", FbDbType.TimeStamp);
						AddParam(cmd, "@opLASTEDIT", FbDbType.TimeStamp);
						AddParam(cmd, "@opLASTEDITUSERID", FbDbType.BigInt);
						AddParam(cmd, "@opLASTEDITUSERNAME", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSHOWSIGNATURE", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSIGNATURE", FbDbType.VarChar);
						AddParam(cmd, "@opIPADDRESS", FbDbType.VarChar);
						AddParam(cmd, "@opTOPICID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERSHOWSMILIES", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSHOWIMAGES", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSHOWBBCODE", FbDbType.VarChar);
						FbDataReader reader = cmd.ExecuteReader();
						try 
						{
							while (reader.Read())
							{
								long PostID = reader.GetInt64(0);
								long UserId = reader.GetInt64(1);
								string UserName = reader.GetString(2);
								string Message = reader.GetString(3);
								DateTime DatePosted = reader.GetDateTime(4);
								DateTime LastEdit = (reader.IsDBNull(5)?DateTime.Parse("1/1/1000"):reader.GetDateTime(5));
								long LastEditUserId = (reader.IsDBNull(6)?0:reader.GetInt64(6));
								string LastEditUserName = (reader.IsDBNull(7)?"":reader.GetString(7));
								bool ShowSignature = StrToBool(reader.GetString(8));
								string Signature = reader.GetString(9);
								string IPAddress = reader.GetString(10);
								long TopicID = reader.GetInt64(11);
								bool ShowSmilies = StrToBool(reader.GetString(12));
								bool ShowImgTags = StrToBool(reader.GetString(13));
								bool ShowBBCode = StrToBool(reader.GetString(14));
								Post post = new Post(
									Session, 
									PostID, 
									UserId, 
									UserName, 
									Message, 
									DatePosted, 
									LastEdit, 
									LastEditUserId, 
									LastEditUserName, 
									IPAddress, 
									TopicID, 
									ShowSignature, 
									Signature, 
									ShowSmilies, 
									ShowImgTags, 
									ShowBBCode);
								Posts.Add(post);
							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						Trans.Rollback();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Posts;
		}

		/// <summary>
		/// Adds a reply to a topic, with the flags sent as "T" or "F". Nothing is returned, so a
		/// caller that needs the new post must reload the topic's posts.
		/// </summary>
		public override void PostAdd(UserSession Session, Topic topic, string IPAddress, string message, bool Subscribe, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_POST_ADD";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipTOPICID", FbDbType.BigInt, topic.ID);
					AddParam(cmd, "@ipIPADDRESS", FbDbType.VarChar, 15, IPAddress);
					AddParam(cmd, "@ipMESSAGE", FbDbType.VarChar, 32000, message);
					AddParam(cmd, "@ipSUBSCRIBE", FbDbType.VarChar, 1, BoolToStr(Subscribe));
					AddParam(cmd, "@ipUSERSHOWSMILIES", FbDbType.VarChar, 1, BoolToStr(ShowSmilies));
					AddParam(cmd, "@ipUSERSHOWIMAGES", FbDbType.VarChar, 1, BoolToStr(ShowImgTags));
					AddParam(cmd, "@ipUSERSHOWBBCODE", FbDbType.VarChar, 1, BoolToStr(ShowBBCode));
					cmd.ExecuteNonQuery();

					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}
		/// <summary>
		/// Deletes one post by id; errors propagate unchanged after rollback.
		/// </summary>
		public override void PostDelete(UserSession Session, Post post)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_POST_DELETE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipPOSTID", FbDbType.BigInt, post.ID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}
#endregion

		#region Subscriptions

		#region Misc Subscriptions
		/// <summary>
		/// Sets or clears a user's subscription to a forum in one call, with the Subscribe flag
		/// choosing the direction. Failures become UserException.
		/// </summary>
		public override void UserSubscribeToForum(UserSession Session, Forum forum, User user, bool Subscribe)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_FORUM_USER_SUBSCRIBE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSERID", FbDbType.BigInt, user.ID);
					AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, forum.ID);
					AddParam(cmd, "@ipSUBSCRIBE", FbDbType.VarChar, 1, BoolToStr(Subscribe));
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					Trans.Rollback();
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		public override bool UserSubscribedToForum(UserSession Session, User user, Forum forum)
		{
			bool Result = false;
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_FORUM_USER_SUBSCRIBED";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSERID", FbDbType.BigInt, user.ID);
					AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, forum.ID);
					AddParam(cmd, "@opSUBSCRIBED", FbDbType.VarChar);
					cmd.ExecuteNonQuery();
					Result = StrToBool((string)cmd.Parameters[3].Value);
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					Trans.Rollback();
					// This test is full-string equality, unlike the substring checks elsewhere. A
					// message that is exactly "User does not have rights for task" answers false;
					// any extra text makes it throw UserException.
					if (Ex.Message == "User does not have rights for task")
						Result = false;
					else
						throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
			return Result;
		}
		#endregion


		#endregion

		#region Users
		/// <summary>
		/// Verifies a user account with a code of up to 25 characters through DNF_USER_VERIFY.
		/// </summary>
		public override void UserVerify(UserSession Session, long UserID, string VerificationCode)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USER_VERIFY";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50,  Session.SessionID);
					AddParam(cmd, "@ipUSERID", FbDbType.BigInt, UserID);
					AddParam(cmd, "@ipVERIFICATIONCODE", FbDbType.VarChar, 25, VerificationCode);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					// Every failure, including a code that is too long, is replaced by this one
					// fixed message, so the original cause is not passed on.
					throw new UserException("Failed to verify user account.  Please contact the forum's Administrator");
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Loads one user with the same column layout and date defaults as UserGroupUsers. Returns
		/// null when no row comes back. Errors become UserException, with record-not-found messages
		/// replaced by a fixed text.
		/// </summary>
		public override User UserGet(UserSession Session, long UserID)
		{
			User Result = null;
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_USERS_GET";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, Session.SessionID);
						// A UserID of 0 sends @ipID without a value, because AddParam skips null.
						// Which user that selects is left to the procedure.
						AddParam(cmd, "@ipID", FbDbType.BigInt, (UserID == 0 ? null : (object)UserID));
						AddParam(cmd, "@opID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERNAME", FbDbType.VarChar);
						AddParam(cmd, "@opPWORD", FbDbType.VarChar);
						AddParam(cmd, "@opEMAIL", FbDbType.VarChar);
						AddParam(cmd, "@opUSER_ACTIVE", FbDbType.Char);
						AddParam(cmd, "@opTITLE", FbDbType.VarChar);
						AddParam(cmd, "@opREALNAME", FbDbType.VarChar);
						AddParam(cmd, "@opDOB", FbDbType.Date);
						AddParam(cmd, "@opURL", FbDbType.VarChar);
						AddParam(cmd, "@opAvatar", FbDbType.VarChar);
						AddParam(cmd, "@opLOCATION", FbDbType.VarChar);
						AddParam(cmd, "@opSIGNATURE", FbDbType.VarChar);
						AddParam(cmd, "@opSHOW_SIG", FbDbType.VarChar);
						AddParam(cmd, "@opLANG", FbDbType.VarChar);
						AddParam(cmd, "@opSTYLE", FbDbType.VarChar);
						AddParam(cmd, "@opNUM_POSTS", FbDbType.Integer);
						AddParam(cmd, "@opNUM_TOPICS", FbDbType.Integer);
						AddParam(cmd, "@opLAST_POST", FbDbType.TimeStamp);
						AddParam(cmd, "@opDATE_REGISTERED", FbDbType.TimeStamp);
						AddParam(cmd, "@opREGISTRATION_IP", FbDbType.VarChar);
						AddParam(cmd, "@opLAST_VISIT", FbDbType.TimeStamp);
						AddParam(cmd, "@opADMIN_NOTES", FbDbType.VarChar);
						AddParam(cmd, "@opRANK", FbDbType.VarChar);
						AddParam(cmd, "@opHIDE_ONLINE_STATUS", FbDbType.VarChar);
						FbDataReader Reader = cmd.ExecuteReader();
						try 
						{
							if (Reader.Read())
							{
								long _BoardID = Reader.GetInt64(0);
								long _ID = Reader.GetInt64(1);
								string _UserName = Reader.GetString(2);
								string _EmailAddress = Reader.GetString(4);
								bool _Active = Reader.GetString(5) == "T";
								string _Title = Reader.GetString(6);
								string _Name = Reader.GetString(7);
								string _Url = Reader.GetString(9);
								string _Avatar = Reader.GetString(10);
								string _Location = Reader.GetString(11);
								string _Signature = Reader.GetString(12);
								bool _ShowSignature = Reader.GetString(13) == "T";
								string _Language = Reader.GetString(14);
								string _Style = Reader.GetString(15);
								int _Posts = Reader.GetInt32(16);
								int _Topics = Reader.GetInt32(17);
								string _Rank = Reader.GetString(23);
								bool _HideOnlineStatus = Reader.GetString(24) == "T";

								DateTime _DOB = new System.DateTime();
								DateTime _LastPosted = new System.DateTime();
								DateTime _RegistrationDate = new System.DateTime();
								DateTime _LastVisit = new System.DateTime();
								if (!Reader.IsDBNull(8)) _DOB = Reader.GetDateTime(8);
								if (!Reader.IsDBNull(18)) _LastPosted    = Reader.GetDateTime(18);
								if (!Reader.IsDBNull(19)) _RegistrationDate      = Reader.GetDateTime(19);
								string _IPAddress = Reader.GetString(20);
								if (!Reader.IsDBNull(21)) _LastVisit       = Reader.GetDateTime(21);
								string _AdminNotes = Reader.GetString(22);

								Result = new User(
									Session, 
									_ID, 
									_UserName, 
									_EmailAddress, 
									_Active, 
									_Title, 
									_Name , 
									_DOB, 
									_Url, 
									_Avatar, 
									_Location,
									_Signature, 
									_ShowSignature, 
									_Language, 
									_Style, 
									_Posts, 
									_Topics, 
									_LastPosted,
									_RegistrationDate, 
									_IPAddress, 
									_LastVisit, 
									_AdminNotes,
									_Rank,
									_HideOnlineStatus
									);
							}
						}
						finally 
						{
							Reader.Close();
						}
					}
					finally 
					{
						Trans.Rollback();
					}
				}
				catch (Exception Ex)
				{
					if (Ex.Message.IndexOf("Record not found") > -1) throw new UserException("Invalid User/User not found.");
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}	

			return Result;
		}

		/// <summary>
		/// Changes a password. The new password uses the overload without a length check, so no
		/// limit is applied before the call.
		/// </summary>
		public override void UserChangePassword(UserSession Session, User user, string NewPassword)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USERS_PASSWORD_CHANGE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					// A null user sends @ipUSERID without a value, leaving the target to the
					// procedure.
					AddParam(cmd, "@ipUSERID", FbDbType.BigInt, (user == null ? null : (object)user.ID));
					AddParam(cmd, "@ipNEWPASSWORD", FbDbType.VarChar, NewPassword);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Saves a signature (up to 2500 characters) and its show flag. user.ID is not sent; the
		/// procedure receives only the session and the two signature fields.
		/// </summary>
		public override void UserUpdateSignature(UserSession Session, User user)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USER_UPDATE_SIG";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipSHOWSIGNATURE", FbDbType.VarChar, 1, BoolToStr(user.ShowSignature));
					AddParam(cmd, "@ipSIGNATURE", FbDbType.VarChar, 2500, user.Signature);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Creates a user from registration data. Limits are 100 characters for user name, e-mail,
		/// real name and URL, 30 for location and 15 for IP.
		/// </summary>
		public override void UserCreate(UserSession Session, string UserName, string Email, string RealName, string Location, string URL, string IPAddress)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USER_CREATE";
					FbCommand Cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(Cmd);
					AddParam(Cmd, "@ipSESSION",FbDbType.VarChar, 50, Session.SessionID);
					AddParam(Cmd, "@ipUSERNAME", FbDbType.VarChar, 100, UserName);
					AddParam(Cmd, "@ipEMAIL", FbDbType.VarChar, 100, Email);
					AddParam(Cmd, "@ipREALNAME", FbDbType.VarChar, 100, RealName);
					AddParam(Cmd, "@ipLOCATION", FbDbType.VarChar, 30, Location);
					AddParam(Cmd, "@ipURL", FbDbType.VarChar, 100, URL);
					AddParam(Cmd, "@ipIPADDRESS", FbDbType.VarChar, 15, IPAddress);
					Cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch (Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					// A failure whose message names the e-mail unique index is reported as an
					// address already in use; any other failure keeps its own message.
					if (Ex.Message.IndexOf("IDX_DNFBB_USERS_EMAIL") > 0)
						throw new UserException("This email address has already been used by another member within the forum");
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Renames the session's user to NewUserName (up to 100 characters); failures become
		/// UserException.
		/// </summary>
		public override void UserChangeUserName(UserSession Session, string NewUserName)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USER_CHANGE_USER_NAME";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipUSERNAME", FbDbType.VarChar, 100, NewUserName);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Saves language and style, each up to 25 characters, from the user object.
		/// </summary>
		public override void UserUpdateDisplayOptions(UserSession Session, User user)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USER_CHANGE_DISPLAY";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipLANGUAGE", FbDbType.VarChar, 25, user.Language);
					AddParam(cmd, "@ipSTYLE", FbDbType.VarChar, 25, user.Style);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Saves the general profile fields: e-mail (100), real name (40), birth date, URL (100),
		/// avatar (100), location (30) and the hide-online flag.
		/// </summary>
		public override void UserUpdateGeneralOptions(UserSession Session, User user)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USER_CHANGE_GENERAL";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipEMAIL", FbDbType.VarChar, 100, user.EMail);
					AddParam(cmd, "@ipREALNAME", FbDbType.VarChar, 40, user.Name);
					// user.DOB is sent as is, so the DateTime.MinValue that the user readers store
					// for a missing birth date is written back as that actual date.
					AddParam(cmd, "@ipDATEOFBIRTH", FbDbType.Date, user.DOB);
					AddParam(cmd, "@ipURL", FbDbType.VarChar, 100, user.URL);
					AddParam(cmd, "@ipAVATAR", FbDbType.VarChar, 100, user.Avatar);
					AddParam(cmd, "@ipLOCATION", FbDbType.VarChar, 30, user.Location);
					AddParam(cmd, "@ipHIDE_ONLINE_STATUS", FbDbType.VarChar, 1, BoolToStr(user.HideOnlineStatus));
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch (System.Exception Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Reports the session as active via DNF_USER_ONLINE; errors propagate unchanged after
		/// rollback.
		/// </summary>
		public override void UserUpdateOnlineStatus(UserSession Session)
		{
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USER_ONLINE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					cmd.ExecuteNonQuery();
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}

		/// <summary>
		/// Searches users by text (up to 100 characters). The sort key is cast from
		/// UserSearchCriteria to int, the direction is sent as "T" or "F", and Count is passed as
		/// the limit. Rows use the same layout as UserGroupUsers, with column 3 skipped and
		/// MinValue date defaults.
		/// </summary>
		public override Users UserSearch(UserSession Session, string Text, bool Ascending, UserSearchCriteria SortBy, int Count)
		{
			Users Users = new Users(Session);

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_USERS_SEARCH";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						// Sent through the unchecked overload, so the 50-character session limit
						// used elsewhere is not applied here.
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, Session.SessionID);
						AddParam(cmd, "@ipTEXT", FbDbType.VarChar, 100, Text);
						AddParam(cmd, "@ipASCENDING", FbDbType.VarChar, 1, BoolToStr(Ascending));
						AddParam(cmd, "@ipSORTBY", FbDbType.Integer, (int)SortBy);
						AddParam(cmd, "@ipCOUNT", FbDbType.Integer, Count);
						AddParam(cmd, "@opID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERNAME", FbDbType.VarChar);
						AddParam(cmd, "@opPWORD", FbDbType.VarChar);
						AddParam(cmd, "@opEMAIL", FbDbType.VarChar);
						AddParam(cmd, "@opUSER_ACTIVE", FbDbType.Char);
						AddParam(cmd, "@opTITLE", FbDbType.VarChar);
						AddParam(cmd, "@opREALNAME", FbDbType.VarChar);
						AddParam(cmd, "@opDOB", FbDbType.Date);
						AddParam(cmd, "@opURL", FbDbType.VarChar);
						AddParam(cmd, "@opAvatar", FbDbType.VarChar);
						AddParam(cmd, "@opLOCATION", FbDbType.VarChar);
						AddParam(cmd, "@opSIGNATURE", FbDbType.VarChar);
						AddParam(cmd, "@opSHOW_SIG", FbDbType.VarChar);
						AddParam(cmd, "@opLANG", FbDbType.VarChar);
						AddParam(cmd, "@opSTYLE", FbDbType.VarChar);
						AddParam(cmd, "@opNUM_POSTS", FbDbType.Integer);
						AddParam(cmd, "@opNUM_TOPICS", FbDbType.Integer);
						AddParam(cmd, "@opLAST_POST", FbDbType.TimeStamp);
						AddParam(cmd, "@opDATE_REGISTERED", FbDbType.TimeStamp);
						AddParam(cmd, "@opREGISTRATION_IP", FbDbType.VarChar);
						AddParam(cmd, "@opLAST_VISIT", FbDbType.TimeStamp);
						AddParam(cmd, "@opADMIN_NOTES", FbDbType.VarChar);
						AddParam(cmd, "@opRANK", FbDbType.VarChar);
						AddParam(cmd, "@opHIDE_ONLINE_STATUS", FbDbType.VarChar);
						FbDataReader Reader = cmd.ExecuteReader();
						try 
						{
							while (Reader.Read())
							{
								long _BoardID = Reader.GetInt64(0);
								long _ID = Reader.GetInt64(1);
								string _UserName = Reader.GetString(2);
								string _EmailAddress = Reader.GetString(4);
								bool _Active = Reader.GetString(5) == "T";
								string _Title = Reader.GetString(6);
								string _Name = Reader.GetString(7);
								string _Url = Reader.GetString(9);
								string _Avatar = Reader.GetString(10);
								string _Location = Reader.GetString(11);
								string _Signature = Reader.GetString(12);
								bool _ShowSignature = Reader.GetString(13) == "T";
								string _Language = Reader.GetString(14);
								string _Style = Reader.GetString(15);
								int _Posts = Reader.GetInt32(16);
								int _Topics = Reader.GetInt32(17);
								string _Rank = Reader.GetString(23);
								bool _HideOnlineStatus = Reader.GetString(24) == "T";

								DateTime _DOB = new System.DateTime();
								DateTime _LastPosted = new System.DateTime();
								DateTime _RegistrationDate = new System.DateTime();
								DateTime _LastVisit = new System.DateTime();
								if (!Reader.IsDBNull(8)) _DOB = Reader.GetDateTime(8);
								if (!Reader.IsDBNull(18)) _LastPosted    = Reader.GetDateTime(18);
								if (!Reader.IsDBNull(19)) _RegistrationDate      = Reader.GetDateTime(19);
								string _IPAddress = Reader.GetString(20);
								if (!Reader.IsDBNull(21)) _LastVisit       = Reader.GetDateTime(21);
								string _AdminNotes = Reader.GetString(22);

								User user = new User(Session,_ID, _UserName, _EmailAddress, _Active, _Title, _Name , _DOB, _Url, _Avatar, _Location,
									_Signature, _ShowSignature, _Language, _Style, _Posts, _Topics, _LastPosted,
									_RegistrationDate, _IPAddress, _LastVisit, _AdminNotes, _Rank, _HideOnlineStatus);
								Users.Add(user);
							}
						}
						finally 
						{
							Reader.Close();
						}
					}
					finally 
					{
						Trans.Rollback();
					}
				}
				catch (Exception Ex)
				{
					if (Ex.Message.IndexOf("Record not found") > -1) throw new UserException("Invalid User/User not found.");
					throw new UserException(Ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}	

			return Users;
		}

		/// <summary>
		/// Lists the groups of the session's user with the same row layout as the admin group
		/// listings. Errors are wrapped as AdminException here as well.
		/// </summary>
		public override UserGroups UserUserGroupsGet(UserSession Session)
		{
			UserGroups Result = new UserGroups();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_USER_USERGROUPS_GET";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opBOARDID", FbDbType.BigInt);
					AddParam(cmd, "@opID", FbDbType.BigInt);
					AddParam(cmd, "@opTITLE", FbDbType.VarChar);
					AddParam(cmd, "@opGROUP_TYPE", FbDbType.SmallInt);
					AddParam(cmd, "@opGROUP_ACTIVE", FbDbType.Char);
					FbDataReader Reader = cmd.ExecuteReader();
					try 
					{
						while (Reader.Read())
						{
							UserGroup u = new UserGroup(Reader.GetInt64(0), Reader.GetInt64(1), Reader.GetString(2), 
								(Reader.GetString(4) == "T"), (UserGroupType)Reader.GetInt32(3));
							Result.Add(u);
						}
					}
					finally 
					{
						Reader.Close();
					}
					Trans.Rollback();
				}
				catch (System.Exception ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw new AdminException(ex.Message);
				}
			}
			finally 
			{
				Conn.Close();
			}
			return Result;
		}

		/// <summary>
		/// Lists forums for the session's user. As in AdminForumsGet, only id, name, URL,
		/// description and position come back, so statistics are zeroed and the last-post time is
		/// now. Each Forum has a null category.
		/// </summary>
		public override Forums UserForumsGet(UserSession Session)
		{
			Forums Forums = new Forums();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_USER_FORUMS_GET";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@opFORUM_ID", FbDbType.BigInt);
						AddParam(cmd, "@opFORUM_NAME", FbDbType.VarChar);
						AddParam(cmd, "@opREDIRECT_URL", FbDbType.VarChar);
						AddParam(cmd, "@opFORUM_DESCRIPTION", FbDbType.VarChar);
						AddParam(cmd, "@opPOSITION", FbDbType.Integer);
						FbDataReader reader = cmd.ExecuteReader();
						try 
						{
							while (reader.Read())
							{
								long ForumId = reader.GetInt64(0);
								string Name = reader.GetString(1);
								string URL = reader.GetString(2);
								string Description = reader.GetString(3);
								int Topics = 0;
								int Posts = 0;
								long UserID = 0;
								string UserName = string.Empty;
								DateTime LastPost = System.DateTime.Now;
								int Position = reader.GetInt32(4);
								Forum forum = new Forum(
									Session, 
									ForumId, 
									Name, 
									Description, 
									URL, 
									Topics, 
									Posts, 
									UserID, 
									UserName, 
									LastPost, 
									Position, 
									null);
								Forums.Add(forum);
							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						Trans.Rollback();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Forums;
		}
		#endregion

		#region Statistics

		/// <summary>
		/// Fills board statistics from DNF_STATS_GENERAL output parameters. Values are gathered in
		/// locals and copied to the out parameters after the connection closes, so all five are set
		/// on success. On failure the exception leaves without a normal return.
		/// </summary>
		public override void StatisticsBoard(
			UserSession Session,
			out string LatestUser,
			out long LatestUserID,
			out long TotalUsers,
			out long TopicCount,
			out long PostCount)
		{
			string _LatestUser = "";
			long _LatestUserID = 0;
			long _TotalUsers = 0;
			long _TopicCount = 0;
			long _PostCount = 0;

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_STATS_GENERAL";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opLATESTUSER", FbDbType.VarChar);
					AddParam(cmd, "@opLATESTUSERID", FbDbType.BigInt);
					AddParam(cmd, "@opTOTALUSERS", FbDbType.BigInt);
					AddParam(cmd, "@opTOPICS", FbDbType.BigInt);
					AddParam(cmd, "@opPOSTS", FbDbType.BigInt);
					cmd.ExecuteNonQuery();
					// Indexes 1 to 5 follow the session at 0 in the order added. Each direct cast
					// unboxes, so the procedure must return non-null values of exactly these
					// types.
					_LatestUser = (string)cmd.Parameters[1].Value;
					_LatestUserID = (long)cmd.Parameters[2].Value;
					_TotalUsers = (long)cmd.Parameters[3].Value;
					_TopicCount = (long)cmd.Parameters[4].Value;
					_PostCount = (long)cmd.Parameters[5].Value;
					Trans.Commit();
				}
				catch (System.Exception)
				{
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
			LatestUser = _LatestUser;
			LatestUserID = _LatestUserID;
			TotalUsers = _TotalUsers;
			TopicCount = _TopicCount;
			PostCount = _PostCount;
		}

		/// <summary>
		/// Reads online-user counts and the peak from DNF_STATS_ONLINE. The out parameters are
		/// assigned inside the try, which compiles because the only catch always rethrows, so no
		/// normal return can skip an assignment.
		/// </summary>
		public override void StatisticsOnlineUsers(
			UserSession Session,
			out long RegisteredUsers, 
			out long Guests, 
			out long Administrators, 
			out long Moderators,
			out long MaxUsers, 
			out DateTime MaxUsersDateTime)
		{
			
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_STATS_ONLINE";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opUSERS", FbDbType.BigInt);
					AddParam(cmd, "@opGUESTS", FbDbType.BigInt);
					AddParam(cmd, "@opADMINS", FbDbType.BigInt);
					AddParam(cmd, "@opMODERATORS", FbDbType.BigInt);
					AddParam(cmd, "@opMOSTUSERSONLINE", FbDbType.BigInt);
					AddParam(cmd, "@opMOSTUSERSDATETIME", FbDbType.TimeStamp);
					cmd.ExecuteNonQuery();
					// Indexes 1 to 6 follow the session at 0. The peak time is unboxed as
					// DateTime, so it must not come back null.
					RegisteredUsers = (long)cmd.Parameters[1].Value;
					Guests = (long)cmd.Parameters[2].Value;
					Administrators = (long)cmd.Parameters[3].Value;
					Moderators = (long)cmd.Parameters[4].Value;
					MaxUsers = (long)cmd.Parameters[5].Value;
					MaxUsersDateTime = (DateTime)cmd.Parameters[6].Value;
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
		}
		#endregion

		#region Feeds
		/// <summary>
		/// Builds a feed of recent posts in one forum, passing ItemCount to the procedure. Columns
		/// are topic id 0, subject 1, post id 2, message 3, posted 4, poster 5, and the posted time
		/// has no null check.
		/// </summary>
		public override Feeds FeedRSS(UserSession Session, long ForumID, int ItemCount)
		{
			Feeds feeds = new Feeds();
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_FEEDS_RSS";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, ForumID);
					AddParam(cmd, "@ipITEMCOUNT", FbDbType.Integer, ItemCount);
					AddParam(cmd, "@opTOPICID", FbDbType.BigInt);
					AddParam(cmd, "@opTOPICSUBJECT", FbDbType.VarChar);
					AddParam(cmd, "@opPOSTID", FbDbType.BigInt);
					AddParam(cmd, "@opPOSTMESSAGE", FbDbType.VarChar);
					AddParam(cmd, "@opDATEPOSTED", FbDbType.TimeStamp);
					AddParam(cmd, "@opPOSTERNAME", FbDbType.VarChar);
					FbDataReader reader = cmd.ExecuteReader();
					try 
					{
						while (reader.Read())
						{
							long TopicId = reader.GetInt64(0);
							string TopicSubject = reader.GetString(1);
							long PostID = reader.GetInt64(2);
							string PostMessage = reader.GetString(3);
							DateTime PostDateTime = reader.GetDateTime(4);
							string PosterName = reader.GetString(5);
							Feed Feed = new Feed(
								Session, 
								TopicId, 
								TopicSubject, 
								PostID, 
								PostMessage, 
								PostDateTime, 
								PosterName);
							feeds.Add(Feed);
						}
					}
					finally
					{
						reader.Close();
					}
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
			return feeds;
		}

		/// <summary>
		/// Same as FeedRSS but filtered by category through DNF_FEEDS_RSS_CATEGORY, with the same
		/// column layout.
		/// </summary>
		public override Feeds FeedRSSCategory(UserSession Session, long CategoryID, int ItemCount)
		{
			Feeds feeds = new Feeds();
			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_FEEDS_RSS_CATEGORY";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@ipCATEGORYID", FbDbType.BigInt, CategoryID);
					AddParam(cmd, "@ipITEMCOUNT", FbDbType.Integer, ItemCount);
					AddParam(cmd, "@opTOPICID", FbDbType.BigInt);
					AddParam(cmd, "@opTOPICSUBJECT", FbDbType.VarChar);
					AddParam(cmd, "@opPOSTID", FbDbType.BigInt);
					AddParam(cmd, "@opPOSTMESSAGE", FbDbType.VarChar);
					AddParam(cmd, "@opDATEPOSTED", FbDbType.TimeStamp);
					AddParam(cmd, "@opPOSTERNAME", FbDbType.VarChar);
					FbDataReader reader = cmd.ExecuteReader();
					try 
					{
						while (reader.Read())
						{
							long TopicId = reader.GetInt64(0);
							string TopicSubject = reader.GetString(1);
							long PostID = reader.GetInt64(2);
							string PostMessage = reader.GetString(3);
							DateTime PostDateTime = reader.GetDateTime(4);
							string PosterName = reader.GetString(5);
							Feed Feed = new Feed(
								Session, 
								TopicId, 
								TopicSubject, 
								PostID, 
								PostMessage, 
								PostDateTime, 
								PosterName);
							feeds.Add(Feed);
						}
					}
					finally
					{
						reader.Close();
					}
					Trans.Commit();
				}
				catch
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
			return feeds;
		}

		/// <summary>
		/// Lists online users as Feed items. Columns are user name 0 and user id 1, matching the
		/// declared parameter order, and each pair goes to the two-value Feed constructor.
		/// </summary>
		public override Feeds FeedOnlineUsers(UserSession Session)
		{
			Feeds feeds = new Feeds();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
				try 
				{
					string usp = "DNF_FEEDS_ONLINE_USERS";
					FbCommand cmd = new FbCommand(usp, Conn, Trans);
					PrepareCommand(cmd);
					AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
					AddParam(cmd, "@opUSERNAME", FbDbType.VarChar);
					AddParam(cmd, "@opUSERID", FbDbType.BigInt);
					FbDataReader reader = cmd.ExecuteReader();
					try 
					{
						while (reader.Read())
						{
							long UserID = reader.GetInt64(1);
							string UserName = reader.GetString(0);
							Feed Feed = new Feed( Session, UserID, UserName);
							feeds.Add(Feed);
						}
					}
					finally
					{
						reader.Close();
					}
					Trans.Commit();
				}
				catch (FbException Ex)
				{
					//ROLLBACK TRANSACTION
					Trans.Rollback();
					// An FbException containing the no-rights phrase is swallowed after rollback,
					// so a caller without the right gets the feeds collected so far, normally
					// none. Other FbExceptions are rethrown.
					if (Ex.Message.IndexOf("User does not have rights for task") == -1)
						throw;
				}
			}
			finally 
			{
				Conn.Close();
			}
			return feeds;
		}
		#endregion

		#region Search

		/// <summary>
		/// Searches posts. Inputs that mean "no filter" are sent without a value: an empty Text, a
		/// null forum, and a FromDateTime in year 1000. Author is sent even when empty. Rows use
		/// the PostGet column layout and become Post objects, and the call only reads, so it is
		/// rolled back.
		/// </summary>
		public override Posts DoSearch(UserSession Session, string Text, string Author, Forum forum, int Type, int SortBy, bool Ascending, DateTime FromDateTime, int ResultType, int Count)
		{
			Posts Result = new Posts();

			FbConnection Conn = new FbConnection(_ConnString);
			Conn.Open();
			try 
			{
				try 
				{
					FbTransaction Trans = Conn.BeginTransaction(FbTransactionOptions.Concurrency);
					try 
					{
						string usp = "DNF_SEARCH";
						FbCommand cmd = new FbCommand(usp, Conn, Trans);
						PrepareCommand(cmd);
						AddParam(cmd, "@ipSESSION", FbDbType.VarChar, 50, Session.SessionID);
						AddParam(cmd, "@ipTEXT", FbDbType.VarChar, 100, (Text == string.Empty ? null : Text));
						AddParam(cmd, "@ipAUTHOR", FbDbType.VarChar, 100, Author);
						AddParam(cmd, "@ipFORUMID", FbDbType.BigInt, (forum == null ? null : (object)forum.ID));
						AddParam(cmd, "@ipTYPE", FbDbType.Integer, Type);
						AddParam(cmd, "@ipSORTBY", FbDbType.Integer, SortBy);
						AddParam(cmd, "@ipASCENDING", FbDbType.VarChar, 1, BoolToStr(Ascending));
						// Only the year is tested, so any date in year 1000, such as the 1/1/1000
						// marker produced by the readers above, counts as no lower bound.
						AddParam(cmd, "@ipPOSTSAFTER", FbDbType.TimeStamp, (FromDateTime.Year == 1000 ? null : (object)FromDateTime));
						AddParam(cmd, "@ipRESULTTYPE", FbDbType.Integer, ResultType);
						AddParam(cmd, "@ipCOUNT", FbDbType.Integer, Count);
						AddParam(cmd, "@opPOSTID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERNAME", FbDbType.VarChar);
						AddParam(cmd, "@opMESSAGE", FbDbType.VarChar);
						AddParam(cmd, "@opDATEPOSTED", FbDbType.TimeStamp);
						AddParam(cmd, "@opLASTEDIT", FbDbType.TimeStamp);
						AddParam(cmd, "@opLASTEDITUSERID", FbDbType.BigInt);
						AddParam(cmd, "@opLASTEDITUSERNAME", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSHOWSIGNATURE", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSIGNATURE", FbDbType.VarChar);
						AddParam(cmd, "@opIPADDRESS", FbDbType.VarChar);
						AddParam(cmd, "@opTOPICID", FbDbType.BigInt);
						AddParam(cmd, "@opUSERSHOWSMILIES", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSHOWIMAGES", FbDbType.VarChar);
						AddParam(cmd, "@opUSERSHOWBBCODE", FbDbType.VarChar);
						FbDataReader reader = cmd.ExecuteReader();
						try 
						{
							while (reader.Read())
							{
								long PostID = reader.GetInt64(0);
								long UserId = reader.GetInt64(1);
								string UserName = reader.GetString(2);
								string Message = reader.GetString(3);
								DateTime DatePosted = reader.GetDateTime(4);
								DateTime LastEdit = (reader.IsDBNull(5)?DateTime.Parse("1/1/1000"):reader.GetDateTime(5));
								long LastEditUserId = (reader.IsDBNull(6)?0:reader.GetInt64(6));
								string LastEditUserName = (reader.IsDBNull(7)?"":reader.GetString(7));
								bool ShowSignature = StrToBool(reader.GetString(8));
								string Signature = reader.GetString(9);
								string IPAddress = reader.GetString(10);
								long TopicID = reader.GetInt64(11);
								bool ShowSmilies = StrToBool(reader.GetString(12));
								bool ShowImgTags = StrToBool(reader.GetString(13));
								bool ShowBBCode = StrToBool(reader.GetString(14));
								Post post = new Post(
									Session, 
									PostID, 
									UserId, 
									UserName, 
									Message, 
									DatePosted, 
									LastEdit, 
									LastEditUserId, 
									LastEditUserName, 
									IPAddress, 
									TopicID, 
									ShowSignature, 
									Signature, 
									ShowSmilies, 
									ShowImgTags, 
									ShowBBCode);
								Result.Add(post);
							}
						}
						finally 
						{
							reader.Close();
						}
					}
					finally 
					{
						Trans.Rollback();
					}
				} catch
				{
					throw;
				}
			}
			finally 
			{
				Conn.Close();
			}

			return Result;
		}
		#endregion
	}
}
