-- SyleLix seed data (loaded after 01_tables.sql): exception messages, board 1 and its settings,
-- every task of SyleLix.Library.Enums.Task, the guest and admin users (admin/admin),
-- groups Guests / Members / Administrators with their tasks, Members as default group, one rank.
-- Passwords are stored as SHA2(password, 256) hex, as DNF_FN_PASSWORD_HASH computes them.

-- Exception ids answered by the procedures; ERROR is the exact text the C# matches / shows.
INSERT INTO DNFBB_EXCEPTIONS (ID, ID_DESC, ERROR, COMMENTS) VALUES
  (1,  'INVALID_SESSION',      'Invalid Session ID', 'Session unknown, ended or logged out'),
  (2,  'NO_RIGHTS',            'User does not have rights for task', 'None of the user''s active groups has the task'),
  (3,  'INVALID_TASK',         'Invalid TaksID', 'Task id not in DNFBB_TASKS (spelling kept as the C# matches it)'),
  (4,  'USER_BANNED',          'User is banned', ''),
  (5,  'USER_NOT_FOUND',       'Record not found in Table DNFBB_USERS', ''),
  (6,  'RANK_EXISTS',          'Failed to create rank as a rank already exists for that many posts', ''),
  (7,  'INVALID_LOGIN',        'Invalid username or password', 'DNF_LOGIN with an unknown user or wrong password'),
  (8,  'USERNAME_EXISTS',      'Username already exists', ''),
  (9,  'TOPIC_CLOSED',         'Topic is closed', 'A closed topic takes no replies'),
  (10, 'RECORD_NOT_FOUND',     'Record not found', 'Generic: the row asked for does not exist'),
  (11, 'INVALID_BOARD',        'Invalid Board ID', ''),
  (12, 'INVALID_VERIFICATION', 'Invalid verification code', ''),
  (13, 'EMAIL_EXISTS',         'This email address has already been used by another member within the forum', ''),
  (14, 'SPECIAL_GROUP',        'Special user groups can not be deleted', ''),
  (15, 'GUEST_USER',           'The guest user can not do this', ''),
  (16, 'INVALID_PARAMETER',    'Invalid parameter', 'A required value is missing or out of range');

INSERT INTO DNFBB_BOARD (ID, NAME, GUEST_USER_ID, CREATED) VALUES (1, 'SyleLix', 1, NOW());
INSERT INTO DNFBB_BOARD_STATS (BOARD_ID, MOST_USERS_ONLINE, MOST_USERS_DATETIME) VALUES (1, 0, NOW());

INSERT INTO DNFBB_SETTINGS (BOARD_ID, PSSECTION, PSKEY, PSVALUE) VALUES
  (1, 'Board', 'Title', 'SyleLix'),
  (1, 'Board', 'Login Days', '30'),
  (1, 'Board', 'Use Internal Cache', 'F'),
  (1, 'Board', 'Show Smilies in Title', 'T'),
  (1, 'Board', 'Require Post Validation', 'F'),
  (1, 'Board', 'Allow User Avatars', 'T'),
  (1, 'Board', 'Show Announcement', 'F'),
  (1, 'Board', 'Show Global Announcement', 'F'),
  (1, 'Board', 'Global Announcement', ''),
  (1, 'Board', 'UserNameCookie', 'SyleLixUser'),
  (1, 'Board', 'PasswordCookie', 'SyleLixPass'),
  (1, 'Board', 'Feed Type', 'RSS'),
  (1, 'Board', 'Show Board Level Feed', 'T'),
  (1, 'Board', 'Show Category Level Feeds', 'T'),
  (1, 'Board', 'Show Forum Level Feeds', 'T'),
  (1, 'Board', 'Include Full Message In Feed', 'F'),
  (1, 'Board', 'Maximum Feed Fragment Length', '200'),
  (1, 'Board', 'Maximum Feed Items', '10'),
  (1, 'Board', 'Web Master Email', 'admin@example.com');

