/*
 * Maps each board operation (settings, login, categories, forums, topics, posts, users, groups,
 * ranks, censors, statistics and feeds) onto one MySQL stored procedure, and rebuilds the business
 * objects from what comes back. Most methods follow the same steps: open a fresh MySqlConnection
 * from the inherited _ConnString, begin a ReadUncommitted transaction, add parameters through
 * AddParam, execute, and test the ?opEXCEPTION output. A nonzero exception ID is turned into text
 * by GetExceptionMsg, which calls its own stored procedure on a second connection, and is thrown
 * as MySqlDBException; many areas then rewrap it as AdminException, UserException, TopicException
 * or PostException. Writes commit only after that check, reads mostly roll back, and a finally
 * block closes the connection. List reads walk a MySqlDataReader by position, reading a row and
 * then calling NextResult, and each row carries its own exception-ID column.
 */
using System;
using System.Globalization;

using MySql.Data.MySqlClient;
using SyleLix.Library.BOL;
using SyleLix.Library.Exceptions;

using System.Collections;
using System.Data;
using SyleLix.Library.Enums;
using System.Text;

namespace SyleLix.Library.DAL
{
    /// <summary>
    /// Holds no connection between calls: each database method builds its own MySqlConnection from
    /// _ConnString, which DatabaseBaseClass supplies, and closes it in a finally block, so one
    /// instance can serve calls one after another without carrying transactions or readers from one
    /// to the next.
    /// </summary>
    internal class MySqlDB : DatabaseBaseClass
    {

        /// <summary>
        /// Name of the Int64 output parameter most stored procedures here set on return. The code
        /// treats 0 as success and any other value as an exception ID to pass to GetExceptionMsg.
        /// Looking it up by name rather than by position keeps the check valid however many
        /// parameters come before it.
        /// </summary>
        private const string _ExceptionParamName = "?opEXCEPTION";
        /// <summary>
        /// Used only as the starting capacity of the list in GetExceptionMsgInfo; an ArrayList
        /// grows on demand, so the four values added there still fit.
        /// </summary>
        private const int _ExceptionOutputSize = 3;

        /// <summary>
        /// Cached server version string; null means it has not been fetched yet. The string
        /// constructor fills it at once, and the parameterless constructor leaves it for
        /// GetDatabaseVersion to fill on first use.
        /// </summary>
        private string _DbVersion;

        /// <summary>
        /// Leaves _DbVersion null and sets no connection string here, so the first
        /// GetDatabaseVersion call queries with whatever _ConnString holds by then.
        /// </summary>
        public MySqlDB()
        {
        }

        /// <summary>
        /// The base constructor runs first, so _ConnString is set before GetDBVersionInfo opens a
        /// connection. As a result, building this object contacts the server, and a bad connection
        /// string or an unreachable server throws from the constructor itself.
        /// </summary>
        public MySqlDB(string ConnString)
            : base(ConnString)
        {
            // Fills the cache eagerly, so GetDatabaseVersion on this instance never has to query
            // again.
            _DbVersion = GetDBVersionInfo();
        }

        #region PROTECTED FUNCTIONS

        /// <summary>
        /// This function allows you to get the applications database version number
        /// </summary>
        protected override string GetDatabaseVersion()
        {
            // Only retrieve the Database Version Information once.
            if (_DbVersion == null)
                _DbVersion = GetDBVersionInfo();
            // An empty string from GetDBVersionInfo (no rows) is not null, so it is cached as well
            // and the query is not repeated.
            return _DbVersion;
        }

        #endregion

        #region PRIVATE UTILITY FUNCTIONS

        /// <summary>
        /// Encodes a flag as the one-character text that the procedures take for their VarChar
        /// switch parameters: true becomes "T" and false becomes "F". The AddParam calls that use
        /// it pass length 1, which both results fit.
        /// </summary>
        private string BoolToStr(bool Value)
        {
            // Comparing with true is the same as testing Value directly; both branches return
            // exactly one character.
            if (Value == true)
                return "T";
            else
                return "F";
        }

        /// <summary>
        /// Strict inverse of BoolToStr: only the exact string "T" gives true. "F", lowercase "t",
        /// "Y", an empty string and null all give false, so a column holding anything but "T" reads
        /// as false.
        /// </summary>
        private bool StrToBool(string Value)
        {
            // Ordinal string equality, so case and trailing spaces matter: "T " would give false.
            if (Value == "T")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Marks the command text as a stored-procedure name. It only has to run before the command
        /// executes; without it the connector would send the procedure name as a plain SQL
        /// statement.
        /// </summary>
        private void PrepareCommand(MySqlCommand cmd)
        {
            // Parameters added before or after this line are kept either way, so callers may call
            // it at any point before execution.
            cmd.CommandType = CommandType.StoredProcedure;
        }

        /// <summary>
        /// General form of AddParam that takes an explicit direction. It adds the parameter, then
        /// finds it again through the collection's name indexer to set Direction and Value.
        /// </summary>
        private void AddParam(MySqlCommand cmd, string ParamName, MySqlDbType ParamType, ParameterDirection Direction, Object ParamValue)
        {
            // Add creates the parameter with the given type and returns it; the next two lines
            // fetch it again by name rather than using that return value.
            cmd.Parameters.Add(ParamName, ParamType);
            cmd.Parameters[ParamName].Direction = Direction;
            cmd.Parameters[ParamName].Value = ParamValue;
        }

        /// <summary>
        /// Output-only parameter: no value and no size are set, so the procedure fills it and the
        /// caller reads .Value after execution, either by name or by its position in the order the
        /// parameters were added.
        /// </summary>
        private void AddParam(MySqlCommand cmd, string ParamName, MySqlDbType ParamType)
        {
            cmd.Parameters.Add(ParamName, ParamType);
            // Output direction means anything the procedure does not assign comes back as
            // DBNull.Value, which is why callers that cast these values depend on the procedure
            // setting them.
            cmd.Parameters[ParamName].Direction = ParameterDirection.Output;
        }

        /// <summary>
        /// Input parameter with no length check, used for numbers, dates, enum codes and a few
        /// strings. A null ParamValue is passed through as is; UserGet, UserChangePassword and
        /// DoSearch pass null here for an absent ID, forum or date.
        /// </summary>
        private void AddParam(MySqlCommand cmd, string ParamName, MySqlDbType ParamType, Object ParamValue)
        {
            cmd.Parameters.Add(ParamName, ParamType);
            // Direction is set explicitly even though the default would be Input, so the behaviour
            // does not depend on the connector's default.
            cmd.Parameters[ParamName].Direction = ParameterDirection.Input;
            cmd.Parameters[ParamName].Value = ParamValue;
        }

        private void AddParam(MySqlCommand cmd, string ParamName, MySqlDbType ParamType, int TextLength, Object ParamValue)
        {
            // A hard cast rather than "as", so a boxed number passed here fails immediately
            // instead of being treated as null.
            string Temp = (string)ParamValue;
            
            if (Temp != null)
            {
                // Length counts .NET chars, not bytes, so the limit is in characters; the stored
                // column width must be judged the same way.
                if (Temp.Length > TextLength)
                {
                    // A plain Exception with a fixed message; the calling method's catch block
                    // then rolls back and either rethrows it or wraps it, depending on the method.
                    throw new Exception("Text Exceeds permitted Length");
                }
            }

            cmd.Parameters.Add(ParamName, ParamType);
            // Size is set to the same limit that was just checked, so the parameter declares the
            // width that the check enforced.
            cmd.Parameters[ParamName].Size = TextLength;
            cmd.Parameters[ParamName].Direction = ParameterDirection.Input;
            cmd.Parameters[ParamName].Value = ParamValue;
        }

        enum ExceptionInfo
        {
            ID = 1,
            ID_DESC = 2,
            Error = 3,
            Message = 4
        };

        /// <summary>
        /// Fetches the database's description of an exception ID by calling DNF_EXCEPTION_MSG_GET
        /// on a separate connection, so it can run while the caller's own connection still has a
        /// transaction or an open reader. It returns a list in output order: the ID as long, then
        /// the strings from ?opID_DESC, ?opERROR and ?opCOMMENTS.
        /// </summary>
        private ArrayList GetExceptionMsgInfo(long ID)
        {
            // Filled in the same order as the output parameters, so list index n holds parameter
            // n+1.
            ArrayList Retval = new ArrayList(_ExceptionOutputSize);
            // A new connection, not the caller's; the caller's transaction is unaffected by
            // anything this lookup does.
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                // Isolation level ReadUncommitted lets this read see rows that other open
                // transactions have not committed yet.
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_EXCEPTION_MSG_GET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // ?ipEXCEPTION is parameter 0, so the four outputs that follow are parameters
                    // 1 to 4, which is what the Retval.Add lines read by position.
                    AddParam(cmd, "?ipEXCEPTION", MySqlDbType.Int64, ID);
                    AddParam(cmd, "?opID", MySqlDbType.Int64);
                    AddParam(cmd, "?opID_DESC", MySqlDbType.VarChar);
                    AddParam(cmd, "?opERROR", MySqlDbType.VarChar);
                    AddParam(cmd, "?opCOMMENTS", MySqlDbType.VarChar);

                    // Only output parameters carry results here; no reader is opened.
                    cmd.ExecuteNonQuery();

                    // These casts assume the procedure fills every output. A NULL output arrives
                    // as DBNull.Value and the cast throws InvalidCastException, which rolls back
                    // here and propagates out of the calling method in place of the error it was
                    // trying to describe.
                    Retval.Add((long)cmd.Parameters[1].Value);
                    Retval.Add((string)cmd.Parameters[2].Value);
                    Retval.Add((string)cmd.Parameters[3].Value);
                    Retval.Add((string)cmd.Parameters[4].Value);
                }
                catch
                {
                    // Rollback runs only on failure. On success nothing is committed; the finally
                    // block ends the transaction by closing the connection.
                    SqlTran.Rollback();
                    // A bare throw keeps the original exception type and stack trace.
                    throw;

                }

                return Retval;
            }
            finally
            {
                // Runs whether the lookup succeeded or failed, so the extra connection never stays
                // open.
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Reduces the lookup to element 2, the ?opERROR text, which callers use as the message of
        /// the MySqlDBException they throw. Several methods compare that text
        /// (VerifyUserPermissions, UserSubscribedToForum and catch blocks that search messages), so
        /// changing the wording stored in the database changes their behaviour.
        /// </summary>
        private string GetExceptionMsg(long ID)
        {
            ArrayList Info = GetExceptionMsgInfo(ID);
            // ToString on the string element returns it unchanged. A null element would throw
            // NullReferenceException, but the string casts in GetExceptionMsgInfo fail first on
            // DBNull.
            return Info[2].ToString();
        }

        /// <summary>
        /// This function gets the version number of the MySQL server.
        /// </summary>
        private string GetDBVersionInfo()
        {
            // Stays empty if the query returns no rows; GetDatabaseVersion then caches that empty
            // string.
            string DBVersion = "";

            // The same open, transaction and close pattern as the procedure calls, applied here to
            // a single SQL statement.
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    // Plain SQL text instead of a stored procedure, which is why PrepareCommand is
                    // not called and the command keeps the default text type.
                    string command = "SELECT VERSION();";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);

                    // Load MySql Result Set into a data reader
                    MySqlDataReader ChannelReader;
                    // CommandBehavior.Default leaves the connection open after the reader
                    // finishes; the finally block below closes it.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);
                    // Guards the first Read so an empty result leaves DBVersion as "".
                    if (ChannelReader.HasRows)
                    {
                        do
                        {
                            // The return value of Read is not tested; HasRows has already ensured
                            // that the first result set has a row.
                            ChannelReader.Read();

                            // Column 0 of the single row returned by VERSION(); GetString requires
                            // a non-NULL value.
                            DBVersion = ChannelReader.GetString(0);
                        } while (ChannelReader.NextResult());
                    }
                }
                catch
                {
                    // Only failures reach this rollback; the query writes nothing either way.
                    SqlTran.Rollback();
                    throw;
                }
                // The open reader is not closed explicitly; closing the connection in the finally
                // block below releases it.
                return DBVersion;
            }
            finally
            {
                MySqlconn.Close();
            }
        }
        #endregion



        #region BOARD FUNCTIONS


        /// <summary>
        /// Writes one setting, addressed by section and key, through DNF_SETTINGS_SET. Only the
        /// session ID is sent to say who is writing; no board ID is passed, unlike
        /// GetBoardSettings.
        /// </summary>
        public override string SetBoardSettings(UserSession Session, string Section, string Key, string Value)
        {
            // Returned unchanged only if execution never reaches the assignment below, which in
            // practice means an exception escapes first.
            string retval = "";

            // Opened before the try, so a failure to connect throws straight to the caller without
            // reaching the finally block.
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                // Begun inside the outer try, so the finally block closes the connection even if
                // starting the transaction fails.
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_SETTINGS_SET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);


                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Limits: session ID up to 50 characters, section and key up to 60, value up
                    // to 2000; longer text throws from AddParam before anything reaches the
                    // server.
                    AddParam(cmd, "?ipPSSECTION", MySqlDbType.VarChar, 60, Section);
                    AddParam(cmd, "?ipPSKEY", MySqlDbType.VarChar, 60, Key);
                    AddParam(cmd, "?ipPSVALUE", MySqlDbType.VarChar, 2000, Value);
                    // Added last, so positional reads of the earlier parameters are unaffected by
                    // it.
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The procedure reports failure through ?opEXCEPTION; a nonzero ID becomes a
                    // MySqlDBException carrying the database's error text, which the catch below
                    // rolls back and rethrows unchanged.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters

                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                    {
                        // Index 3 is ?ipPSVALUE, the fourth parameter added, so the method returns
                        // the value that was sent in, read back from the parameter after
                        // execution.
                        retval = (string)cmd.Parameters[3].Value;
                    }

                    // Commit comes only after the exception check has passed, so a reported
                    // failure never commits the procedure's work.
                    SqlTran.Commit();
                }
                catch
                {
                    // Covers both reported failures and exceptions from the connector; in both
                    // cases the work is rolled back before rethrowing.
                    SqlTran.Rollback();
                    throw;
                }
                // Reached only on success; every failure has already left through the throw in the
                // catch block.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Reads one setting for an explicit board ID through DNF_SETTINGS_GET. A session is not
        /// required, so callers can read board settings before anyone has logged in.
        /// </summary>
        public override string GetBoardSettings(long BoardID, string Section, string Key)
        {
            string retval = "";
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_SETTINGS_GET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipBOARDID", MySqlDbType.Int64, BoardID);
                    // Section and key share the 60-character limit used by SetBoardSettings, so
                    // any key that can be written can also be read.
                    AddParam(cmd, "?ipPSSECTION", MySqlDbType.VarChar, 60, Section);
                    AddParam(cmd, "?ipPSKEY", MySqlDbType.VarChar, 60, Key);
                    // Declared with no size, so the returned text is not cut short on the client
                    // by a declared length.
                    AddParam(cmd, "?opPSVALUE", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The exception check below uses the same convention as every writer: 0 means
                    // the value is valid and any other ID becomes a MySqlDBException.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters

                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                    {
                        // Index 3 is ?opPSVALUE. The cast assumes the procedure sets it; a NULL
                        // output is DBNull.Value and the cast throws, so the catch rolls back and
                        // rethrows.
                        retval = (string)cmd.Parameters[3].Value;
                    }

                    SqlTran.Rollback(); //This is readonly code... justincase clean up
                }
                catch
                {
                    // Reached for reported failures and connector errors alike; the bare throw
                    // keeps the original exception.
                    SqlTran.Rollback();
                    throw;
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        #endregion


        #region SECURITY FUNCTIONS

        /// <summary>
        /// Verify's the user has permission to carry out the task
        /// </summary>
        public override PermissionResult VerifyUserPermissions(UserSession Session, Task task)
        {
            // Starts as NoRights; it becomes UserHasRights only when the procedure reports no
            // exception, and the catch below can replace it with another reason for refusal.
            PermissionResult retval = PermissionResult.NoRights;
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            // Opened outside both try blocks, so a connection failure is not mapped to a
            // PermissionResult and reaches the caller as an exception.
            MySqlconn.Open();
            try
            {
                try
                {
                    // Begun inside the middle try, so an exception while starting the transaction
                    // also reaches the message-mapping catch, where it falls to the default case
                    // and is rethrown.
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {

                        string command = "DNF_CHECK_TASK_PERMISSIONS";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        // The Task enum is sent as its underlying number widened to Int64;
                        // renumbering Task members changes which task the database checks.
                        AddParam(cmd, "?ipTASKID", MySqlDbType.Int64, (long)task);
                        // The user ID output is declared but never read; only the exception ID
                        // decides the result.
                        AddParam(cmd, "?opUSERID", MySqlDbType.Int64);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        // Refusals come back through ?opEXCEPTION; the MySqlDBException built from
                        // them carries the database's error text, which the switch below matches.
                        cmd.ExecuteNonQuery();

                        //Returned Parameters
                        if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                            throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                        else
                            retval = PermissionResult.UserHasRights;
                    }
                    finally
                    {
                        // Runs on success and failure alike, so the check never leaves a
                        // transaction open; rollback happens before the catch below maps the
                        // message.
                        SqlTran.Rollback();
                    }
                }
                catch (Exception Ex)
                {
                    // Turns known refusal texts into PermissionResult values, so callers get a
                    // result rather than an exception. The strings must match the stored error
                    // text character for character, including case and spelling. Example: if the
                    // database's text for the exception is "User is banned", the method returns
                    // UserIsBanned instead of throwing.
                    switch (Ex.Message)
                    {
                        // Maps back to the starting value, so an explicit refusal and the initial
                        // state look the same to the caller.
                        case "User does not have rights for task":
                            retval = PermissionResult.NoRights;
                            break;
                        case "Invalid TaksID":
                            retval = PermissionResult.InvalidTaskID;
                            break;
                        case "User is banned":
                            retval = PermissionResult.UserIsBanned;
                            break;
                        case "Invalid Session ID":
                            retval = PermissionResult.InvalidSession;
                            break;
                        default:
                            // Any other message, such as a connector or network error, is rethrown
                            // with its original stack trace.
                            throw;
                    }
                }
                // Reached either with UserHasRights from the try, or with the refusal value chosen
                // in the catch.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        /// <summary>
        /// Starts a session for a username and password on a board through DNF_LOGIN and returns
        /// the new session ID string read back from ?opSESSION.
        /// </summary>
        public override string Login(long BoardID, string Username, string Password, int Days, string IPAddress)
        {
            // Returned only if the method completes normally, after the assignment from
            // ?opSESSION.
            string retval = "";
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_LOGIN";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipBOARDID", MySqlDbType.Int64, BoardID);
                    // Username and password up to 100 characters each, IP address up to 15, which
                    // fits dotted IPv4 text; longer values throw before the call.
                    AddParam(cmd, "?ipUSERNAME", MySqlDbType.VarChar, 100, Username);
                    AddParam(cmd, "?ipPASSWORD", MySqlDbType.VarChar, 100, Password);
                    // The session end time is computed on the client in local time: Days 7 at
                    // 10:00 on a Monday gives 10:00 the following Monday, Days 0 gives the current
                    // moment, and a negative value gives a time in the past.
                    AddParam(cmd, "?ipENDSESSION", MySqlDbType.DateTime, DateTime.Now.AddDays(Days));
                    AddParam(cmd, "?ipIPADDRESS", MySqlDbType.VarChar, 15, IPAddress);
                    // Declared without a size, so the session ID is not cut to a declared length
                    // on the client side.
                    AddParam(cmd, "?opSESSION", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects arrive as a nonzero ?opEXCEPTION and become
                    // MySqlDBException; connector errors arrive as exceptions directly. The catch
                    // below treats both the same.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                        retval = (string)cmd.Parameters[5].Value;

                    // Commit makes the procedure's changes permanent, and happens only after index
                    // 5, ?opSESSION (after the five inputs), has been read without error.
                    SqlTran.Commit();
                }
                catch
                {
                    // Any failure, including a bad session-ID cast, undoes the login before the
                    // exception reaches the caller.
                    SqlTran.Rollback();
                    throw;
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        /// <summary>
        /// Guest form of Login with no credentials. The new session ID is ?opSESSION at index 3,
        /// after board ID, end time and IP address.
        /// </summary>
        public override string LoginGuest(long BoardID, int Days, string IPAddress)
        {
            // Stays empty unless the procedure succeeds and the session ID is read.
            string retval = "";
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_LOGIN_GUEST";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipBOARDID", MySqlDbType.Int64, BoardID);
                    // Same client-side end-time rule as Login: now plus Days, in local time.
                    AddParam(cmd, "?ipENDSESSION", MySqlDbType.DateTime, DateTime.Now.AddDays(Days));
                    // The same 15-character IP limit as Login.
                    AddParam(cmd, "?ipIPADDRESS", MySqlDbType.VarChar, 15, IPAddress);
                    AddParam(cmd, "?opSESSION", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // A nonzero ?opEXCEPTION after this call throws before the session ID is read
                    // and before the commit.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                        retval = (string)cmd.Parameters[3].Value;

                    // Commit only after a successful read of the session ID.
                    SqlTran.Commit();
                }
                catch
                {
                    // Rolls back any guest session the procedure created before the exception is
                    // rethrown.
                    SqlTran.Rollback();
                    throw;
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        /// <summary>
        /// Ends a session through DNF_LOGOUT. Nothing is returned; success means that no exception
        /// was thrown.
        /// </summary>
        public override void Logout(UserSession Session)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_LOGOUT";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // The only output is the exception ID, so a failed logout shows up only as the
                    // MySqlDBException thrown below.
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Unlike the reads, this runs no reader; its result is entirely in
                    // ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check, so a session that could not be ended
                    // is left as it was.
                    SqlTran.Commit();
                }
                catch
                {
                    // Failures are rethrown unchanged rather than wrapped in a more specific
                    // exception type.
                    SqlTran.Rollback();
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Calls DNF_USERS_PASSWORD_RESET for an e-mail address on a board. No session is needed,
        /// so it can be used by someone who is not logged in.
        /// </summary>
        public override void UserSendPasswordReminder(long BoardID, string EMail)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USERS_PASSWORD_RESET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipBOARDID", MySqlDbType.Int64, BoardID);
                    // E-mail limited to 100 characters, the same limit UserCreate applies, so any
                    // address accepted at sign-up fits here.
                    AddParam(cmd, "?ipEMAIL", MySqlDbType.VarChar, 100, EMail);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Any failure detected by the procedure is reported through ?opEXCEPTION and
                    // thrown as MySqlDBException below.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception Ex)
                {
                    // Rollback comes first on every failure, before the message is inspected.
                    SqlTran.Rollback();
                    // A failure whose message contains "Record not found in Table DNFBB_USERS" is
                    // replaced by a plain Exception reading "Invalid EMail Address", which drops
                    // the original type and stack trace; any other failure is rethrown unchanged.
                    if (Ex.Message.IndexOf("Record not found in Table DNFBB_USERS") > -1)
                        throw new Exception("Invalid EMail Address");
                    else
                        throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        #endregion

        #region CATEGORY FUNCTIONS

        /// <summary>
        /// Loads the categories visible to a session through DNF_GET_VISIBLE_CATEGORIES into a
        /// Categories collection bound to that session.
        /// </summary>
        public override Categories CategoriesGet(UserSession Session)
        {
            // Created before the query, so a successful call with no rows returns an empty
            // collection rather than null.
            Categories retval = new Categories(Session);

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_GET_VISIBLE_CATEGORIES";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // These outputs are declared but the data is read from reader columns instead:
                    // each row holds board ID, category ID, name, position and exception ID in
                    // columns 0 to 4.
                    AddParam(cmd, "?opBOARD_ID", MySqlDbType.Int64);
                    AddParam(cmd, "?opCATEGORY_ID", MySqlDbType.Int64);
                    AddParam(cmd, "?opCATEGORY_NAME", MySqlDbType.VarChar);
                    AddParam(cmd, "?opCATEGORY_POSITION", MySqlDbType.Int32);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // Opens a reader on the same connection; it has to be closed before anything
                    // else can run on this connection.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    try
                    {
                        // HasRows guards the first Read. Each pass reads one row, and NextResult
                        // then moves to the next result set, so one row is taken from each result
                        // set the procedure returns.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                // Columns are read by position, so the order of these reads must
                                // match the procedure's select list; GetString and GetInt64 throw
                                // on NULL values.
                                long CATEGORY_BOARD_ID = ChannelReader.GetInt64(0);
                                long CATEGORY_ID = ChannelReader.GetInt64(1);
                                string CATEGORY_NAME = ChannelReader.GetString(2);
                                int CATEGORY_POSITION = ChannelReader.GetInt32(3);
                                // Every row carries an exception ID. The first nonzero one throws,
                                // and because retval is then never returned, the caller gets no
                                // partial list.
                                long ExceptionID = ChannelReader.GetInt64(4);
                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                                else
                                {
                                    // Each Category receives the session, so it stays bound to the
                                    // same user as the collection.
                                    Category LoadCat = new Category(Session, CATEGORY_BOARD_ID, CATEGORY_ID, CATEGORY_NAME, CATEGORY_POSITION);
                                    retval.Add(LoadCat);
                                }
                            } while (ChannelReader.NextResult());
                        }

                    }
                    catch (Exception Ex)
                    {
                        // Rewraps as a plain Exception with the same message, so a
                        // MySqlDBException from the check above reaches the caller as Exception
                        // and the original stack trace is lost.
                        throw new Exception(Ex.Message);
                    }
                    finally
                    {
                        // The reader has to be closed before the commit below, because the
                        // connection cannot run another command while a reader is open.
                        ChannelReader.Close();
                    }
                }
                finally
                {
                    // Runs whether or not the reader block failed; an exception from that block
                    // continues to the caller after the commit.
                    SqlTran.Commit(); //This is readonly code... justincase clean up
                }
                // The collection is only complete once the reader loop has finished without error.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        public override Category CategoryGet(UserSession Session, long CategoryID)
        {
            Category retval = null;
            return retval;
        }
        #endregion

        #region ADMIN - BOARD FUNCTIONS

        /// <summary>
        /// Asks DNF_ADMIN_BOARD_EXISTS whether a board ID is present. No session is sent and no
        /// ?opEXCEPTION is declared, so database-side failures can only arrive as exceptions from
        /// execution.
        /// </summary>
        public override bool AdminBoardExists(long BoardID)
        {
            // False unless the procedure reports "T".
            bool retval = false;
            
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_BOARD_EXISTS";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipBOARDID", MySqlDbType.Int64, BoardID);
                    // Declared without a size; only its exact text is used below.
                    AddParam(cmd, "?opEXISTS", MySqlDbType.VarChar);

                    // With no exception parameter, success is simply that this call returns
                    // without throwing.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    retval = ((string)(cmd.Parameters[1].Value)) == "T";
                    // The comparison above reads index 1, ?opEXISTS, and only the exact text "T"
                    // counts as true. A NULL output would throw on the string cast before this
                    // commit is reached.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Every failure, including connection errors, is rewrapped as AdminException
                    // with the original message; the original exception type and stack trace are
                    // not kept.
                    throw new AdminException(ex.Message);
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }
        #endregion

        #region ADMIN - CENSOR FUNCTIONS

        /// <summary>
        /// Creates a censor rule mapping Find to ReplaceWith through DNF_ADMIN_CENSOR_CREATE,
        /// inside a transaction that commits only if ?opEXCEPTION is 0.
        /// </summary>
        public override Censor AdminCensorAdd(UserSession Session, string Find, string ReplaceWith)
        {
            Censor retval = null;
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_CENSOR_CREATE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // The search text and the replacement are both limited to 60 characters;
                    // longer text throws from AddParam and ends up as AdminException.
                    AddParam(cmd, "?ipSEARCH_FOR", MySqlDbType.VarChar, 60, Find);
                    AddParam(cmd, "?ipREPLACE_WITH", MySqlDbType.VarChar, 60, ReplaceWith);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // No new ID is read back; the only output checked is the exception ID.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    // Commit comes right after the exception check, so a rejected rule is never
                    // stored.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wraps any failure as AdminException after the rollback, keeping only the
                    // message text.
                    throw new AdminException(ex.Message);
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Deletes a censor rule by censor.ID. Only the ID is sent, so the object's search and
        /// replacement values play no part.
        /// </summary>
        public override void AdminCensorDelete(UserSession Session, Censor censor)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_CENSOR_DELETE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // censor must not be null; its ID is read here before the call.
                    AddParam(cmd, "?ipCENSORID", MySqlDbType.Int64, censor.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // A failure the procedure detects comes back as a nonzero exception ID and is
                    // thrown as MySqlDBException below.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wraps as AdminException after rollback, in the same way as the other admin
                    // writers.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Lists censor rules through DNF_ADMIN_CENSOR_GET. Each row holds ID, search text,
        /// replacement and exception ID in columns 0 to 3.
        /// </summary>
        public override Censors AdminCensorGet(UserSession Session)
        {
            // An empty Censors is returned if the procedure produces no rows.
            Censors retval = new Censors();

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_CENSOR_GET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipID", MySqlDbType.Int64);
                    AddParam(cmd, "?ipSEARCH_FOR", MySqlDbType.VarChar);
                    AddParam(cmd, "?ipREPLACE_WITH", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // Reads through a data reader rather than output parameters; the reader must
                    // be closed before the transaction below can commit.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    try
                    {
                        // Same traversal as the other list reads: one row from each result set,
                        // advancing with NextResult.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                // Positional reads; GetString throws if a search or replacement
                                // column is NULL.
                                long ID = ChannelReader.GetInt64(0);
                                string FIND = ChannelReader.GetString(1);
                                string REPLACE = ChannelReader.GetString(2);
                                // Column 3 is the per-row exception ID; the first nonzero one
                                // aborts the load.
                                long ExceptionID = ChannelReader.GetInt64(3);

                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                                else
                                {
                                    // Censor is built from the three columns alone; it has no
                                    // session.
                                    Censor newCensor = new Censor(ID, FIND, REPLACE);
                                    retval.Add(newCensor);
                                }
                            } while (ChannelReader.NextResult());
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // Closed before the commit below, since the connection cannot run a commit
                        // while the reader is open.
                        ChannelReader.Close();
                    }

                    // Reached only after the whole reader loop succeeds; the procedure only reads,
                    // but committing here is what ends the transaction on success.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // All failures, including those from the reader loop, are rolled back and
                    // wrapped as AdminException.
                    throw new AdminException(ex.Message);
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }
        #endregion

        #region ADMIN - CATEGORY FUNCTIONS


        /// <summary>
        /// Admin counterpart of CategoriesGet using DNF_ADMIN_CATEGORIES_GET. The column layout is
        /// the same (board ID, category ID, name, position, exception ID), but every failure is
        /// wrapped as AdminException.
        /// </summary>
        public override Categories AdminCategoriesGet(UserSession Session)
        {
            // Bound to the session like CategoriesGet's result; returned empty if there are no
            // rows.
            Categories retval = new Categories(Session);

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                // Begun outside the wrapping try, so a failure to start the transaction reaches
                // the caller unwrapped, although the connection is still closed.
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    try
                    {
                        string command = "DNF_ADMIN_CATEGORIES_GET";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        AddParam(cmd, "?opBOARD_ID", MySqlDbType.Int64);
                        AddParam(cmd, "?opCATEGORY_ID", MySqlDbType.Int64);
                        AddParam(cmd, "?opCATEGORY_NAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opCATEGORY_POSITION", MySqlDbType.Int32);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the rollback in the finally block
                        // below can run on this connection.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                        try
                        {
                            // One row is taken from each result set, advancing with NextResult.
                            if (ChannelReader.HasRows)
                            {
                                do
                                {
                                    ChannelReader.Read();

                                    long CATEGORY_BOARD_ID = ChannelReader.GetInt64(0);
                                    long CATEGORY_ID = ChannelReader.GetInt64(1);
                                    string CATEGORY_NAME = ChannelReader.GetString(2);
                                    int CATEGORY_POSITION = ChannelReader.GetInt32(3);
                                    // The first nonzero exception ID throws, so a partial list is
                                    // never returned.
                                    long ExceptionID = ChannelReader.GetInt64(4);
                                    if (ExceptionID != 0)
                                        throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                                    else
                                    {
                                        // Every Category shares the session passed in.
                                        Category LoadCat = new Category(Session, CATEGORY_BOARD_ID, CATEGORY_ID, CATEGORY_NAME, CATEGORY_POSITION);
                                        retval.Add(LoadCat);
                                    }
                                } while (ChannelReader.NextResult());
                            }

                        }
                        catch (Exception Ex)
                        {
                            System.Diagnostics.Debug.Assert(true, Ex.Message);
                            // A bare throw keeps the original exception for the outer catch, which
                            // wraps it.
                            throw;
                        }
                        finally
                        {
                            // Inner finally: it runs before the rollback in the enclosing finally.
                            ChannelReader.Close();
                        }
                    }
                    finally
                    {
                        // This finally sits inside the wrapping try, so an exception from the
                        // rollback itself is also turned into AdminException.
                        SqlTran.Rollback(); //This is readonly code... justincase clean up
                    }
                }
                catch (Exception ex)
                {
                    // Wraps reader, execution and rollback failures alike, keeping only the
                    // message.
                    throw new AdminException(ex.Message);
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Creates a category through DNF_ADMIN_CATEGORY_CREATE and returns a Category built
        /// locally from the inputs plus the new ID, without reading the stored row back.
        /// </summary>
        public override Category AdminCategoryCreate(UserSession Session, long BoardID, string Name, int Position)
        {
            // Stays null only if an exception escapes, which the catch turns into AdminException.
            Category retval = null;

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_CATEGORY_CREATE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Name limited to 100 characters; Position is sent unchecked as Int32.
                    AddParam(cmd, "?ipCATEGORYNAME", MySqlDbType.VarChar, 100, Name);
                    AddParam(cmd, "?ipPOSITION", MySqlDbType.Int32, Position);
                    AddParam(cmd, "?opCATEGORYID", MySqlDbType.Int64);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The new ID and the exception ID come back as output parameters; no reader is
                    // opened.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value!= 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                    {
                        // Index 3 is ?opCATEGORYID, after session, name and position; the cast
                        // assumes the procedure sets it whenever the exception ID is 0.
                        long CategoryID = (long)cmd.Parameters[3].Value;
                        // BoardID is used only for the returned object and is never sent to the
                        // procedure, so it has to match the board the category was actually
                        // created on.
                        retval = new Category(Session, BoardID, CategoryID, Name, Position);
                        
                        // The commit is inside the else branch, so it runs only after the
                        // exception check has passed and the object has been built.
                        SqlTran.Commit();
                    }
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Rolls back, then wraps any failure as AdminException with the original
                    // message.
                    throw new AdminException(ex.Message);
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Deletes a category by Category.ID. The inner catch rolls back and rethrows, and the
        /// outer catch converts to AdminException, so rollback always comes before the wrap.
        /// </summary>
        public override void AdminCategoryDelete(UserSession Session, Category Category)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    try
                    {

                        string command = "DNF_ADMIN_CATEGORY_DELETE";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        // Only the ID is sent; the name and position on the object are ignored.
                        AddParam(cmd, "?ipCATEGORYID", MySqlDbType.Int64, Category.ID);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        // The procedure's verdict comes back in ?opEXCEPTION, checked before the
                        // commit.
                        cmd.ExecuteNonQuery();

                        //Returned Parameters
                        if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                            throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                        // Commit only after the exception check has passed.
                        SqlTran.Commit();
                    }
                    catch
                    {
                        // The rollback sits in the inner catch so that it runs before the outer
                        // catch rewraps the exception.
                        SqlTran.Rollback();
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    // The outer wrap also covers a failure of the rollback itself.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Updates a category's name and position by ID, with the same two-level error handling as
        /// AdminCategoryDelete: rollback first, then wrap as AdminException.
        /// </summary>
        public override void AdminCategoryUpdate(UserSession Session, Category Category)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    try
                    {

                        string command = "DNF_ADMIN_CATEGORY_UPDATE";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        // Category must not be null; ID, Name and Position are all read from it.
                        AddParam(cmd, "?ipCATEGORYID", MySqlDbType.Int64, Category.ID);
                        // Name limited to 100 characters, the same limit AdminCategoryCreate
                        // applies.
                        AddParam(cmd, "?ipCATEGORYNAME", MySqlDbType.VarChar, 100, Category.Name);
                        AddParam(cmd, "?ipPOSITION", MySqlDbType.Int32, Category.Position);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        // Failures the procedure detects come back through ?opEXCEPTION and are
                        // thrown before the commit.
                        cmd.ExecuteNonQuery();

                        //Returned Parameters
                        if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                            throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                        // Commit only after the exception check has passed.
                        SqlTran.Commit();
                    }
                    catch
                    {
                        // Rollback happens here, before the outer catch wraps the exception.
                        SqlTran.Rollback();
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    // Callers see every failure as AdminException carrying the original message.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        #endregion

        #region ADMIN-FORUM FUNCTIONS

        /// <summary>
        /// Lists one category's forums for administration through DNF_ADMIN_FORUMS_GET. Columns 0
        /// to 5 are forum ID, name, URL, description, position and exception ID.
        /// </summary>
        public override Forums AdminForumsGet(UserSession Session, Category category)
        {
            // Returned empty when the procedure produces no rows.
            Forums retval = new Forums();

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_FORUMS_GET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // category must not be null; its ID selects the forums.
                    AddParam(cmd, "?ipCATEGORYID", MySqlDbType.Int64, category.ID);
                    AddParam(cmd, "?opFORUMID", MySqlDbType.Int64);
                    AddParam(cmd, "?opNAME", MySqlDbType.VarChar);
                    AddParam(cmd, "?opURL", MySqlDbType.VarChar);
                    AddParam(cmd, "?opDESCRIPTION", MySqlDbType.VarChar);
                    AddParam(cmd, "?opPOSITION", MySqlDbType.Int32);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // Outside the reader's try, so a failure here skips the AdminException wrap
                    // and passes through the finally blocks unchanged.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    try
                    {
                        // One row is taken from each result set, advancing with NextResult.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                long FORUM_ID = ChannelReader.GetInt64(0);
                                string FORUM_NAME = ChannelReader.GetString(1);
                                // Column 3 is read as the description and column 2 as the URL, out
                                // of declaration order, so these reads have to follow the
                                // procedure's select list rather than the parameter list.
                                string FORUM_DESCRIPTION = ChannelReader.GetString(3);
                                string FORUM_URL = ChannelReader.GetString(2);
                                // Counts and last-post details are not in this result set; zeros,
                                // an empty name and the current time fill those Forum constructor
                                // arguments.
                                int FORUM_NUM_TOPICS = 0;
                                int FORUM_NUM_POSTS = 0;
                                long FORUM_LAST_POSTER_ID = 0;
                                string FORUM_LAST_POSTER_NAME = string.Empty;
                                DateTime FORUM_LAST_POST = DateTime.Now;
                                int FORUM_POSITION = ChannelReader.GetInt32(4);
                                // The per-row exception ID; the first nonzero one ends the load.
                                long ExceptionID = ChannelReader.GetInt64(5);
                                 
                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(5)));
                                else
                                {
                                    // Every forum is given the category that was passed in, not
                                    // one read from the database.
                                    Forum LoadForum = new Forum(Session, FORUM_ID, FORUM_NAME, FORUM_DESCRIPTION, FORUM_URL, FORUM_NUM_TOPICS, FORUM_NUM_POSTS, FORUM_LAST_POSTER_ID, FORUM_LAST_POSTER_NAME, FORUM_LAST_POST, FORUM_POSITION, category);
                                    retval.Add(LoadForum);
                                }
                            } while (ChannelReader.NextResult());
                        }

                    }
                    catch (Exception Ex)
                    {
                        // Reader-stage failures become AdminException; failures before the reader
                        // opened pass through unwrapped.
                        throw new AdminException(Ex.Message);
                    }
                    finally
                    {
                        // Closed before the rollback below, which needs the connection free.
                        ChannelReader.Close();
                    }
                }
                finally
                {
                    // Ends the transaction on every path, after the reader has been closed.
                    SqlTran.Rollback(); //This is readonly code... justincase clean up
                }
                // Reached only if the reader loop finished without throwing.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Creates a forum in a category through DNF_ADMIN_FORUM_CREATE. Only Name and Position are
        /// taken, so the name is also used as the description and the URL is sent empty. The
        /// returned Forum is built locally rather than read back.
        /// </summary>
        public override Forum AdminForumCreate(UserSession Session, Category category, string Name, int Position)
        {
            // Stays null only if an exception escapes.
            Forum retval = null;
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_FORUM_CREATE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // category must not be null; its ID places the new forum.
                    AddParam(cmd, "?ipCATEGORYID", MySqlDbType.Int64, category.ID);
                    // Name limited to 50 characters here; the same Name also goes into the
                    // 2000-character description below, so 50 is the limit that applies.
                    AddParam(cmd, "?ipNAME", MySqlDbType.VarChar, 50, Name);
                    AddParam(cmd, "?ipURL", MySqlDbType.VarChar, 100, "");
                    AddParam(cmd, "?ipDESCRIPTION", MySqlDbType.VarChar, 2000, Name);
                    AddParam(cmd, "?ipPOSITION", MySqlDbType.Int32, Position);
                    AddParam(cmd, "?opFORUMID", MySqlDbType.Int64);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The new forum ID and the exception ID both come back as output parameters.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                    {
                        // Index 6 is ?opFORUMID, after session, category, name, URL, description
                        // and position. The remaining Forum fields are fixed starting values set
                        // here, not values read from the database.
                        retval = new Forum(Session, (long)cmd.Parameters[6].Value, Name, Name, "", 0, 0, 1, "", System.DateTime.Now, Position, category);
                        // Commit only after the exception check has passed and the object has been
                        // built.
                        SqlTran.Commit();
                    }
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Rolls back, then wraps any failure as AdminException.
                    throw new AdminException(ex.Message);
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Deletes a forum by forum.ID; only the ID is sent.
        /// </summary>
        public override void AdminForumDelete(UserSession Session, Forum forum)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_FORUM_DELETE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // forum must not be null.
                    AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, forum.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Sends every editable field of a forum through DNF_ADMIN_FORUM_ALTER, including
        /// forum.Category.ID, so both forum and forum.Category must be non-null.
        /// </summary>
        public override void AdminForumUpdate(UserSession Session, Forum forum)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_FORUM_ALTER";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, forum.ID);
                    AddParam(cmd, "?ipCATEGORYID", MySqlDbType.Int64, forum.Category.ID);
                    // Name and URL up to 100 characters, description up to 2000; longer text
                    // throws before the call and becomes AdminException.
                    AddParam(cmd, "?ipNAME", MySqlDbType.VarChar, 100, forum.Name);
                    AddParam(cmd, "?ipURL", MySqlDbType.VarChar, 100, forum.URL);
                    AddParam(cmd, "?ipDESCRIPTION", MySqlDbType.VarChar, 2000, forum.Description);
                    // Position is sent unchecked as Int32.
                    AddParam(cmd, "?ipPOSITION", MySqlDbType.Int32, forum.Position);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Called after the parameters rather than right after the command is built;
                    // the command type only has to be set before execution, so the effect is the
                    // same as in the other methods.
                    PrepareCommand(cmd);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Lists the user groups linked to a forum through DNF_ADMIN_FORUMS_GET_USER_GRPS. Columns
        /// 0 to 5 are board ID, group ID, title, group type, active flag and exception ID.
        /// </summary>
        public override UserGroups AdminForumGetUserGroups(UserSession Session, Forum forum)
        {
            // Returned empty when no groups are linked.
            UserGroups retval = new UserGroups();
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted); 
                try
                {
                    string command = "DNF_ADMIN_FORUMS_GET_USER_GRPS";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // forum must not be null; its ID selects the groups.
                    AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, forum.ID);
                    AddParam(cmd, "?opBOARDID", MySqlDbType.Int64);
                    AddParam(cmd, "?opID", MySqlDbType.Int64);
                    AddParam(cmd, "?opTITLE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opGROUP_TYPE", MySqlDbType.Int16);
                    AddParam(cmd, "?opGROUP_ACTIVE", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The reader has to be closed before the rollback below runs on this
                    // connection.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    try
                    {
                        // One row is taken from each result set, advancing with NextResult.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                // The exception ID is checked before any other column is read, so
                                // a reported failure is not masked by a NULL in the data columns.
                                long ExceptionID = ChannelReader.GetInt64(5);
                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                                else
                                {
                                    // Column 4 compared with "T" gives Active, and column 3 is
                                    // read as Int32 and cast to UserGroupType, so the enum's
                                    // numbering must match the stored type codes.
                                    UserGroup LoadUserGroup = new UserGroup(ChannelReader.GetInt64(0), ChannelReader.GetInt64(1), ChannelReader.GetString(2), ChannelReader.GetString(4) == "T", (UserGroupType)ChannelReader.GetInt32(3));
                                    retval.Add(LoadUserGroup);
                                }
                            } while (ChannelReader.NextResult());
                        }

                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.Assert(true, ex.Message, ex.StackTrace);
                        // A bare rethrow, so the outer catch still sees the original exception.
                        throw;
                    }
                    finally
                    {
                        // Closed before the rollback on the success path.
                        ChannelReader.Close();
                    }

                    // Ends the transaction on the success path; the catch below handles the
                    // failure path with its own rollback.
                    SqlTran.Rollback();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException, keeping only the message.
                    throw new AdminException(ex.Message);
                }

                // Reached only after the reader loop completed and the transaction was rolled
                // back.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        #endregion

        #region ADMIN-USERGROUP FUNCTIONS

        /// <summary>
        /// Lists every user group visible to the session through DNF_ADMIN_USERGROUPS_GET, with the
        /// same column layout as AdminForumGetUserGroups.
        /// </summary>
        public override UserGroups AdminUserGroupsGet(UserSession Session)
        {
            // Returned empty if the procedure produces no rows.
            UserGroups retval = new UserGroups();
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_USERGROUPS_GET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?opBOARDID", MySqlDbType.Int64);
                    AddParam(cmd, "?opID", MySqlDbType.Int64);
                    AddParam(cmd, "?opTITLE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opGROUP_TYPE", MySqlDbType.Int16);
                    AddParam(cmd, "?opGROUP_ACTIVE", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The reader has to be closed before the rollback below can run.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    try
                    {
                        // One row is taken from each result set, advancing with NextResult.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                // Column 5 carries the per-row exception ID, checked before the
                                // data columns.
                                long ExceptionID = ChannelReader.GetInt64(5);
                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                                else
                                {
                                    // Here the type column is read with GetInt16 before the enum
                                    // cast, so it has to come back as a type that GetInt16
                                    // accepts.
                                    UserGroup LoadUserGroup = new UserGroup(ChannelReader.GetInt64(0), ChannelReader.GetInt64(1), ChannelReader.GetString(2), ChannelReader.GetString(4) == "T", (UserGroupType)ChannelReader.GetInt16(3));
                                    retval.Add(LoadUserGroup);
                                }
                            } while (ChannelReader.NextResult());
                        }

                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.Assert(true, ex.Message, ex.StackTrace);
                        throw;
                    }
                    finally
                    {
                        // Closed before the rollback on the success path.
                        ChannelReader.Close();
                    }

                    // Ends the transaction on the success path.
                    SqlTran.Rollback();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wraps any failure as AdminException.
                    throw new AdminException(ex.Message);
                }

                // Reached only after a complete read.
                return retval;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Assert(true, ex.Message, ex.StackTrace);
                throw;
            }
            finally
            {
                // Closes the connection whether the method returned or threw.
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Deletes a user group by usergroup.ID through DNF_ADMIN_USERGROUPS_DELETE; only the ID is
        /// sent.
        /// </summary>
        public override void AdminUserGroupDelete(UserSession Session, UserGroup usergroup)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_USERGROUPS_DELETE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // usergroup must not be null.
                    AddParam(cmd, "?ipID", MySqlDbType.Int64, usergroup.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Updates a group's title and active flag by ID through DNF_ADMIN_USERGROUPS_ALTER.
        /// </summary>
        public override void AdminUserGroupUpdate(UserSession Session, UserGroup usergroup)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_USERGROUPS_ALTER";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipID", MySqlDbType.Int64, usergroup.ID);
                    // Title limited to 50 characters.
                    AddParam(cmd, "?ipTITLE", MySqlDbType.VarChar, 50, usergroup.Title);
                    // Active is sent as one character, "T" or "F", matching the length limit of 1.
                    AddParam(cmd, "?ipGROUP_ACTIVE", MySqlDbType.VarChar, 1, usergroup.Active ? "T" : "F");
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Creates a group through DNF_ADMIN_USERGROUPS_CREATE and returns it as read back from the
        /// procedure's result set, so board ID, ID and type come from the database rather than from
        /// the inputs.
        /// </summary>
        public override UserGroup AdminUserGroupCreate(UserSession Session, string Name, bool Active)
        {
            // Stays null if the procedure returns no rows; the method then commits and returns
            // null without throwing.
            UserGroup retval = null;

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_USERGROUPS_CREATE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Name limited to 100 characters and sent as the group title.
                    AddParam(cmd, "?ipNAME", MySqlDbType.VarChar, 100, Name);
                    // Active is sent as "T" or "F", the same encoding as BoolToStr.
                    AddParam(cmd, "?ipACTIVE", MySqlDbType.VarChar, 1, Active ? "T" : "F");
                    AddParam(cmd, "?opBOARDID", MySqlDbType.Int64);
                    AddParam(cmd, "?opID", MySqlDbType.Int64);
                    AddParam(cmd, "?opTITLE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opGROUP_TYPE", MySqlDbType.Int16);
                    AddParam(cmd, "?opGROUP_ACTIVE", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The procedure both writes and returns rows, so the reader has to be closed
                    // before the commit below.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    // With no rows the reader is never closed explicitly and the method goes
                    // straight to the commit.
                    if (ChannelReader.HasRows)
                    {
                        try
                        {
                            do
                            {
                                ChannelReader.Read();

                                // The per-row exception ID; a nonzero value throws and the catch
                                // below rolls the creation back.
                                long ExceptionID = ChannelReader.GetInt64(5);
                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                                else
                                {
                                    // Each pass overwrites retval, so with several result sets the
                                    // last one read is the one returned.
                                    retval = new UserGroup(ChannelReader.GetInt64(0), ChannelReader.GetInt64(1), ChannelReader.GetString(2), ChannelReader.GetString(4) == "T", (UserGroupType)ChannelReader.GetInt32(3));
                                }
                            } while (ChannelReader.NextResult());
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Debug.Assert(true, ex.Message, ex.StackTrace);
                            throw;
                        }
                        finally
                        {
                            // Closed on both paths once rows were present, before the commit.
                            ChannelReader.Close();
                        }
                    }

                    // Commit after the read-back, so the returned object describes a stored group.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Rolls back the creation and wraps the failure as AdminException.
                    throw new AdminException(ex.Message);
                }
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        /// <summary>
        /// Links a user group to a forum through DNF_USRGRPSTOFORUM_INS, sending only the two IDs.
        /// </summary>
        public override void AdminForumUserGroupAdd(UserSession Session, Forum forum, UserGroup usergroup)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USRGRPSTOFORUM_INS";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // forum and usergroup must not be null; only their IDs are used.
                    AddParam(cmd, "?ipFORUM_ID", MySqlDbType.Int64, forum.ID);
                    AddParam(cmd, "?ipUSERGROUP_ID", MySqlDbType.Int64, usergroup.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Removes the link between a user group and a forum through DNF_USRGRPSTOFORUM_DEL; it
        /// mirrors AdminForumUserGroupAdd.
        /// </summary>
        public override void AdminForumUserGroupRemove(UserSession Session, Forum forum, UserGroup usergroup)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USRGRPSTOFORUM_DEL";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Same ID pair as the insert, so a link added there is addressed the same way
                    // here.
                    AddParam(cmd, "?ipFORUM_ID", MySqlDbType.Int64, forum.ID);
                    AddParam(cmd, "?ipUSERGROUP_ID", MySqlDbType.Int64, usergroup.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Asks DNF_ADMIN_USERGROUPS_HAS_PERM whether a group holds a task. Task is sent as Int32
        /// here, whereas VerifyUserPermissions sends it as Int64; both use the enum's underlying
        /// number.
        /// </summary>
        public override bool AdminUserGroupHasPermission(UserSession Session, UserGroup usergroup, Task task)
        {
            // False unless the procedure reports "T" and no exception.
            bool retval = false;

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_USERGROUPS_HAS_PERM";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipGROUPID", MySqlDbType.Int64, usergroup.ID);
                    // The task's underlying number, cast to int.
                    AddParam(cmd, "?ipTASKID", MySqlDbType.Int32, (int)task);
                    AddParam(cmd, "?opHAS_PERMISSION", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The answer comes back in ?opHAS_PERMISSION and the failure code in
                    // ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                        retval = ((string)cmd.Parameters[3].Value) == "T";

                    // The check above reads index 3, ?opHAS_PERMISSION, where only "T" yields
                    // true; the commit follows, even though the check only reads.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the finally block has closed the connection.
            return retval;
        }

        /// <summary>
        /// Grants a task to a group through DNF_ADMIN_USRGRP_TASK_ASSIGN; the task goes first and
        /// the group ID second in the parameter order.
        /// </summary>
        public override void AdminUserGroupAssignTask(UserSession Session, UserGroup usergroup, Task task)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_USRGRP_TASK_ASSIGN";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Task is sent as its underlying Int32 value.
                    AddParam(cmd, "?ipTASKID", MySqlDbType.Int32, (int)task);
                    AddParam(cmd, "?ipUSERGROUPID", MySqlDbType.Int64, usergroup.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Revokes a task from a group through DNF_ADMIN_USRGRP_TASK_UNASSIGN, with the same
        /// parameter order as the assign call.
        /// </summary>
        public override void AdminUserGroupUnAssignTask(UserSession Session, UserGroup usergroup, Task task)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_USRGRP_TASK_UNASSIGN";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Task is sent as its underlying Int32 value, as in AdminUserGroupAssignTask.
                    AddParam(cmd, "?ipTASKID", MySqlDbType.Int32, (int)task);
                    AddParam(cmd, "?ipUSERGROUPID", MySqlDbType.Int64, usergroup.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));


                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        #endregion

        #region ADMIN-RANK FUNCTIONS


        /// <summary>
        /// Lists ranks through DNF_ADMIN_RANKS_GET. Each row holds ID, rank name, minimum posts and
        /// exception ID in columns 0 to 3.
        /// </summary>
        public override Ranks AdminRanksGet(UserSession Session)
        {
            // Returned empty if there are no rows.
            Ranks retval = new Ranks();

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_ADMIN_RANKS_GET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?opID", MySqlDbType.Int64);
                    AddParam(cmd, "?opRANK", MySqlDbType.VarChar);
                    AddParam(cmd, "?opMIN_POSTS", MySqlDbType.Int16);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The reader has to be closed before the rollback below.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    try
                    {
                        // One row is taken from each result set, advancing with NextResult.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                long ID = ChannelReader.GetInt64(0);
                                string RankName = ChannelReader.GetString(1);
                                // Read with GetInt16, so the column has to fit a short (at most
                                // 32767) and match the short MinimumPosts used by
                                // AdminRanksCreate.
                                short MinPosts = ChannelReader.GetInt16(2);
                                // The per-row exception ID; a nonzero value aborts the load.
                                long ExceptionID = ChannelReader.GetInt64(3);
                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(3)));
                                else
                                {
                                    // Rank is built from the three columns alone.
                                    Rank LoadRanks = new Rank(ID, RankName, MinPosts);
                                    retval.Add(LoadRanks);
                                }
                            } while (ChannelReader.NextResult());
                        }

                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // Closed before the rollback on the success path.
                        ChannelReader.Close();
                    }

                    // Ends the transaction on the success path.
                    SqlTran.Rollback();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
                // Reached only after a complete read.
                return retval;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Closes the connection on every path.
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Updates a rank's name and minimum post count by rank.ID through DNF_ADMIN_RANK_ALTER.
        /// </summary>
        public override void AdminRanksUpdate(UserSession Session, Rank rank)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_RANK_ALTER";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipRANKID", MySqlDbType.Int64, rank.ID);
                    // Rank name limited to 100 characters.
                    AddParam(cmd, "?ipRANK", MySqlDbType.VarChar, 100, rank.Name);
                    // Minimum posts is sent as Int16, the same width used when ranks are read.
                    AddParam(cmd, "?ipPOSTS", MySqlDbType.Int16, rank.MinimumPosts);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();
                    //Returned Parameters

                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Deletes a rank by rank.ID through DNF_ADMIN_RANK_DELETE; only the ID is sent.
        /// </summary>
        public override void AdminRanksDelete(UserSession Session, Rank rank)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_RANK_DELETE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // rank must not be null.
                    AddParam(cmd, "?ipRANKID", MySqlDbType.Int64, rank.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Creates a rank through DNF_ADMIN_RANK_CREATE and returns a Rank built from the inputs
        /// plus the new ID.
        /// </summary>
        public override Rank AdminRanksCreate(UserSession Session, string Name, short MinimumPosts)
        {
            // Stays null only if an exception escapes.
            Rank retval = null;

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_RANK_CREATE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Name limited to 100 characters.
                    AddParam(cmd, "?ipRANK", MySqlDbType.VarChar, 100, Name);
                    // MinimumPosts is sent as Int16.
                    AddParam(cmd, "?ipPOSTS", MySqlDbType.Int16, MinimumPosts);
                    AddParam(cmd, "?opNEWID", MySqlDbType.Int64);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The new ID and the exception ID come back as output parameters.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                    {
                        // Index 3 is ?opNEWID, after session, name and posts.
                        long ID = (long)cmd.Parameters[3].Value;

                        // Built locally, not read back, so its fields are exactly what was sent.
                        retval = new Rank(ID, Name, MinimumPosts);

                        // Commit only after the exception check has passed and the object has been
                        // built.
                        SqlTran.Commit();
                    }
                }
                catch (Exception Ex)
                {
                    // Rollback comes first, before the message is inspected.
                    SqlTran.Rollback();

                    // A message containing "Failed to create rank as a rank already exists for
                    // that many posts" is reworded to "Ranks must have a unique value for Minimum
                    // Posts"; any other failure keeps its own message. Both leave as
                    // AdminException.
                    if (Ex.Message.IndexOf("Failed to create rank as a rank already exists for that many posts") > -1)
                        throw new AdminException("Ranks must have a unique value for Minimum Posts");
                    else
                        throw new AdminException(Ex.Message);
                }
                // Reached only on success.
                return retval;
            }
            finally
            {
                // Closes the connection on every path.
                MySqlconn.Close();
            }
        }
        #endregion

        #region ADMIN-DEFAULT_USERGROUP FUNCTIONS

        /// <summary>
        /// Adds a group to the default groups through DNF_DEF_USERGROUP_INS. Unlike most admin
        /// methods, failures are rethrown unchanged rather than wrapped as AdminException.
        /// </summary>
        public override void AdminDefaultUserGroupAdd(UserSession Session, UserGroup Usergroup)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_DEF_USERGROUP_INS";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Usergroup must not be null; only its ID is sent.
                    AddParam(cmd, "?ipUSERGROUP_ID", MySqlDbType.Int64, Usergroup.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // A bare throw keeps the original type, MySqlDBException or a connector
                    // exception.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Removes a group from the default groups through DNF_DEF_USERGROUP_DEL, with the same
        /// unwrapped error handling as AdminDefaultUserGroupAdd.
        /// </summary>
        public override void AdminDefaultUserGroupDelete(UserSession Session, UserGroup Usergroup)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_DEF_USERGROUP_DEL";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Only the group's ID is sent.
                    AddParam(cmd, "?ipUSERGROUP_ID", MySqlDbType.Int64, Usergroup.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();

                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown with the original type and stack trace.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Lists the default groups through DNF_ADMIN_DEF_USERGROUPS_GET, with the same column
        /// layout as the other group lists.
        /// </summary>
        public override UserGroups AdminDefaultUserGroups(UserSession Session)
        {
            // Returned empty if there are no rows.
            UserGroups retval = new UserGroups();

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_ADMIN_DEF_USERGROUPS_GET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?opBOARDID", MySqlDbType.Int64);
                    AddParam(cmd, "?opID", MySqlDbType.Int64);
                    AddParam(cmd, "?opTITLE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opGROUP_TYPE", MySqlDbType.Int16);
                    AddParam(cmd, "?opGROUP_ACTIVE", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The reader has to be closed before the rollback below.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);
                    try
                    {
                        // One row is taken from each result set, advancing with NextResult.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                // The group is built before the exception ID is checked; if the
                                // check then fails, the object is discarded along with the rest of
                                // the list.
                                UserGroup newGroup = new UserGroup(ChannelReader.GetInt64(0), ChannelReader.GetInt64(1), ChannelReader.GetString(2), ChannelReader.GetString(4) == "T", (UserGroupType)ChannelReader.GetInt32(3));

                                // Column 5 is the per-row exception ID.
                                long ExceptionID = ChannelReader.GetInt64(5);
                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                                else
                                {
                                    // Added only when that row reported no exception.
                                    retval.Add(newGroup);
                                }
                            } while (ChannelReader.NextResult());
                        }
                    }
                    finally
                    {
                        // Closed on both paths before the transaction is ended.
                        ChannelReader.Close();
                    }

                    // Ends the transaction on the success path.
                    SqlTran.Rollback();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as AdminException after rollback.
                    throw new AdminException(ex.Message);
                }

                // Reached only after a complete read.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        #endregion

        #region USER - GROUP MANAGEMENT

        /// <summary>
        /// Adds a user to a group through DNF_USERTOUSERGROUPS_INS; failures are rethrown
        /// unchanged.
        /// </summary>
        public override void UserGroupUserAdd(UserSession Session, UserGroup usergroup, User user)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USERTOUSERGROUPS_INS";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // user and usergroup must not be null; only their IDs are sent.
                    AddParam(cmd, "?ipUSER_ID", MySqlDbType.Int64, user.ID);
                    AddParam(cmd, "?ipUSERGROUP_ID", MySqlDbType.Int64, usergroup.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown with the original type and stack trace.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Removes a user from a group through DNF_USERTOUSERGROUPS_DEL, with the same ID pair as
        /// UserGroupUserAdd.
        /// </summary>
        public override void UserGroupUserRemove(UserSession Session, UserGroup usergroup, User user)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USERTOUSERGROUPS_DEL";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Only the two IDs are sent.
                    AddParam(cmd, "?ipUSER_ID", MySqlDbType.Int64, user.ID);
                    AddParam(cmd, "?ipUSERGROUP_ID", MySqlDbType.Int64, usergroup.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown with the original type and stack trace.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Asks DNF_USERSGROUP_USER whether a user belongs to a group and returns the answer as a
        /// bool.
        /// </summary>
        public override bool UserGroupUserIsMember(UserSession Session, UserGroup usergroup, User user)
        {
            // False unless the procedure reports "T" and no exception.
            bool result = false;
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USERSGROUP_USER";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Only the two IDs and the session are sent.
                    AddParam(cmd, "?ipUSERID", MySqlDbType.Int64, user.ID);
                    AddParam(cmd, "?ipUSERGROUPID", MySqlDbType.Int64, usergroup.ID);
                    AddParam(cmd, "?opISMEMBER", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The answer comes back in ?opISMEMBER and the failure code in ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                        result = StrToBool((string)cmd.Parameters[3].Value);

                    // A read-only check, so the success path ends with a rollback; the result has
                    // already been taken from index 3, ?opISMEMBER, through StrToBool.
                    SqlTran.Rollback();
                }
                catch (Exception)
                {
                    SqlTran.Rollback();
                    // Rethrown with the original type after the rollback.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return result;
        }

        /// <summary>
        /// Lists a group's members through DNF_USERSGROUP_USERS. Each row has 26 columns read by
        /// position and turned into User objects bound to the session.
        /// </summary>
        public override Users UserGroupUsers(UserSession Session, UserGroup usergroup)
        {
            // Returned empty if the group has no members.
            Users retval = new Users(Session);

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    // Begun inside the try whose catch maps messages, so a failure here is also
                    // turned into UserException.
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {

                        string command = "DNF_USERSGROUP_USERS";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, Session.SessionID);
                        // The session ID just above uses the AddParam overload without a length
                        // limit, so no 50-character check is made for this call.
                        AddParam(cmd, "?ipUSERGROUPID", MySqlDbType.Int64, usergroup.ID);
                        AddParam(cmd, "?opBOARDID", MySqlDbType.Int64);
                        AddParam(cmd, "?opID", MySqlDbType.Int64);
                        AddParam(cmd, "?opUSERNAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opPWORD", MySqlDbType.VarChar);
                        AddParam(cmd, "?opEMAIL", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSER_ACTIVE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opTITLE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opREALNAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opDOB", MySqlDbType.Date);
                        AddParam(cmd, "?opURL", MySqlDbType.VarChar);
                        AddParam(cmd, "?opAvatar", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLOCATION", MySqlDbType.VarChar);
                        AddParam(cmd, "?opSIGNATURE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opSHOW_SIG", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLANG", MySqlDbType.VarChar);
                        AddParam(cmd, "?opSTYLE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opADMIN_NOTES", MySqlDbType.VarChar);
                        AddParam(cmd, "?opRANK", MySqlDbType.VarChar);
                        AddParam(cmd, "?opHIDE_ONLINE_STATUS", MySqlDbType.VarChar);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the rollback in the finally block
                        // below.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);
                        try
                        {
                            // One row is taken from each result set, advancing with NextResult.
                            if (ChannelReader.HasRows)
                            {
                                do
                                {
                                    ChannelReader.Read();

                                    long BoardID = ChannelReader.GetInt64(0);
                                    long USER_ID = ChannelReader.GetInt64(1);
                                    string USERNAME = ChannelReader.GetString(2);
                                    // Column 3 is skipped; column 5, compared with "T", becomes
                                    // EMAIL_VISIBLE.
                                    string EMAIL = ChannelReader.GetString(4);
                                    bool EMAIL_VISIBLE = ChannelReader.GetString(5) == "T";
                                    string TITLE = ChannelReader.GetString(6);
                                    string Name = ChannelReader.GetString(7);
                                    string URL = ChannelReader.GetString(9);
                                    string AVATAR = ChannelReader.GetString(10);
                                    string LOCATION = ChannelReader.GetString(11);
                                    string SIGNATURE = ChannelReader.GetString(12);
                                    bool SHOW_SIGNATURE = ChannelReader.GetString(13) == "T";
                                    string LANGUAGE = ChannelReader.GetString(14);
                                    string STYLE = ChannelReader.GetString(15);
                                    // Post and topic counts are read as Int32 from columns 16 and
                                    // 17.
                                    int POSTS = ChannelReader.GetInt32(16);
                                    int TOPICS = ChannelReader.GetInt32(17);
                                    // Columns 23 and 24 are read before the date columns, and
                                    // GetString throws if either is NULL.
                                    string REGISTRATION_IP = ChannelReader.GetString(23);
                                    bool HIDE_ONLINE_STATUS = ChannelReader.GetString(24) == "T";

                                    // Date columns that are NULL leave these at default(DateTime),
                                    // 1 January 0001, so callers should treat that value as "no
                                    // date" for users.
                                    DateTime DATE_REGISTERED = default(DateTime);
                                    DateTime LAST_POST = default(DateTime);
                                    DateTime LAST_VISIT = default(DateTime);
                                    DateTime DOB = default(DateTime);

                                    // Only the date columns are null-checked; the string columns
                                    // above must not be NULL.
                                    if (!ChannelReader.IsDBNull(8))
                                        DOB = ChannelReader.GetDateTime(8);

                                    if (!ChannelReader.IsDBNull(18))
                                        LAST_POST = ChannelReader.GetDateTime(18);

                                    if (!ChannelReader.IsDBNull(19))
                                        LAST_VISIT = ChannelReader.GetDateTime(19);

                                    string ADMIN_NOTES = ChannelReader.GetString(20);

                                    if (!ChannelReader.IsDBNull(21))
                                        DATE_REGISTERED = ChannelReader.GetDateTime(21);

                                    string RANK = ChannelReader.GetString(22);
                                    // Column 25 is the per-row exception ID, read after the data
                                    // columns.
                                    long ExceptionID = ChannelReader.GetInt64(25);

                                    if (ExceptionID != 0)
                                        throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(25)));
                                    else
                                    {
                                        // Column 0, the board ID, is read but not passed to User.
                                        User newUSER = new User(Session, USER_ID, USERNAME, EMAIL, EMAIL_VISIBLE, TITLE,
                                            Name, DOB, URL, AVATAR, LOCATION, SIGNATURE, SHOW_SIGNATURE, LANGUAGE,
                                            STYLE, POSTS, TOPICS, LAST_POST, LAST_VISIT, ADMIN_NOTES, DATE_REGISTERED, RANK,
                                            REGISTRATION_IP, HIDE_ONLINE_STATUS);
                                        retval.Add(newUSER);
                                    }
                                } while (ChannelReader.NextResult());
                            }
                        }
                        finally
                        {
                            // Closed before the rollback below.
                            ChannelReader.Close();
                        }
                    }
                    finally
                    {
                        // Runs on both paths once the transaction exists.
                        SqlTran.Rollback();
                    }
                }
                catch (Exception Ex)
                {
                    // A message containing "Record not found" becomes "Invalid User/User not
                    // found."; any other failure becomes UserException with its original message.
                    if (Ex.Message.IndexOf("Record not found") > -1)
                        throw new UserException("Invalid User/User not found.");
                    else
                        throw new UserException(Ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }



        #endregion

        #region FORUM FUNCTIONS

        /// <summary>
        /// Lists the forums of one category that the session can see, through
        /// DNF_GET_VISIBLE_FORUMS, including counts and last-post details.
        /// </summary>
        public override Forums GetForums(UserSession Session, Category category)
        {
            // Returned empty if no forum is visible.
            Forums retval = new Forums();
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {
                        string command = "DNF_GET_VISIBLE_FORUMS";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        // category must not be null; its ID selects the forums.
                        AddParam(cmd, "?ipCATEGORYID", MySqlDbType.Int64, category.ID);
                        AddParam(cmd, "?opFORUM_ID", MySqlDbType.Int64);
                        AddParam(cmd, "?opFORUM_NAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opFORUM_DESCRIPTION", MySqlDbType.VarChar);
                        AddParam(cmd, "?opREDIRECT_URL", MySqlDbType.VarChar);
                        AddParam(cmd, "?opNUM_TOPICS", MySqlDbType.Int32);
                        AddParam(cmd, "?opNUM_POSTS", MySqlDbType.Int32);
                        AddParam(cmd, "?opLAST_POSTER_ID", MySqlDbType.Int64);
                        AddParam(cmd, "?opLAST_POSTER_NAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLAST_POST", MySqlDbType.DateTime);
                        AddParam(cmd, "?opPOSITION", MySqlDbType.Int32);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the rollback in the finally block
                        // below.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                        try
                        {
                            // One row is taken from each result set, advancing with NextResult.
                            if (ChannelReader.HasRows)
                            {
                                do
                                {
                                    ChannelReader.Read();

                                    // Columns 0 to 10 are read in declaration order here, unlike
                                    // AdminForumsGet, where URL and description come in the other
                                    // order.
                                    long FORUM_ID = ChannelReader.GetInt64(0);
                                    string FORUM_NAME = ChannelReader.GetString(1);
                                    string FORUM_DESCRIPTION = ChannelReader.GetString(2);
                                    string FORUM_REDIRECT_URL = ChannelReader.GetString(3);
                                    int FORUM_NUM_TOPICS = ChannelReader.GetInt32(4);
                                    int FORUM_NUM_POSTS = ChannelReader.GetInt32(5);
                                    // The last poster ID is read without a null check, so the
                                    // procedure has to return a value even for a forum with no
                                    // posts.
                                    long FORUM_LAST_POSTER_ID = ChannelReader.GetInt64(6);
                                    string FORUM_LAST_POSTER_NAME = ChannelReader.GetString(7);
                                    // A NULL last-post date becomes 1 January 1000, parsed with
                                    // the invariant culture so that "1/1/1000" reads the same on
                                    // any server locale; other code can recognise it by its year,
                                    // as DoSearch does for its date input.
                                    DateTime FORUM_LAST_POST_DATETIME = ChannelReader.IsDBNull(8) ? DateTime.Parse("1/1/1000", System.Globalization.CultureInfo.InvariantCulture) : ChannelReader.GetDateTime(8);
                                    int FORUM_POSITION = ChannelReader.GetInt32(9);
                                    // Column 10 is the per-row exception ID.
                                    long ExceptionID = ChannelReader.GetInt64(10);

                                    if (ExceptionID != 0)
                                        throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(10)));
                                    else
                                    {
                                        // Every forum is given the category that was passed in.
                                        Forum newforum = new Forum(Session, FORUM_ID, FORUM_NAME, FORUM_DESCRIPTION, FORUM_REDIRECT_URL, FORUM_NUM_TOPICS, FORUM_NUM_POSTS, FORUM_LAST_POSTER_ID, FORUM_LAST_POSTER_NAME, FORUM_LAST_POST_DATETIME, FORUM_POSITION, category);
                                        retval.Add(newforum);
                                    }
                                } while (ChannelReader.NextResult());
                            }
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            // Closed before the rollback.
                            ChannelReader.Close();
                        }
                    }
                    finally
                    {
                        // Rollback ends the transaction on every path.
                        SqlTran.Rollback(); //This is readonly code... justincase clean up
                    }
                }
                catch
                {
                    throw;
                }
                // Reached only after a complete read.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        /// <summary>
        /// Loads one forum by ID through DNF_FORUM_GET. The ID comes from the argument rather than
        /// from column 0, and the returned Forum has no category.
        /// </summary>
        public override Forum ForumGet(UserSession Session, long ForumID)
        {
            // Stays null if the procedure returns no rows.
            Forum retval = null;
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    try
                    {
                        string command = "DNF_FORUM_GET";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, ForumID);
                        AddParam(cmd, "?opFORUM_ID", MySqlDbType.Int64);
                        AddParam(cmd, "?opFORUM_NAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opFORUM_DESCRIPTION", MySqlDbType.VarChar);
                        AddParam(cmd, "?opREDIRECT_URL", MySqlDbType.VarChar);
                        AddParam(cmd, "?opNUM_TOPICS", MySqlDbType.Int32);
                        AddParam(cmd, "?opNUM_POSTS", MySqlDbType.Int32);
                        AddParam(cmd, "?opLAST_POSTER_ID", MySqlDbType.Int64);
                        AddParam(cmd, "?opLAST_POSTER_NAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLAST_POST", MySqlDbType.DateTime);
                        AddParam(cmd, "?opPOSITION", MySqlDbType.Int32);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the rollback in the finally block
                        // below.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                        try
                        {
                            // One row is taken from each result set, advancing with NextResult;
                            // with a single row the loop runs once.
                            if (ChannelReader.HasRows)
                            {
                                do
                                {
                                    ChannelReader.Read();

                                    // Column 0 is skipped; the rest follow GetForums' layout.
                                    string FORUM_NAME = ChannelReader.GetString(1);
                                    string FORUM_DESCRIPTION = ChannelReader.GetString(2);
                                    string FORUM_REDIRECT_URL = ChannelReader.GetString(3);
                                    int FORUM_NUM_TOPICS = ChannelReader.GetInt32(4);
                                    int FORUM_NUM_POSTS = ChannelReader.GetInt32(5);
                                    long FORUM_LAST_POSTER_ID = ChannelReader.GetInt64(6);
                                    string FORUM_LAST_POSTER_NAME = ChannelReader.GetString(7);
                                    // A NULL last-post date becomes 1 January 1000, as in
                                    // GetForums.
                                    DateTime FORUM_LAST_POST_DATETIME = ChannelReader.IsDBNull(8) ? DateTime.Parse("1/1/1000", System.Globalization.CultureInfo.InvariantCulture) : ChannelReader.GetDateTime(8);
                                    int FORUM_POSITION = ChannelReader.GetInt32(9);
                                    // Column 10 is the per-row exception ID.
                                    long ExceptionID = ChannelReader.GetInt64(10);

                                    if (ExceptionID != 0)
                                        throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(10)));
                                    else
                                    {
                                        // Category is passed as null, so callers that need it have
                                        // to fill it in themselves.
                                        retval = new Forum(Session, ForumID, FORUM_NAME, FORUM_DESCRIPTION, FORUM_REDIRECT_URL, FORUM_NUM_TOPICS, FORUM_NUM_POSTS, FORUM_LAST_POSTER_ID, FORUM_LAST_POSTER_NAME, FORUM_LAST_POST_DATETIME, FORUM_POSITION, null);
                                    }
                                } while (ChannelReader.NextResult());
                            }

                        }
                        catch (Exception Ex)
                        {
                            // Rewraps as a plain Exception with the same message, which loses the
                            // MySqlDBException type.
                            throw new Exception(Ex.Message);
                        }
                        finally
                        {
                            // Closed before the rollback.
                            ChannelReader.Close();
                        }
                    }
                    catch (Exception Ex)
                    {
                        // Wraps the exception again as a plain Exception; only the message text
                        // survives both wraps.
                        throw new Exception(Ex.Message);
                    }
                }
                finally
                {
                    // Rollback ends the transaction on every path.
                    SqlTran.Rollback(); //This is readonly code... justincase clean up
                }
                // Reached only on success.
                return retval;
            }
            catch
            {
                throw;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        #endregion

        #region TOPIC FUNCTIONS

        /// <summary>
        /// Creates a topic with its first message through DNF_TOPIC_CREATE, commits, and then
        /// returns the full Topic by calling TopicGet with the new ID.
        /// </summary>
        public override Topic TopicCreate(UserSession Session, Forum forum, string IPAddress, string Subject, string Message, bool Subscribe, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode)
        {
            Topic retval = null;
            // Holds the new ID between the commit and the read-back.
            long TOPIC_ID = 0;

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_TOPIC_CREATE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // forum must not be null; its ID places the topic.
                    AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, forum.ID);
                    AddParam(cmd, "?ipIPADDRESS", MySqlDbType.VarChar, 15, IPAddress);
                    // Subject up to 100 characters, message up to 32000, IP address up to 15.
                    AddParam(cmd, "?ipSUBJECT", MySqlDbType.VarChar, 100, Subject);
                    AddParam(cmd, "?ipMESSAGE", MySqlDbType.VarChar, 32000, Message);
                    // The four flags are sent as one-character "T"/"F" text through BoolToStr.
                    AddParam(cmd, "?ipSUBSCRIBE", MySqlDbType.VarChar, 1, BoolToStr(Subscribe));
                    AddParam(cmd, "?ipUSERSHOWSMILIES", MySqlDbType.VarChar, 1, BoolToStr(ShowSmilies));
                    AddParam(cmd, "?ipUSERSHOWIMAGES", MySqlDbType.VarChar, 1, BoolToStr(ShowImgTags));
                    AddParam(cmd, "?ipUSERSHOWBBCODE", MySqlDbType.VarChar, 1, BoolToStr(ShowBBCode));
                    AddParam(cmd, "?opTOPICID", MySqlDbType.Int64);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The new ID and the exception ID come back as output parameters.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                    {
                        // Fetched by name rather than by position, so adding input parameters
                        // would not change this read.
                        TOPIC_ID = (long)cmd.Parameters["?opTOPICID"].Value;
                        // Commit only after the exception check has passed.
                        SqlTran.Commit();
                    }
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Rolls back and wraps any failure as TopicException with the original
                    // message.
                    throw new TopicException (ex.Message);
                }
                // read back after the commit, outside the transaction's rollback
                retval = TopicGet(Session, TOPIC_ID);
            }
            finally
            {
                // The read-back above opens its own connection in TopicGet, so it does not depend
                // on this one, which closes here.
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }

        /// <summary>
        /// Lists the topics of a forum that the session can see, through DNF_GET_VISIBLE_TOPICS.
        /// </summary>
        public override Topics TopicsGet(UserSession Session, Forum forum)
        {
            // Returned empty if there are no visible topics.
            Topics retval = new Topics();
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {
                        string command = "DNF_GET_VISIBLE_TOPICS";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        // forum must not be null; its ID selects the topics.
                        AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, forum.ID);
                        AddParam(cmd, "?opFORUMID", MySqlDbType.Int64);
                        AddParam(cmd, "?opTOPICID", MySqlDbType.Int64);
                        AddParam(cmd, "?opCREATOR", MySqlDbType.VarChar);
                        AddParam(cmd, "?opCREATED", MySqlDbType.DateTime);
                        AddParam(cmd, "?opSUBJECT", MySqlDbType.VarChar);
                        AddParam(cmd, "?opVIEWS", MySqlDbType.Int32);
                        AddParam(cmd, "?opPOSTS", MySqlDbType.Int32);
                        AddParam(cmd, "?opCLOSED", MySqlDbType.VarChar);
                        AddParam(cmd, "?opSTICKY", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLASTPOSTER", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLASTPOST", MySqlDbType.DateTime);
                        AddParam(cmd, "?opLASTPOSTID", MySqlDbType.Int64);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the commit in the finally block
                        // below.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                        try
                        {
                            // One row is taken from each result set, advancing with NextResult.
                            if (ChannelReader.HasRows)
                            {
                                do
                                {
                                    ChannelReader.Read();

                                    // Column 0, the forum ID, is read but the forum passed in is
                                    // used for each Topic.
                                    long FORUMID = ChannelReader.GetInt64(0);
                                    long TOPIC_ID = ChannelReader.GetInt64(1);
                                    string TOPIC_AUTHOR = ChannelReader.GetString(2);
                                    // A NULL creation date becomes 1 January 1000, parsed with the
                                    // invariant culture.
                                    DateTime TOPIC_POSTED_DATE = ChannelReader.IsDBNull(3) ? DateTime.Parse("1/1/1000", System.Globalization.CultureInfo.InvariantCulture) : ChannelReader.GetDateTime(3);
                                    string TOPIC_SUBJECT = ChannelReader.GetString(4);
                                    int TOPIC_VIEW_COUNT = ChannelReader.GetInt32(5);
                                    int TOPIC_REPLY_COUNT = ChannelReader.GetInt32(6);
                                    // Closed and sticky columns are "T"/"F" text decoded by
                                    // StrToBool, so anything other than "T" reads as false.
                                    bool TOPIC_CLOSED = StrToBool(ChannelReader.GetString(7));
                                    bool TOPIC_STICKY = StrToBool(ChannelReader.GetString(8));
                                    string TOPIC_LAST_POST_USERNAME = ChannelReader.GetString(9);
                                    // A NULL last-post date becomes 1 January 1000 as well.
                                    DateTime TOPIC_LAST_POST_DATETIME = ChannelReader.IsDBNull(10) ? DateTime.Parse("1/1/1000", System.Globalization.CultureInfo.InvariantCulture) : ChannelReader.GetDateTime(10);
                                    long TOPIC_LAST_POST_ID = ChannelReader.GetInt64(11);
                                    // Column 12 is the per-row exception ID.
                                    long ExceptionID = ChannelReader.GetInt64(12);

                                    if (ExceptionID != 0)
                                        throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(12)));
                                    else
                                    {
                                        // Each topic is tied to the forum argument and the
                                        // session.
                                        Topic newTopic = new Topic(Session, forum, TOPIC_ID, TOPIC_AUTHOR, TOPIC_POSTED_DATE, TOPIC_SUBJECT, TOPIC_VIEW_COUNT, TOPIC_REPLY_COUNT, TOPIC_CLOSED, TOPIC_STICKY, TOPIC_LAST_POST_ID, TOPIC_LAST_POST_USERNAME, TOPIC_LAST_POST_DATETIME);
                                        retval.Add(newTopic);
                                    }
                                } while (ChannelReader.NextResult());
                            }

                        }
                        catch (Exception ex)
                        {
                            // Rewraps as a plain Exception with the same message.
                            throw new Exception(ex.Message);
                        }
                        finally
                        {
                            // Closed before the commit.
                            ChannelReader.Close();
                        }
                    }
                    finally
                    {
                        // A commit rather than a rollback ends this read's transaction on every
                        // path.
                        SqlTran.Commit(); //This is readonly code... justincase clean up
                    }
                }
                catch
                {
                    throw;
                }
                // Reached only after a complete read.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Loads one topic by ID through DNF_TOPIC_GET and attaches its forum by calling ForumGet
        /// for the forum ID found in the row.
        /// </summary>
        public override Topic TopicGet(UserSession Session, long TopicID)
        {
            // Stays null if the procedure returns no rows.
            Topic retval = null;
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {
                        string command = "DNF_TOPIC_GET";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, TopicID);
                        AddParam(cmd, "?opFORUMID", MySqlDbType.Int64);
                        AddParam(cmd, "?opTOPICID", MySqlDbType.Int64);
                        AddParam(cmd, "?opCREATOR", MySqlDbType.VarChar);
                        AddParam(cmd, "?opCREATED", MySqlDbType.DateTime);
                        AddParam(cmd, "?opSUBJECT", MySqlDbType.VarChar);
                        AddParam(cmd, "?opVIEWS", MySqlDbType.Int32);
                        AddParam(cmd, "?opPOSTS", MySqlDbType.Int32);
                        AddParam(cmd, "?opCLOSED", MySqlDbType.VarChar);
                        AddParam(cmd, "?opSTICKY", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLASTPOSTER", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLASTPOST", MySqlDbType.DateTime);
                        AddParam(cmd, "?opLASTPOSTID", MySqlDbType.Int64);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the commit in the finally block
                        // below.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                        try
                        {
                            // One row is taken from each result set, advancing with NextResult.
                            if (ChannelReader.HasRows)
                            {
                                do
                                {
                                    ChannelReader.Read();

                                    // Column 0 gives the forum ID used to load the topic's forum;
                                    // column 1 is skipped and the TopicID argument is used
                                    // instead.
                                    long FORUMID = ChannelReader.GetInt64(0);
                                    string TOPIC_AUTHOR = ChannelReader.GetString(2);
                                    // A NULL creation date becomes 1 January 1000, parsed with the
                                    // invariant culture.
                                    DateTime TOPIC_POSTED_DATE = ChannelReader.IsDBNull(3) ? DateTime.Parse("1/1/1000", System.Globalization.CultureInfo.InvariantCulture) : ChannelReader.GetDateTime(3);
                                    string TOPIC_SUBJECT = ChannelReader.GetString(4);
                                    int TOPIC_VIEW_COUNT = ChannelReader.GetInt32(5);
                                    int TOPIC_REPLY_COUNT = ChannelReader.GetInt32(6);
                                    // "T"/"F" flags decoded by StrToBool.
                                    bool TOPIC_CLOSED = StrToBool(ChannelReader.GetString(7));
                                    bool TOPIC_STICKY = StrToBool(ChannelReader.GetString(8));
                                    string TOPIC_LAST_POST_USERNAME = ChannelReader.GetString(9);
                                    DateTime TOPIC_LAST_POST_DATETIME = ChannelReader.IsDBNull(10) ? DateTime.Parse("1/1/1000", System.Globalization.CultureInfo.InvariantCulture) : ChannelReader.GetDateTime(10);
                                    long TOPIC_LAST_POST_ID = ChannelReader.GetInt64(11);
                                    // Column 12 is the per-row exception ID.
                                    long ExceptionID = ChannelReader.GetInt64(12);

                                    if (ExceptionID != 0)
                                        throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(12)));
                                    else
                                    {
                                        // ForumGet opens its own connection, so it can run while
                                        // this reader is still open; its Forum has a null
                                        // category, and any error from it is rewrapped by the
                                        // catch below.
                                        retval = new Topic(Session, ForumGet(Session, FORUMID), TopicID, TOPIC_AUTHOR, TOPIC_POSTED_DATE, TOPIC_SUBJECT, TOPIC_VIEW_COUNT, TOPIC_REPLY_COUNT, TOPIC_CLOSED, TOPIC_STICKY, TOPIC_LAST_POST_ID, TOPIC_LAST_POST_USERNAME, TOPIC_LAST_POST_DATETIME);
                                    }
                                } while (ChannelReader.NextResult());
                            }

                        }
                        catch (Exception Ex)
                        {
                            // Rewraps as a plain Exception with the same message.
                            throw new Exception(Ex.Message);
                        }
                        finally
                        {
                            // Closed before the commit.
                            ChannelReader.Close();
                        }
                    }
                    finally
                    {
                        // Commit ends the transaction on every path.
                        SqlTran.Commit(); //This is readonly code... justincase clean up
                    }
                }
                catch
                {
                    throw;
                }
                // Reached only on success.
                return retval;
            }
            catch
            {
                throw;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Records a topic view through DNF_TOPIC_INCREMENT_VIEW_COUNT; only the session and topic
        /// ID are sent.
        /// </summary>
        public override void TopicIncrementCount(UserSession Session, Topic topic)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_TOPIC_INCREMENT_VIEW_COUNT";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // topic must not be null.
                    AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as TopicException after rollback.
                    throw new TopicException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Sets or clears a topic's closed flag through DNF_TOPIC_SET_CLOSED.
        /// </summary>
        public override void TopicClosed(UserSession Session, Topic topic, bool Closed)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_TOPIC_SET_CLOSED";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                    // The flag is sent as "T" or "F".
                    AddParam(cmd, "?ipCLOSED", MySqlDbType.VarChar, 1, BoolToStr(Closed));
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged, unlike TopicIncrementCount, which wraps as
                    // TopicException.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Changes a topic's subject through DNF_TOPIC_SET_SUBJECT.
        /// </summary>
        public override void TopicSubject(UserSession Session, Topic topic, string Subject)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_TOPIC_SET_SUBJECT";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                    // Subject limited to 100 characters, the same limit as at creation.
                    AddParam(cmd, "?ipSUBJECT", MySqlDbType.VarChar, 100, Subject);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Sets or clears a topic's sticky flag through DNF_TOPIC_SET_STICKY.
        /// </summary>
        public override void TopicSticky(UserSession Session, Topic topic, bool Sticky)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_TOPIC_SET_STICKY";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                    // The flag is sent as "T" or "F".
                    AddParam(cmd, "?ipSTICKY", MySqlDbType.VarChar, 1, BoolToStr(Sticky));
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Moves a topic to another forum through DNF_TOPIC_MOVE_FORUM; only the two IDs are sent.
        /// </summary>
        public override void TopicMoveForum(UserSession Session, Topic topic, Forum NewForum)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_TOPIC_MOVE_FORUM";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                    // NewForum must not be null.
                    AddParam(cmd, "?ipNEWFORUMID", MySqlDbType.Int64, NewForum.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Deletes a topic by ID through DNF_TOPIC_DELETE.
        /// </summary>
        public override void TopicDelete(UserSession Session, Topic topic)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_TOPIC_DELETE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Only the ID is sent.
                    AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Rewraps as a plain Exception with the same message, dropping the original
                    // type.
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        /// <summary>
        /// Subscribes a user to a topic by calling DNF_TOPIC_USER_SUBSCRIBE with the flag "T";
        /// TopicUnsubscribe calls the same procedure with "F".
        /// </summary>
        public override void TopicSubscribe(UserSession Session, User user, Topic topic)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_TOPIC_USER_SUBSCRIBE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // The user ID comes from the user object, not from the session, so user must
                    // not be null.
                    AddParam(cmd, "?ipUSER", MySqlDbType.Int64, user.ID);
                    AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                    AddParam(cmd, "?ipSUBSCRIBE", MySqlDbType.VarChar, 1, BoolToStr(true));
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Unsubscribes by calling the same procedure as TopicSubscribe with the flag "F".
        /// </summary>
        public override void TopicUnsubscribe(UserSession Session, User user, Topic topic)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_TOPIC_USER_SUBSCRIBE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipUSER", MySqlDbType.Int64, user.ID);
                    AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                    // The only difference from TopicSubscribe is this flag.
                    AddParam(cmd, "?ipSUBSCRIBE", MySqlDbType.VarChar, 1, BoolToStr(false));
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Asks DNF_TOPIC_USER_SUBSCRIBED whether a user follows a topic.
        /// </summary>
        public override bool TopicSubscribed(UserSession Session, User user, Topic topic)
        {
            // False unless the procedure reports "T" and no exception.
            bool retval = false;
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_TOPIC_USER_SUBSCRIBED";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipUSERID", MySqlDbType.Int64, user.ID);
                    AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                    // Read back at index 3 and decoded with StrToBool.
                    AddParam(cmd, "?opSUBSCRIBED", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The answer comes back in ?opSUBSCRIBED and the failure code in ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                        retval = StrToBool((string)cmd.Parameters[3].Value);

                    // A commit ends this read's transaction on success.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }
        #endregion

        #region POST FUNCTIONS

        /// <summary>
        /// Loads one post by ID through DNF_POST_GET; the ID comes from the argument and the other
        /// fields from columns 1 to 14.
        /// </summary>
        public override Post PostGet(UserSession Session, long PostID)
        {
            // Stays null if the procedure returns no rows.
            Post retval = null;

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {
                        string command = "DNF_POST_GET";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        AddParam(cmd, "?ipPOSTID", MySqlDbType.Int64, PostID);
                        AddParam(cmd, "?opPOSTID", MySqlDbType.Int64);
                        AddParam(cmd, "?opUSERID", MySqlDbType.Int64);
                        AddParam(cmd, "?opUSERNAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opMESSAGE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opDATEPOSTED", MySqlDbType.DateTime);
                        AddParam(cmd, "?opLASTEDIT", MySqlDbType.DateTime);
                        AddParam(cmd, "?opLASTEDITUSERID", MySqlDbType.Int64);
                        AddParam(cmd, "?opLASTEDITUSERNAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSERSHOWSIGNATURE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSERSIGNATURE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opIPADDRESS", MySqlDbType.VarChar);
                        AddParam(cmd, "?opTOPICID", MySqlDbType.Int64);
                        AddParam(cmd, "?opUSERSHOWSMILIES", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSERSHOWIMAGES", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSERSHOWBBCODE", MySqlDbType.VarChar);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the rollback in the finally block
                        // below.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                        try
                        {
                            // One row is taken from each result set, advancing with NextResult.
                            if (ChannelReader.HasRows)
                            {
                                do
                                {
                                    ChannelReader.Read();

                                    // Column 0 is skipped because the PostID argument is used.
                                    long POST_USERID = ChannelReader.GetInt64(1);

                                    string POST_USERNAME = ChannelReader.GetString(2);
                                    string POST_MESSAGE = ChannelReader.GetString(3);
                                    // The posting date is read without a null check, so the
                                    // procedure has to return it for every post.
                                    DateTime POST_DATETIME = ChannelReader.GetDateTime(4);

                                    // A post that was never edited comes back with NULLs here: the
                                    // date becomes 1 January 1000, the editor ID 0 and the editor
                                    // name "".
                                    DateTime POST_LASTEDIT = ChannelReader.IsDBNull(5) ? DateTime.Parse("1/1/1000", System.Globalization.CultureInfo.InvariantCulture) : ChannelReader.GetDateTime(5);
                                    long POST_LASTEDIT_USERID = ChannelReader.IsDBNull(6) ? 0 : ChannelReader.GetInt64(6);
                                    string POST_LASTEDIT_USERNAME = ChannelReader.IsDBNull(7) ? "" : ChannelReader.GetString(7);
                                    // "T"/"F" flags are decoded by StrToBool here and in columns
                                    // 12 to 14.
                                    bool POST_SHOWSIGNATURE = StrToBool(ChannelReader.GetString(8));
                                    string POST_SIGNATURE = ChannelReader.GetString(9);
                                    string POST_IPADDRESS = ChannelReader.GetString(10);
                                    long TOPICID = ChannelReader.GetInt64(11);
                                    bool USERSHOWSMILIES = StrToBool(ChannelReader.GetString(12));
                                    bool USERSHOWIMAGES = StrToBool(ChannelReader.GetString(13));
                                    bool USERSHOWBBCODE = StrToBool(ChannelReader.GetString(14));

                                    // Column 15 is the per-row exception ID.
                                    long ExceptionID = ChannelReader.GetInt64(15);

                                    if (ExceptionID != 0)
                                        throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(15)));
                                    else
                                    {
                                        // The post carries the session and its topic ID, but not a
                                        // Topic object.
                                        retval = new Post(Session, PostID, POST_USERID, POST_USERNAME, POST_MESSAGE, POST_DATETIME, POST_LASTEDIT, POST_LASTEDIT_USERID, POST_LASTEDIT_USERNAME, POST_IPADDRESS, TOPICID, POST_SHOWSIGNATURE, POST_SIGNATURE, USERSHOWSMILIES, USERSHOWIMAGES, USERSHOWBBCODE);
                                    }
                                } while (ChannelReader.NextResult());
                            }
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            // Closed before the rollback.
                            ChannelReader.Close();
                        }
                    }
                    finally
                    {
                        // Rollback ends the transaction on every path.
                        SqlTran.Rollback(); //This is readonly code... justincase clean up
                    }
                }
                catch
                {
                    throw;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }

        /// <summary>
        /// Updates a post's message and display flags through DNF_POST_UPD.
        /// </summary>
        public override void PostUpdate(UserSession Session, Post post)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_POST_UPD";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipPOSTID", MySqlDbType.Int64, post.ID);
                    // Message up to 32000 characters, the same limit as PostAdd and TopicCreate.
                    AddParam(cmd, "?ipMESSAGE", MySqlDbType.VarChar, 32000, post.Message);
                    // Flags are sent as "T"/"F" through BoolToStr.
                    AddParam(cmd, "?ipUSERSHOWSMILIES", MySqlDbType.VarChar, 1, BoolToStr(post.ShowSmilies));
                    AddParam(cmd, "?ipUSERSHOWIMAGES", MySqlDbType.VarChar, 1, BoolToStr(post.ShowImgTags));
                    AddParam(cmd, "?ipUSERSHOWBBCODE", MySqlDbType.VarChar, 1, BoolToStr(post.ShowBBCode));
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Every failure is replaced by a plain Exception with the fixed message
                    // "PostUpdateException", so the database's error text does not reach the
                    // caller.
                    throw new Exception("PostUpdateException");

                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Lists a topic's posts through DNF_POSTS_GET, with the same columns as PostGet plus the
        /// post ID in column 0.
        /// </summary>
        public override Posts PostsGet(UserSession Session, Topic topic)
        {
            // Returned empty if the topic has no posts.
            Posts retval = new Posts();
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {
                        string command = "DNF_POSTS_GET";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        // topic must not be null.
                        AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                        AddParam(cmd, "?opPOSTID", MySqlDbType.Int64);
                        AddParam(cmd, "?opUSERID", MySqlDbType.Int64);
                        AddParam(cmd, "?opUSERNAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opMESSAGE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opDATEPOSTED", MySqlDbType.DateTime);
                        AddParam(cmd, "?opLASTEDIT", MySqlDbType.DateTime);
                        AddParam(cmd, "?opLASTEDITUSERID", MySqlDbType.Int64);
                        AddParam(cmd, "?opLASTEDITUSERNAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSERSHOWSIGNATURE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSERSIGNATURE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opIPADDRESS", MySqlDbType.VarChar);
                        AddParam(cmd, "?opTOPICID", MySqlDbType.Int64);
                        AddParam(cmd, "?opUSERSHOWSMILIES", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSERSHOWIMAGES", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSERSHOWBBCODE", MySqlDbType.VarChar);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the rollback in the finally block
                        // below.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                        try
                        {
                            // One row is taken from each result set, advancing with NextResult.
                            if (ChannelReader.HasRows)
                            {
                                do
                                {
                                    ChannelReader.Read();

                                    long POST_ID = ChannelReader.GetInt64(0);
                                    long POST_USERID = ChannelReader.GetInt64(1);
                                    string POST_USERNAME = ChannelReader.GetString(2);
                                    string POST_MESSAGE = ChannelReader.GetString(3);
                                    // Read without a null check, as in PostGet.
                                    DateTime POST_DATETIME = ChannelReader.GetDateTime(4);
                                    // A missing edit gives 1 January 1000, editor ID 0 and editor
                                    // name "".
                                    DateTime POST_LASTEDIT = ChannelReader.IsDBNull(5) ? DateTime.Parse("1/1/1000", System.Globalization.CultureInfo.InvariantCulture) : ChannelReader.GetDateTime(5);
                                    long POST_LASTEDIT_USERID = ChannelReader.IsDBNull(6) ? 0 : ChannelReader.GetInt64(6);

                                    string POST_LASTEDIT_USERNAME = ChannelReader.IsDBNull(7) ? "" : ChannelReader.GetString(7);
                                    bool POST_SHOWSIGNATURE = StrToBool(ChannelReader.GetString(8));
                                    string POST_SIGNATURE = ChannelReader.GetString(9);
                                    string POST_IPADDRESS = ChannelReader.GetString(10);
                                    long TOPICID = ChannelReader.GetInt64(11);
                                    bool USERSHOWSMILIES = StrToBool(ChannelReader.GetString(12));
                                    bool USERSHOWIMAGES = StrToBool(ChannelReader.GetString(13));
                                    bool USERSHOWBBCODE = StrToBool(ChannelReader.GetString(14));
                                    // Column 15 is the per-row exception ID.
                                    long ExceptionID = ChannelReader.GetInt64(15);

                                    if (ExceptionID != 0)
                                        throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(15)));
                                    else
                                    {
                                        // Each post keeps its own ID and the topic ID from its
                                        // row.
                                        Post newpost = new Post(Session, POST_ID, POST_USERID, POST_USERNAME, POST_MESSAGE, POST_DATETIME, POST_LASTEDIT, POST_LASTEDIT_USERID, POST_LASTEDIT_USERNAME, POST_IPADDRESS, TOPICID, POST_SHOWSIGNATURE, POST_SIGNATURE, USERSHOWSMILIES, USERSHOWIMAGES, USERSHOWBBCODE);
                                        retval.Add(newpost);
                                    }
                                } while (ChannelReader.NextResult());
                            }
                        }
                        catch (Exception ex)
                        {
                            // Rewraps as a plain Exception with the same message.
                            throw new Exception(ex.Message);
                        }
                        finally
                        {
                            // Closed before the rollback.
                            ChannelReader.Close();
                        }
                    }
                    finally
                    {
                        // Rollback ends the transaction on every path.
                        SqlTran.Rollback(); //This is readonly code... justincase clean up
                    }
                }
                catch
                {
                    throw;
                }
                // Reached only after a complete read.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Adds a reply to a topic through DNF_POST_ADD; nothing is returned, so callers reload
        /// posts to see it.
        /// </summary>
        public override void PostAdd(UserSession Session, Topic topic, string IPAddress, string message, bool Subscribe, bool ShowSmilies, bool ShowImgTags, bool ShowBBCode)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    // Begun inside the try whose catch wraps as PostException, so a failure to
                    // start is wrapped too.
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {
                        string command = "DNF_POST_ADD";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);
                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        // topic must not be null.
                        AddParam(cmd, "?ipTOPICID", MySqlDbType.Int64, topic.ID);
                        AddParam(cmd, "?ipIPADDRESS", MySqlDbType.VarChar, 15, IPAddress);
                        // Message up to 32000 characters, IP address up to 15.
                        AddParam(cmd, "?ipMESSAGE", MySqlDbType.VarChar, 32000, message);
                        // Subscribe and the three display flags are sent as "T"/"F".
                        AddParam(cmd, "?ipSUBSCRIBE", MySqlDbType.VarChar, 1, BoolToStr(Subscribe));
                        AddParam(cmd, "?ipUSERSHOWSMILIES", MySqlDbType.VarChar, 1, BoolToStr(ShowSmilies));
                        AddParam(cmd, "?ipUSERSHOWIMAGES", MySqlDbType.VarChar, 1, BoolToStr(ShowImgTags));
                        AddParam(cmd, "?ipUSERSHOWBBCODE", MySqlDbType.VarChar, 1, BoolToStr(ShowBBCode));
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);



                        // Failures the procedure detects come back through ?opEXCEPTION.
                        cmd.ExecuteNonQuery();

                        //Returned Parameters
                        if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                            throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                        // Commit only after the exception check has passed.
                        SqlTran.Commit();
                    }
                    catch
                    {
                        // Rollback first, so the outer wrap happens after the transaction is
                        // undone.
                        SqlTran.Rollback();
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    // Wrapped as PostException with the original message.
                    throw new PostException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Deletes a post by ID through DNF_POST_DELETE.
        /// </summary>
        public override void PostDelete(UserSession Session, Post post)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_POST_DELETE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Only the ID is sent.
                    AddParam(cmd, "?ipPOSTID", MySqlDbType.Int64, post.ID);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                MySqlconn.Close();

            }
        }

        #endregion

        #region USER FUNCTIONS

        /// <summary>
        /// Subscribes or unsubscribes a user to a forum through DNF_FORUM_USER_SUBSCRIBE, depending
        /// on the Subscribe flag.
        /// </summary>
        public override void UserSubscribeToForum(UserSession Session, Forum forum, User user, bool Subscribe)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_FORUM_USER_SUBSCRIBE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // user and forum must not be null.
                    AddParam(cmd, "?ipUSERID", MySqlDbType.Int64, user.ID);
                    AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, forum.ID);
                    // The flag is sent as "T" or "F".
                    AddParam(cmd, "?ipSUBSCRIBE", MySqlDbType.VarChar, 1, BoolToStr(Subscribe));
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as UserException after rollback.
                    throw new UserException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Asks DNF_FORUM_USER_SUBSCRIBED whether a user follows a forum.
        /// </summary>
        public override bool UserSubscribedToForum(UserSession Session, User user, Forum forum)
        {
            // Also the result when the procedure refuses with "User does not have rights for
            // task".
            bool retval = false;
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_FORUM_USER_SUBSCRIBED";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipUSERID", MySqlDbType.Int64, user.ID);
                    AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, forum.ID);
                    // Read back at index 3 and decoded with StrToBool.
                    AddParam(cmd, "?opSUBSCRIBED", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // The answer comes back in ?opSUBSCRIBED and the failure code in ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                        retval = StrToBool((string)cmd.Parameters[3].Value);

                    // A commit ends the transaction on success.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // A refusal whose message is exactly "User does not have rights for task"
                    // returns false instead of throwing; any other failure becomes UserException.
                    if (ex.Message == "User does not have rights for task")
                        retval = false;
                    else
                        throw new UserException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }

        /// <summary>
        /// Confirms a user account with a verification code through DNF_USER_VERIFY.
        /// </summary>
        public override void UserVerify(UserSession Session, long UserID, string VerificationCode)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USER_VERIFY";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipUSERID", MySqlDbType.Int64, UserID);
                    // Code limited to 25 characters; a longer one throws and is reported with the
                    // fixed message below.
                    AddParam(cmd, "?ipVERIFICATIONCODE", MySqlDbType.VarChar, 25, VerificationCode);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));


                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Every failure, including a wrong code or a connection error, becomes the
                    // same plain Exception with a fixed user-facing message.
                    throw new Exception("Failed to verify user account.  Please contact the forum's Administrator");
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Loads one user through DNF_USERS_GET, reading the first row only into a User bound to
        /// the session.
        /// </summary>
        public override User UserGet(UserSession Session, long UserID)
        {
            // Stays null if no row comes back.
            User retval = null;
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    // Begun inside the try whose catch maps messages, so a failure here is also
                    // turned into UserException.
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {
                        string command = "DNF_USERS_GET";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        // A UserID of 0 is sent as null instead of the number 0; any other ID is
                        // sent as given.
                        AddParam(cmd, "?ipID", MySqlDbType.Int64, (UserID == 0) ? null : (Object)UserID);
                        AddParam(cmd, "?opBOARDID", MySqlDbType.Int64);
                        AddParam(cmd, "?opID", MySqlDbType.Int64);
                        AddParam(cmd, "?opUSERNAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opPWORD", MySqlDbType.VarChar);
                        AddParam(cmd, "?opEMAIL", MySqlDbType.VarChar);
                        AddParam(cmd, "?opUSER_ACTIVE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opTITLE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opREALNAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opDOB", MySqlDbType.Date);
                        AddParam(cmd, "?opURL", MySqlDbType.VarChar);
                        AddParam(cmd, "?opAVATAR", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLOCATION", MySqlDbType.VarChar);
                        AddParam(cmd, "?opSIGNATURE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opSHOW_SIG", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLANG", MySqlDbType.VarChar);
                        AddParam(cmd, "?opSTYLE", MySqlDbType.VarChar);
                        AddParam(cmd, "?opNUM_POSTS", MySqlDbType.Int32);
                        AddParam(cmd, "?opNUM_TOPICS", MySqlDbType.Int32);
                        AddParam(cmd, "?opLAST_POST", MySqlDbType.DateTime);
                        AddParam(cmd, "?opDATE_REGISTERED", MySqlDbType.DateTime);
                        AddParam(cmd, "?opREGISTRATION_IP", MySqlDbType.VarChar);
                        AddParam(cmd, "?opLAST_VISIT", MySqlDbType.DateTime);
                        AddParam(cmd, "?opADMIN_NOTES", MySqlDbType.VarChar);
                        AddParam(cmd, "?opRANK", MySqlDbType.VarChar);
                        AddParam(cmd, "?opHIDE_ONLINE_STATUS", MySqlDbType.VarChar);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the rollback in the finally block
                        // below.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                        try
                        {
                            // Reads a single row with no NextResult loop, so only the first row is
                            // used.
                            if (ChannelReader.HasRows)
                            {
                                ChannelReader.Read();

                                long BoardID = ChannelReader.GetInt64(0);
                                long USER_ID = ChannelReader.GetInt64(1);
                                string USERNAME = ChannelReader.GetString(2);
                                string PWORD = ChannelReader.GetString(3);
                                string EMAIL = ChannelReader.GetString(4);
                                // Column 5 compared with "T" becomes EMAIL_VISIBLE, and column 13
                                // likewise becomes SHOW_SIGNATURE.
                                bool EMAIL_VISIBLE = ChannelReader.GetString(5) == "T";
                                string TITLE = ChannelReader.GetString(6);
                                string Name = ChannelReader.GetString(7);
                                string URL = ChannelReader.GetString(9);
                                string AVATAR = ChannelReader.GetString(10);
                                string LOCATION = ChannelReader.GetString(11);
                                string SIGNATURE = ChannelReader.GetString(12);
                                bool SHOW_SIGNATURE = ChannelReader.GetString(13) == "T";
                                string LANGUAGE = ChannelReader.GetString(14);
                                string STYLE = ChannelReader.GetString(15);
                                int POSTS = ChannelReader.GetInt32(16);
                                int TOPICS = ChannelReader.GetInt32(17);
                                // Column 23 is the registration IP and column 24 the hide-online
                                // flag in this result set.
                                string REGISTRATION_IP = ChannelReader.GetString(23);
                                bool HIDE_ONLINE_STATUS = ChannelReader.GetString(24) == "T";

                                // NULL dates leave default(DateTime), 1 January 0001.
                                DateTime DATE_REGISTERED = default(DateTime);
                                DateTime LAST_POST = default(DateTime);
                                DateTime LAST_VISIT = default(DateTime);
                                DateTime DOB = default(DateTime);

                                if (!ChannelReader.IsDBNull(8))
                                    DOB = ChannelReader.GetDateTime(8);

                                if (!ChannelReader.IsDBNull(18))
                                    LAST_POST = ChannelReader.GetDateTime(18);

                                if (!ChannelReader.IsDBNull(19))
                                    LAST_VISIT = ChannelReader.GetDateTime(19);

                                string ADMIN_NOTES = ChannelReader.GetString(20);

                                if (!ChannelReader.IsDBNull(21))
                                    DATE_REGISTERED = ChannelReader.GetDateTime(21);

                                string RANK = ChannelReader.GetString(22);
                                // Column 25 is the exception ID.
                                long ExceptionID = ChannelReader.GetInt64(25);

                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(25)));
                                else
                                {
                                    // Built only when that exception ID is 0.
                                    retval = new User(Session, USER_ID, USERNAME, EMAIL, EMAIL_VISIBLE, TITLE,
                                        Name, DOB, URL, AVATAR, LOCATION, SIGNATURE, SHOW_SIGNATURE, LANGUAGE,
                                        STYLE, POSTS, TOPICS, LAST_POST, LAST_VISIT, ADMIN_NOTES, DATE_REGISTERED, RANK,
                                        REGISTRATION_IP, HIDE_ONLINE_STATUS);
                                }
                            }

                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            // Closed before the rollback.
                            ChannelReader.Close();
                        }
                    }
                    finally
                    {
                        // Rollback ends the transaction on every path.
                        SqlTran.Rollback();
                    }
                }
                catch (Exception Ex)
                {
                    // A message containing "Record not found" becomes "Invalid User/User not
                    // found."; other failures become UserException with their own message.
                    if (Ex.Message.IndexOf("Record not found") > -1)
                        throw new UserException("Invalid User/User not found.");
                    else
                        throw new UserException(Ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }

        /// <summary>
        /// Sets a new password through DNF_USER_CHANGE_PASSWORD for the given user, or with a null
        /// user ID when user is null.
        /// </summary>
        public override void UserChangePassword(UserSession Session, User user, string NewPassword)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USER_CHANGE_PASSWORD";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // A null user sends null as the ID rather than throwing; otherwise user.ID is
                    // sent.
                    AddParam(cmd, "?ipUSERID", MySqlDbType.Int64, (user == null) ? null : (Object)user.ID);
                    // New password limited to 100 characters, the same as Login.
                    AddParam(cmd, "?ipNEWPASSWORD", MySqlDbType.VarChar, 100, NewPassword);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as UserException after rollback.
                    throw new UserException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Saves a user's signature and show-signature flag through DNF_USER_UPDATE_SIG. No user ID
        /// is sent, only the session.
        /// </summary>
        public override void UserUpdateSignature(UserSession Session, User user)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USER_UPDATE_SIG";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // The flag is sent as "T"/"F".
                    AddParam(cmd, "?ipSHOWSIGNATURE", MySqlDbType.VarChar, 1, BoolToStr(user.ShowSignature));
                    // Signature limited to 2500 characters.
                    AddParam(cmd, "?ipSIGNATURE", MySqlDbType.VarChar, 2500, user.Signature);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as UserException after rollback.
                    throw new UserException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Registers a user through DNF_USER_CREATE; nothing is returned, and duplicate e-mail or
        /// username errors are reworded for display.
        /// </summary>
        public override void UserCreate(UserSession Session, string UserName, string Email, string RealName, string Location, string URL, string IPAddress)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_USER_CREATE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Username, e-mail, real name and URL up to 100 characters, location up to 30,
                    // IP address up to 15.
                    AddParam(cmd, "?ipUSERNAME", MySqlDbType.VarChar, 100, UserName);
                    AddParam(cmd, "?ipEMAIL", MySqlDbType.VarChar, 100, Email);
                    AddParam(cmd, "?ipREALNAME", MySqlDbType.VarChar, 100, RealName);
                    AddParam(cmd, "?ipLOCATION", MySqlDbType.VarChar, 30, Location);
                    AddParam(cmd, "?ipURL", MySqlDbType.VarChar, 100, URL);
                    AddParam(cmd, "?ipIPADDRESS", MySqlDbType.VarChar, 15, IPAddress);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION; errors raised
                    // during execution arrive as exceptions directly.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback first, before the message is inspected.
                    SqlTran.Rollback();

                    // The e-mail index name is tested first, so a message naming
                    // IDX_DNFBB_USERS_EMAIL gets the e-mail wording even if it also contains
                    // "#23000"; any other message with "#23000" is reported as an existing
                    // username, and the rest keep their own text. Note that the e-mail test uses >
                    // 0, so a message starting with the index name does not match it.
                    if (ex.Message.IndexOf("IDX_DNFBB_USERS_EMAIL") > 0)
                        throw new UserException("This email address has already been used by another member within the forum");
                    else if (ex.Message.IndexOf("#23000") > -1)
                        throw new UserException("Username already exists!!");
                    else throw new UserException(ex.Message);

                }
            }
            finally
            {
                // Closes the connection on every path.
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Changes the session user's name through DNF_USER_CHANGE_USER_NAME; the user is
        /// identified only by the session.
        /// </summary>
        public override void UserChangeUserName(UserSession Session, string NewUserName)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USER_CHANGE_USER_NAME";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // New name limited to 100 characters, as at registration.
                    AddParam(cmd, "?ipUSERNAME", MySqlDbType.VarChar, 100, NewUserName);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();

                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as UserException after rollback.
                    throw new UserException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Saves language and style choices through DNF_USER_CHANGE_DISPLAY for the session user.
        /// </summary>
        public override void UserUpdateDisplayOptions(UserSession Session, User user)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USER_CHANGE_DISPLAY";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Language and style each limited to 25 characters.
                    AddParam(cmd, "?ipLANGUAGE", MySqlDbType.VarChar, 25, user.Language);
                    AddParam(cmd, "?ipSTYLE", MySqlDbType.VarChar, 25, user.Style);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as UserException after rollback.
                    throw new UserException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Saves profile fields through DNF_USER_CHANGE_GENERAL for the session user; the user
        /// object only supplies values.
        /// </summary>
        public override void UserUpdateGeneralOptions(UserSession Session, User user)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USER_CHANGE_GENERAL";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // E-mail, URL and avatar up to 100 characters, real name up to 40, location up
                    // to 30.
                    AddParam(cmd, "?ipEMAIL", MySqlDbType.VarChar, 100, user.EMail);
                    AddParam(cmd, "?ipREALNAME", MySqlDbType.VarChar, 40, user.Name);
                    // DOB is sent as a Date, so any time of day on it is not meant to be kept.
                    AddParam(cmd, "?ipDATEOFBIRTH", MySqlDbType.Date, user.DOB);
                    AddParam(cmd, "?ipURL", MySqlDbType.VarChar, 100, user.URL);
                    AddParam(cmd, "?ipAVATAR", MySqlDbType.VarChar, 100, user.Avatar);
                    AddParam(cmd, "?ipLOCATION", MySqlDbType.VarChar, 30, user.Location);
                    // The hide-online flag is sent as "T"/"F".
                    AddParam(cmd, "?ipHIDE_ONLINE_STATUS", MySqlDbType.VarChar, 1, BoolToStr(user.HideOnlineStatus));
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Wrapped as UserException after rollback.
                    throw new UserException(ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        /// <summary>
        /// Marks the session's user as online through DNF_USER_ONLINE.
        /// </summary>
        public override void UserUpdateOnlineStatus(UserSession Session)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USER_ONLINE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // The exception ID is the only output.
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));

                    // Commit only after the exception check has passed.
                    SqlTran.Commit();
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;

                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        #endregion

        #region SEARCH FUNCTIONS

        /// <summary>
        /// Searches users through DNF_USERS_SEARCH, sorted by the given criterion and limited to
        /// Count, returning User objects bound to the session.
        /// </summary>
        public override Users UserSearch(UserSession Session, string Text, bool Ascending, UserSearchCriteria SortBy, int Count)
        {
            // Returned empty if nothing matches, and also when the open-reader message below is
            // caught.
            Users retval = new Users(Session);

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    // Begun inside the try whose catch maps messages.
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);

                    string command = "DNF_USERS_SEARCH";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, Session.SessionID);
                    // Search text limited to 100 characters; the session ID just above goes
                    // through the overload without a length check.
                    AddParam(cmd, "?ipSEARCHTEXT", MySqlDbType.VarChar, 100, Text);
                    // Sort direction is sent as "T" for ascending and "F" for descending.
                    AddParam(cmd, "?ipASCENDING", MySqlDbType.VarChar, 1, BoolToStr(Ascending));
                    // The sort criterion is sent as the enum's underlying Int32 value.
                    AddParam(cmd, "?ipSORTBY", MySqlDbType.Int32, (int)SortBy);
                    AddParam(cmd, "?ipCOUNT", MySqlDbType.Int32, Count);
                    AddParam(cmd, "?opBOARDID", MySqlDbType.Int64);
                    AddParam(cmd, "?opID", MySqlDbType.Int64);
                    AddParam(cmd, "?opUSERNAME", MySqlDbType.VarChar);
                    AddParam(cmd, "?opPWORD", MySqlDbType.VarChar);
                    AddParam(cmd, "?opEMAIL", MySqlDbType.VarChar);
                    AddParam(cmd, "?opUSER_ACTIVE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opTITLE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opREALNAME", MySqlDbType.VarChar);
                    AddParam(cmd, "?opDOB", MySqlDbType.Date);
                    AddParam(cmd, "?opURL", MySqlDbType.VarChar);
                    AddParam(cmd, "?opAVATAR", MySqlDbType.VarChar);
                    AddParam(cmd, "?opLOCATION", MySqlDbType.VarChar);
                    AddParam(cmd, "?opSIGNATURE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opSHOW_SIG", MySqlDbType.VarChar);
                    AddParam(cmd, "?opLANG", MySqlDbType.VarChar);
                    AddParam(cmd, "?opSTYLE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opNUM_POSTS", MySqlDbType.Int32);
                    AddParam(cmd, "?opNUM_TOPICS", MySqlDbType.Int32);
                    AddParam(cmd, "?opLAST_POST", MySqlDbType.DateTime);
                    AddParam(cmd, "?opDATE_REGISTERED", MySqlDbType.DateTime);
                    AddParam(cmd, "?opREGISTRATION_IP", MySqlDbType.VarChar);
                    AddParam(cmd, "?opLAST_VISIT", MySqlDbType.DateTime);
                    AddParam(cmd, "?opADMIN_NOTES", MySqlDbType.VarChar);
                    AddParam(cmd, "?opHIDE_ONLINE_STATUS", MySqlDbType.VarChar);
                    AddParam(cmd, "?opRANK", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // Opened inside the mapping try, so errors while opening the reader also go
                    // through the message checks below.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    try
                    {
                        // One row is taken from each result set, advancing with NextResult.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                long BoardID = ChannelReader.GetInt64(0);
                                long USER_ID = ChannelReader.GetInt64(1);
                                string USERNAME = ChannelReader.GetString(2);
                                // Column 3 is skipped; columns 5 and 13 are compared with "T".
                                string EMAIL = ChannelReader.GetString(4);
                                bool EMAIL_VISIBLE = ChannelReader.GetString(5) == "T";
                                string TITLE = ChannelReader.GetString(6);
                                string Name = ChannelReader.GetString(7);
                                string URL = ChannelReader.GetString(9);
                                string AVATAR = ChannelReader.GetString(10);
                                string LOCATION = ChannelReader.GetString(11);
                                string SIGNATURE = ChannelReader.GetString(12);
                                bool SHOW_SIGNATURE = ChannelReader.GetString(13) == "T";
                                string LANGUAGE = ChannelReader.GetString(14);
                                string STYLE = ChannelReader.GetString(15);
                                int POSTS = ChannelReader.GetInt32(16);
                                int TOPICS = ChannelReader.GetInt32(17);
                                // In this result set column 24 is read as the registration IP and
                                // column 23 as the hide-online flag.
                                string REGISTRATION_IP = ChannelReader.GetString(24);
                                bool HIDE_ONLINE_STATUS = ChannelReader.GetString(23) == "T";

                                // NULL dates leave default(DateTime), 1 January 0001.
                                DateTime DATE_REGISTERED = default(DateTime);
                                DateTime LAST_POST = default(DateTime);
                                DateTime LAST_VISIT = default(DateTime);
                                DateTime DOB = default(DateTime);

                                if (!ChannelReader.IsDBNull(8))
                                    DOB = ChannelReader.GetDateTime(8);

                                if (!ChannelReader.IsDBNull(18))
                                    LAST_POST = ChannelReader.GetDateTime(18);

                                if (!ChannelReader.IsDBNull(19))
                                    LAST_VISIT = ChannelReader.GetDateTime(19);

                                string ADMIN_NOTES = ChannelReader.GetString(20);

                                if (!ChannelReader.IsDBNull(21))
                                    DATE_REGISTERED = ChannelReader.GetDateTime(21);

                                string RANK = ChannelReader.GetString(22);
                                // Column 25 is the per-row exception ID.
                                long ExceptionID = ChannelReader.GetInt64(25);

                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(25)));
                                else
                                {
                                    // Built only when that exception ID is 0.
                                    User newUSER = new User(Session, USER_ID, USERNAME, EMAIL, EMAIL_VISIBLE, TITLE, 
                                        Name, DOB, URL, AVATAR, LOCATION, SIGNATURE, SHOW_SIGNATURE, LANGUAGE, STYLE, POSTS, 
                                        TOPICS, LAST_POST, LAST_VISIT, ADMIN_NOTES, DATE_REGISTERED, RANK, REGISTRATION_IP,
                                        HIDE_ONLINE_STATUS);
                                    retval.Add(newUSER);
                                }
                            } while (ChannelReader.NextResult());
                        }
                    }
                    finally
                    {
                        // Closed on both paths before the mapping catch runs.
                        ChannelReader.Close();
                    }
                }
                catch (Exception Ex)
                {
                    // A message containing "Record not found" becomes "Invalid User/User not
                    // found.".
                    if (Ex.Message.IndexOf("Record not found") > -1)
                        throw new UserException("Invalid User/User not found.");
                    // A message containing the open-DataReader text is not rethrown: the method
                    // returns whatever users were already collected. Any other message becomes
                    // UserException.
                    if (Ex.Message.IndexOf("There is already an open DataReader associated with this Connection which must be closed first.") <= -1)
                        throw new UserException(Ex.Message);
                }
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }

        /// <summary>
        /// Lists the groups the session's user belongs to through DNF_USER_USERGROUPS_GET, with the
        /// same column layout as the admin group lists.
        /// </summary>
        public override UserGroups UserUserGroupsGet(UserSession Session)
        {
            // Returned empty if the user belongs to no group.
            UserGroups retval = new UserGroups();

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_USER_USERGROUPS_GET";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?opBOARDID", MySqlDbType.Int64);
                    AddParam(cmd, "?opID", MySqlDbType.Int64);
                    AddParam(cmd, "?opTITLE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opGROUP_TYPE", MySqlDbType.Int16);
                    AddParam(cmd, "?opGROUP_ACTIVE", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The reader has to be closed before the rollback below.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    try
                    {
                        // One row is taken from each result set, advancing with NextResult.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                // Column 5 is the per-row exception ID, checked before the data
                                // columns.
                                long ExceptionID = ChannelReader.GetInt64(5);

                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                                else
                                {
                                    // Column 3 is read as Int32 and cast to UserGroupType; column
                                    // 4 compared with "T" gives Active.
                                    UserGroup LoadUserGroup = new UserGroup(ChannelReader.GetInt64(0), ChannelReader.GetInt64(1), ChannelReader.GetString(2), ChannelReader.GetString(4) == "T", (UserGroupType)ChannelReader.GetInt32(3));
                                    retval.Add(LoadUserGroup);
                                }
                            } while (ChannelReader.NextResult());
                        }

                    }
                    finally
                    {
                        // Closed on both paths before the transaction is ended.
                        ChannelReader.Close();
                    }
                    // Rollback on the success path.
                    SqlTran.Rollback(); //This is readonly code... justincase clean up
                }
                catch (Exception ex)
                {
                    SqlTran.Rollback();
                    // Failures are wrapped as AdminException even though this is a user-facing
                    // call.
                    throw new AdminException(ex.Message);
                }
                // Reached only after a complete read.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Lists forums linked to the session's user through DNF_USER_FORUMS_GET, using the same
        /// columns as AdminForumsGet.
        /// </summary>
        public override Forums UserForumsGet(UserSession Session)
        {
            // Returned empty if there are no rows.
            Forums retval = new Forums();

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                    try
                    {

                        string command = "DNF_USER_FORUMS_GET";
                        MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                        PrepareCommand(cmd);

                        // Set up input and output parameters
                        AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                        AddParam(cmd, "?opFORUMID", MySqlDbType.Int64);
                        AddParam(cmd, "?opNAME", MySqlDbType.VarChar);
                        AddParam(cmd, "?opURL", MySqlDbType.VarChar);
                        AddParam(cmd, "?opDESCRIPTION", MySqlDbType.VarChar);
                        AddParam(cmd, "?opPOSITION", MySqlDbType.Int32);
                        AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                        MySqlDataReader ChannelReader;
                        // The reader has to be closed before the rollback in the finally block
                        // below.
                        ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                        try
                        {
                            // One row is taken from each result set, advancing with NextResult.
                            if (ChannelReader.HasRows)
                            {
                                do
                                {
                                    ChannelReader.Read();

                                    long FORUM_ID = ChannelReader.GetInt64(0);
                                    string FORUM_NAME = ChannelReader.GetString(1);
                                    // Column 3 is the description and column 2 the URL, as in
                                    // AdminForumsGet.
                                    string FORUM_DESCRIPTION = ChannelReader.GetString(3);
                                    string FORUM_URL = ChannelReader.GetString(2);
                                    // Counts and last-post details are not in this result set;
                                    // fixed values fill those arguments.
                                    int FORUM_NUM_TOPICS = 0;
                                    int FORUM_NUM_POSTS = 0;
                                    long FORUM_LAST_POSTER_ID = 0;
                                    string FORUM_LAST_POSTER_NAME = string.Empty;
                                    DateTime FORUM_LAST_POST = DateTime.Now;
                                    int FORUM_POSITION = ChannelReader.GetInt32(4);
                                    // Column 5 is the per-row exception ID.
                                    long ExceptionID = ChannelReader.GetInt64(5);

                                    if (ExceptionID != 0)
                                        throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(5)));
                                    else
                                    {
                                        // Category is passed as null.
                                        Forum LoadForum = new Forum(Session, FORUM_ID, FORUM_NAME, FORUM_DESCRIPTION, FORUM_URL, FORUM_NUM_TOPICS, FORUM_NUM_POSTS, FORUM_LAST_POSTER_ID, FORUM_LAST_POSTER_NAME, FORUM_LAST_POST, FORUM_POSITION, null);
                                        retval.Add(LoadForum);
                                    }
                                } while (ChannelReader.NextResult());
                            }

                        }
                        finally
                        {
                            // Closed before the rollback.
                            ChannelReader.Close();
                        }
                    }
                    finally
                    {
                        // Rollback ends the transaction on every path.
                        SqlTran.Rollback(); //This is readonly code... justincase clean up
                    }
                }
                catch
                {
                    throw;
                }
                // Reached only after a complete read.
                return retval;
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        #endregion

        #region STATISTICS FUNCTIONS

        /// <summary>
        /// Fills five board-wide figures from DNF_STATS_GENERAL through out parameters; on failure
        /// it throws, so callers never see unassigned values.
        /// </summary>
        public override void StatisticsBoard(UserSession Session, out string LatestUser, out long LatestUserID, out long TotalUsers, out long TopicCount, out long PostCount)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_STATS_GENERAL";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Outputs sit at indices 1 to 5 in this order, which the assignments below
                    // rely on.
                    AddParam(cmd, "?opLATESTUSER", MySqlDbType.VarChar);
                    AddParam(cmd, "?opLATESTUSERID", MySqlDbType.Int64);
                    AddParam(cmd, "?opTOTALUSERS", MySqlDbType.Int64);
                    AddParam(cmd, "?opTOPICS", MySqlDbType.Int64);
                    AddParam(cmd, "?opPOSTS", MySqlDbType.Int64);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                    {
                        // Index 1 is the latest user's name; the string cast throws if the
                        // procedure leaves it NULL.
                        LatestUser = (string)cmd.Parameters[1].Value;
                        // Indices 2 to 5 are cast to long, so each has to be non-NULL, for example
                        // 0 on an empty board rather than NULL.
                        LatestUserID = (long)cmd.Parameters[2].Value;
                        TotalUsers = (long)cmd.Parameters[3].Value;
                        TopicCount = (long)cmd.Parameters[4].Value;
                        PostCount = (long)cmd.Parameters[5].Value;

                        // Commit after all five values are read.
                        SqlTran.Commit();
                    }
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }

        /// <summary>
        /// Fills online counts and the record attendance from DNF_STATS_ONLINE through out
        /// parameters, using the same index-based reads as StatisticsBoard.
        /// </summary>
        public override void StatisticsOnlineUsers(UserSession Session, out long RegisteredUsers, out long Guests, out long Administrators, out long Moderators, out long MaxUsers, out DateTime MaxUsersDateTime)
        {
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {

                    string command = "DNF_STATS_ONLINE";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // Outputs sit at indices 1 to 6 in this order.
                    AddParam(cmd, "?opUSERS", MySqlDbType.Int64);
                    AddParam(cmd, "?opGUESTS", MySqlDbType.Int64);
                    AddParam(cmd, "?opADMINS", MySqlDbType.Int64);
                    AddParam(cmd, "?opMODERATORS", MySqlDbType.Int64);
                    AddParam(cmd, "?opMOSTUSERSONLINE", MySqlDbType.Int64);
                    AddParam(cmd, "?opMOSTUSERSDATETIME", MySqlDbType.DateTime);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    // Failures the procedure detects come back through ?opEXCEPTION.
                    cmd.ExecuteNonQuery();

                    //Returned Parameters
                    if ((long)cmd.Parameters[_ExceptionParamName].Value != 0)
                        throw new MySqlDBException(GetExceptionMsg((long)cmd.Parameters[_ExceptionParamName].Value));
                    else
                    {
                        // Indices 1 to 5 are cast to long and must not be NULL.
                        RegisteredUsers = (long)cmd.Parameters[1].Value;
                        Guests = (long)cmd.Parameters[2].Value;
                        Administrators = (long)cmd.Parameters[3].Value;
                        Moderators = (long)cmd.Parameters[4].Value;
                        MaxUsers = (long)cmd.Parameters[5].Value;
                        // Index 6 is cast to DateTime, so a board with no recorded peak still
                        // needs a date here.
                        MaxUsersDateTime = (DateTime)cmd.Parameters[6].Value;
                        // Commit after all six values are read.
                        SqlTran.Commit();
                    }
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
        }


        #endregion

        #region FEED FUNCTIONS

        /// <summary>
        /// Builds RSS items for one forum through DNF_FEEDS_RSS, asking for ItemCount items; each
        /// row gives topic ID, subject, post ID, message, date, poster name and exception ID in
        /// columns 0 to 6.
        /// </summary>
        public override Feeds FeedRSS(UserSession Session, long ForumID, int ItemCount)
        {
            // Returned empty if there are no rows.
            Feeds retval = new Feeds();
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_FEEDS_RSS";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, ForumID);
                    // ItemCount is sent as given; limiting the number of items is left to the
                    // procedure.
                    AddParam(cmd, "?ipITEMCOUNT", MySqlDbType.Int32, ItemCount);
                    AddParam(cmd, "?opTOPICID", MySqlDbType.Int64);
                    AddParam(cmd, "?opTOPICSUBJECT", MySqlDbType.VarChar);
                    AddParam(cmd, "?opPOSTID", MySqlDbType.Int64);
                    AddParam(cmd, "?opPOSTMESSAGE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opDATEPOSTED", MySqlDbType.DateTime);
                    AddParam(cmd, "?opPOSTERNAME", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The open reader is released when the connection closes in the finally block.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    // One row is taken from each result set, advancing with NextResult.
                    if (ChannelReader.HasRows)
                    {
                        do
                        {
                            ChannelReader.Read();

                            // Column 6 is checked first, so a reported failure throws before any
                            // data column is read.
                            long ExceptionID = ChannelReader.GetInt64(6);
                            if (ExceptionID != 0)
                                throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                            else
                            {
                                long TopicID = ChannelReader.GetInt64(0);
                                string Subject = ChannelReader.GetString(1);
                                long PostID = ChannelReader.GetInt64(2);
                                string Message = ChannelReader.GetString(3);
                                // The posting date is read without a null check.
                                DateTime DatePosted = ChannelReader.GetDateTime(4);
                                string PosterName = ChannelReader.GetString(5);
                                // Each item carries the session along with the six data columns.
                                Feed newFeed = new Feed(Session, TopicID, Subject, PostID, Message, DatePosted, PosterName);
                                retval.Add(newFeed);
                            }
                        } while (ChannelReader.NextResult());
                    }
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }

        /// <summary>
        /// Category-wide version of FeedRSS using DNF_FEEDS_RSS_CATEGORY, with the same column
        /// layout.
        /// </summary>
        public override Feeds FeedRSSCategory(UserSession Session, long CategoryID, int ItemCount)
        {
            // Returned empty if there are no rows.
            Feeds retval = new Feeds();
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_FEEDS_RSS_CATEGORY";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // The category ID replaces FeedRSS's forum ID; everything else matches.
                    AddParam(cmd, "?ipCATEGORYID", MySqlDbType.Int64, CategoryID);
                    AddParam(cmd, "?ipITEMCOUNT", MySqlDbType.Int32, ItemCount);
                    AddParam(cmd, "?opTOPICID", MySqlDbType.Int64);
                    AddParam(cmd, "?opTOPICSUBJECT", MySqlDbType.VarChar);
                    AddParam(cmd, "?opPOSTID", MySqlDbType.Int64);
                    AddParam(cmd, "?opPOSTMESSAGE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opDATEPOSTED", MySqlDbType.DateTime);
                    AddParam(cmd, "?opPOSTERNAME", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The open reader is released when the connection closes.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    // One row is taken from each result set, advancing with NextResult.
                    if (ChannelReader.HasRows)
                    {
                        do
                        {
                            ChannelReader.Read();
                            // Column 6 is checked first, as in FeedRSS.
                            long ExceptionID = ChannelReader.GetInt64(6);
                            
                            if (ExceptionID != 0)
                                throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                            else
                            {
                                long TopicID = ChannelReader.GetInt64(0);
                                string Subject = ChannelReader.GetString(1);
                                long PostID = ChannelReader.GetInt64(2);
                                string Message = ChannelReader.GetString(3);
                                DateTime DatePosted = ChannelReader.GetDateTime(4);
                                string PosterName = ChannelReader.GetString(5);
                                // Built from columns 0 to 5.
                                Feed newFeed = new Feed(Session, TopicID, Subject, PostID, Message, DatePosted, PosterName);
                                retval.Add(newFeed);
                            }
                        } while (ChannelReader.NextResult());
                    }
                }
                catch
                {
                    SqlTran.Rollback();
                    // Rethrown unchanged after rollback.
                    throw;
                }
            }
            finally
            {

                MySqlconn.Close();
            }

            // Returned after the connection has been closed.
            return retval;
        }

        /// <summary>
        /// Lists online users for a feed through DNF_FEEDS_ONLINE_USERS; columns are user name,
        /// user ID and exception ID.
        /// </summary>
        public override Feeds FeedOnlineUsers(UserSession Session)
        {
            // Returned empty if nobody is online.
            Feeds retval = new Feeds();
            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                try
                {
                    string command = "DNF_FEEDS_ONLINE_USERS";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    AddParam(cmd, "?opUSERNAME", MySqlDbType.VarChar);
                    AddParam(cmd, "?opUSERID", MySqlDbType.Int64);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The open reader is released when the connection closes.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    // One row is taken from each result set, advancing with NextResult.
                    if (ChannelReader.HasRows)
                    {
                        do
                        {
                            ChannelReader.Read();

                            // Column 2 is the per-row exception ID.
                            long ExceptionID = ChannelReader.GetInt64(2);
                            if (ExceptionID != 0)
                                throw new MySqlDBException(GetExceptionMsg(ExceptionID));
                            else
                            {
                                // Column 1 is the ID and column 0 the name, the reverse of the
                                // output declaration order.
                                long UserID = ChannelReader.GetInt64(1);
                                string UserName = ChannelReader.GetString(0);
                                // Uses the two-value Feed constructor, unlike the RSS methods.
                                Feed newFeed = new Feed(Session, UserID, UserName);
                                retval.Add(newFeed);
                            }
                        } while (ChannelReader.NextResult());
                    }
                }
                catch
                {
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }

        /// <summary>
        /// Runs a post search through DNF_SEARCH, turning empty inputs into nulls, and returns
        /// matching posts with the same fields as PostsGet.
        /// </summary>
        public override Posts DoSearch(UserSession Session, string Text, string Author, Forum forum, int Type, int SortBy, bool Ascending, DateTime FromDateTime, int ResultType, int Count)
        {
            // Returned empty if nothing matches.
            Posts retval = new Posts();

            MySqlConnection MySqlconn = new MySqlConnection(_ConnString);
            MySqlconn.Open();
            try
            {
                try
                {
                    // Begun inside the try, so a failure to start reaches the bare rethrow below
                    // and the connection still closes.
                    MySqlTransaction SqlTran = MySqlconn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);

                    string command = "DNF_SEARCH";
                    MySqlCommand cmd = new MySqlCommand(command, MySqlconn, SqlTran);
                    PrepareCommand(cmd);

                    // Set up input and output parameters
                    AddParam(cmd, "?ipSESSION", MySqlDbType.VarChar, 50, Session.SessionID);
                    // An empty Text is sent as null; any other text, up to 100 characters, is sent
                    // as is. A null Text passes the check too and is also sent as null.
                    AddParam(cmd, "?ipSEARCHTEXT", MySqlDbType.VarChar, 100, Text == string.Empty ? null : (Object)Text);
                    // Author is sent as given, up to 100 characters.
                    AddParam(cmd, "?ipAUTHOR", MySqlDbType.VarChar, 100, Author);
                    // A null forum sends null instead of an ID.
                    AddParam(cmd, "?ipFORUMID", MySqlDbType.Int64, forum == null ? null : (Object)forum.ID);
                    AddParam(cmd, "?ipSEARCHTYPE", MySqlDbType.Int32, Type);
                    AddParam(cmd, "?ipSORTBY", MySqlDbType.Int32, SortBy);
                    AddParam(cmd, "?ipASCENDING", MySqlDbType.VarChar, 1, BoolToStr(Ascending));
                    // A date whose year is 1000, such as the 1 January 1000 the reads above
                    // produce for missing dates, is sent as null; any other date is sent as the
                    // lower bound.
                    AddParam(cmd, "?ipPOSTSAFTER", MySqlDbType.DateTime, FromDateTime.Year == 1000 ? null : (Object)FromDateTime);
                    AddParam(cmd, "?ipRESULTTYPE", MySqlDbType.Int32, ResultType);
                    // Type, SortBy, ResultType and Count are sent as plain Int32 values without
                    // checks.
                    AddParam(cmd, "?ipCOUNT", MySqlDbType.Int32, Count);
                    AddParam(cmd, "?opPOSTID", MySqlDbType.Int64);
                    AddParam(cmd, "?opUSERID", MySqlDbType.Int64);
                    AddParam(cmd, "?opUSERNAME", MySqlDbType.VarChar);
                    AddParam(cmd, "?opMESSAGE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opDATEPOSTED", MySqlDbType.DateTime);
                    AddParam(cmd, "?opLASTEDIT", MySqlDbType.DateTime);
                    AddParam(cmd, "?opLASTEDITUSERID", MySqlDbType.Int64);
                    AddParam(cmd, "?opLASTEDITUSERNAME", MySqlDbType.VarChar);
                    AddParam(cmd, "?opUSERSHOWSIGNATURE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opUSERSIGNATURE", MySqlDbType.VarChar);
                    AddParam(cmd, "?opIPADDRESS", MySqlDbType.VarChar);
                    AddParam(cmd, "?opTOPICID", MySqlDbType.Int64);
                    AddParam(cmd, "?opTOPICSUBJECT", MySqlDbType.VarChar);
                    AddParam(cmd, "?opUSERSHOWSMILIES", MySqlDbType.VarChar);
                    AddParam(cmd, "?opUSERSHOWIMAGES", MySqlDbType.VarChar);
                    AddParam(cmd, "?opUSERSHOWBBCODE", MySqlDbType.VarChar);
                    AddParam(cmd, _ExceptionParamName, MySqlDbType.Int64);

                    MySqlDataReader ChannelReader;
                    // The reader has to be closed before the connection is reused.
                    ChannelReader = cmd.ExecuteReader(CommandBehavior.Default);

                    try
                    {
                        // One row is taken from each result set, advancing with NextResult.
                        if (ChannelReader.HasRows)
                        {
                            do
                            {
                                ChannelReader.Read();

                                long POST_ID = ChannelReader.GetInt64(0);
                                long POST_USERID = ChannelReader.GetInt64(1);
                                string POST_USERNAME = ChannelReader.GetString(2);
                                string POST_MESSAGE = ChannelReader.GetString(3);
                                // The posting date is read without a null check.
                                DateTime POST_DATETIME = ChannelReader.GetDateTime(4);
                                // A missing edit gives 1 January 1000, editor ID 0 and editor name
                                // "".
                                DateTime POST_LASTEDIT = ChannelReader.IsDBNull(5) ? DateTime.Parse("1/1/1000") : ChannelReader.GetDateTime(5);
                                long POST_LASTEDIT_USERID = ChannelReader.IsDBNull(6) ? 0 : ChannelReader.GetInt64(6);
                                string POST_LASTEDIT_USERNAME = ChannelReader.IsDBNull(7) ? "" : ChannelReader.GetString(7);
                                bool POST_SHOWSIGNATURE = StrToBool(ChannelReader.GetString(8));
                                string POST_SIGNATURE = ChannelReader.GetString(9);
                                string POST_IPADDRESS = ChannelReader.GetString(10);
                                long TOPICID = ChannelReader.GetInt64(11);
                                // Column 12 is skipped; the three display flags come from columns
                                // 13 to 15.
                                bool USERSHOWSMILIES = StrToBool(ChannelReader.GetString(13));
                                bool USERSHOWIMAGES = StrToBool(ChannelReader.GetString(14));
                                bool USERSHOWBBCODE = StrToBool(ChannelReader.GetString(15));

                                // Column 16 is the per-row exception ID.
                                long ExceptionID = ChannelReader.GetInt64(16);

                                if (ExceptionID != 0)
                                    throw new MySqlDBException(GetExceptionMsg(ChannelReader.GetInt64(16)));
                                else
                                {
                                    // Built from this row only; each post keeps its own topic ID.
                                    Post newpost = new Post(Session, POST_ID, POST_USERID, POST_USERNAME, POST_MESSAGE, POST_DATETIME, POST_LASTEDIT, POST_LASTEDIT_USERID, POST_LASTEDIT_USERNAME, POST_IPADDRESS, TOPICID, POST_SHOWSIGNATURE, POST_SIGNATURE, USERSHOWSMILIES, USERSHOWIMAGES, USERSHOWBBCODE);
                                    retval.Add(newpost);
                                }
                            } while (ChannelReader.NextResult());
                        }
                    }
                    finally
                    {
                        // Closed on both paths.
                        ChannelReader.Close();
                    }
                }
                catch
                {
                    throw;
                }
            }
            finally
            {
                MySqlconn.Close();
            }
            // Returned after the connection has been closed.
            return retval;
        }

        #endregion
    }
}