-- Tasks: ids and names of the Task enum
INSERT INTO DNFBB_TASKS (ID, NAME, DESCRIPTION) VALUES
  (1000001, 'UserHasAdminRights', 'User Has Admin Rights'),
  (1000002, 'UpdateSettings', 'Update Settings'),
  (1000003, 'CreateCategory', 'Create Category'),
  (1000004, 'ModifyCategory', 'Modify Category'),
  (1000005, 'DeleteCategory', 'Delete Category'),
  (1000006, 'UpdateCategoryPermissions', 'Update Category Permissions'),
  (1000007, 'CreateForum', 'Create Forum'),
  (1000008, 'AlterForum', 'Alter Forum'),
  (1000009, 'DeleteForum', 'Delete Forum'),
  (1000010, 'UpdateForumPermissions', 'Update Forum Permissions'),
  (1000011, 'UserGroupView', 'User Group View'),
  (1000012, 'UserGroupCreate', 'User Group Create'),
  (1000013, 'UserGroupUpdate', 'User Group Update'),
  (1000014, 'UserGroupDelete', 'User Group Delete'),
  (1000015, 'ViewRanks', 'View Ranks'),
  (1000016, 'CreateRanks', 'Create Ranks'),
  (1000017, 'ModifyRank', 'Modify Rank'),
  (1000018, 'DeleteRank', 'Delete Rank'),
  (1000019, 'ViewCensor', 'View Censor'),
  (1000020, 'CreateCensor', 'Create Censor'),
  (1000021, 'DeleteCensor', 'Delete Censor'),
  (1000022, 'UserModify', 'User Modify'),
  (1000023, 'ChangeAllUserPasswords', 'Change All User Passwords'),
  (1000024, 'SignupNotifications', 'Signup Notifications'),
  (1000025, 'BanUsers', 'Ban Users'),
  (1000026, 'UnBanUsers', 'Un Ban Users'),
  (1000027, 'DeleteUser', 'Delete User'),
  (1500001, 'TopicStick', 'Topic Stick'),
  (1500002, 'TopicClose', 'Topic Close'),
  (1500003, 'TopicMove', 'Topic Move'),
  (1500004, 'TopicDelete', 'Topic Delete'),
  (1500005, 'DeletePosts', 'Delete Posts'),
  (1500006, 'EditAllPosts', 'Edit All Posts'),
  (2000001, 'ViewCategory', 'View Category'),
  (2000002, 'ViewForum', 'View Forum'),
  (2000003, 'ReadForum', 'Read Forum'),
  (2000004, 'PostToForum', 'Post To Forum'),
  (2000005, 'CreateTopicForum', 'Create Topic Forum'),
  (2000006, 'EditOwnPost', 'Edit Own Post'),
  (2000007, 'DeleteOwnPost', 'Delete Own Post'),
  (2000008, 'SubscribeToTopic', 'Subscribe To Topic'),
  (2000009, 'SubscribeToForum', 'Subscribe To Forum'),
  (2000010, 'SearchBoard', 'Search Board'),
  (2000011, 'ViewUserProfiles', 'View User Profiles'),
  (2000012, 'ListUsers', 'List Users'),
  (2000013, 'ViewStats', 'View Stats'),
  (2000014, 'ViewOnlineUsers', 'View Online Users'),
  (2000015, 'CreateNewUser', 'Create New User'),
  (2000016, 'UpdateSignature', 'Update Signature'),
  (2000017, 'ChangeUserName', 'Change User Name'),
  (2000018, 'UpdateDisplayOptions', 'Update Display Options'),
  (2000019, 'UpdateGeneralOptions', 'Update General Options');

-- Users: 1 = Guest (the board's GUEST_USER_ID, no password), 2 = admin / admin
INSERT INTO DNFBB_USERS (ID, BOARD_ID, USERNAME, PWORD, EMAIL, USER_ACTIVE, TITLE, REALNAME, DATE_REGISTERED, REGISTRATION_IP) VALUES
  (1, 1, 'Guest', '', '', 'T', 'Guest', 'Guest', NOW(), ''),
  (2, 1, 'admin', SHA2('admin', 256), 'admin@example.com', 'T', 'Administrator', 'Administrator', NOW(), '127.0.0.1');

-- Groups (all three Special = GROUP_TYPE 1)
INSERT INTO DNFBB_USERGROUPS (ID, BOARD_ID, TITLE, GROUP_TYPE, GROUP_ACTIVE) VALUES
  (1, 1, 'Guests', 1, 'T'),
  (2, 1, 'Members', 1, 'T'),
  (3, 1, 'Administrators', 1, 'T');

INSERT INTO DNFBB_USERTOUSERGROUPS (USER_ID, USERGROUP_ID) VALUES
  (1, 1),
  (2, 2),
  (2, 3);

-- Guests
INSERT INTO DNFBB_USERGROUPTASKS (USERGROUP_ID, TASK_ID)
  SELECT 1, ID FROM DNFBB_TASKS WHERE NAME IN ('ViewCategory', 'ViewForum', 'ReadForum', 'SearchBoard',
    'ViewUserProfiles', 'ListUsers', 'ViewStats', 'ViewOnlineUsers', 'CreateNewUser');
-- Members
INSERT INTO DNFBB_USERGROUPTASKS (USERGROUP_ID, TASK_ID)
  SELECT 2, ID FROM DNFBB_TASKS WHERE NAME IN ('ViewCategory', 'ViewForum', 'ReadForum', 'PostToForum',
    'CreateTopicForum', 'EditOwnPost', 'DeleteOwnPost', 'SubscribeToTopic', 'SubscribeToForum', 'SearchBoard',
    'ViewUserProfiles', 'ListUsers', 'ViewStats', 'ViewOnlineUsers', 'UpdateSignature', 'ChangeUserName',
    'UpdateDisplayOptions', 'UpdateGeneralOptions');
-- Administrators: every task
INSERT INTO DNFBB_USERGROUPTASKS (USERGROUP_ID, TASK_ID)
  SELECT 3, ID FROM DNFBB_TASKS;

-- New users join Members
INSERT INTO DNFBB_DEFAULTUSERGROUPS (BOARD_ID, USERGROUP_ID) VALUES (1, 2);

INSERT INTO DNFBB_RANKS (BOARD_ID, RANK_NAME, MIN_POSTS) VALUES (1, 'New Member', 0);
