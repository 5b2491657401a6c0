/*
 * Manages which user groups are assigned to a forum, using two list boxes. Assigning Forum on the
 * first request fills the assigned list from the forum's groups and the unassigned list from every
 * other group. Each button moves the selected items from one list to the other and saves each move
 * at once through AdminClass.ForumUserGroupAdd or ForumUserGroupRemove.
 */
using System;
using System.Web;
using System.Web.UI.WebControls; 
using SyleLix.Library.BOL;
using SyleLix.Library.Delegates;
using SyleLix.Library.Exceptions;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;
using SyleLix.Library.DAL;

namespace SyleLix.WebSite.Admin.Controls
{
    /// <summary>
    ///		Summary description for EditForumUserGroups.
    /// </summary>
    public class EditForumUserGroups : BaseAdminControlClass
    {
        protected Button btnUnassingGroup;
        protected Button btnAssingGroup;
        protected ListBox lstAssignedGroups;
        protected ListBox lstUnassignedGroups;

        /// <summary>
        /// Handlers are attached before base.OnInit so they are wired before Load and the click
        /// events fire.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
		
        private void InitializeComponent()
        {    
            this.btnUnassingGroup.Click += new System.EventHandler(this.btnUnassingGroup_Click);
            this.btnAssingGroup.Click += new System.EventHandler(this.btnAssingGroup_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        private void btnUnassingGroup_Click(object sender, System.EventArgs e)
        {
            // Walks backwards so that RemoveAt(i) never shifts items still to be visited; for
            // example, with items 0 to 3 and items 1 and 3 selected, it removes 3 and then 1.
            for ( int i = lstAssignedGroups.Items.Count-1; i>=0;i-- )
            {
                ListItem it = lstAssignedGroups.Items[i];
                if ( it.Selected )
                {
                    Utils utils = new Utils ();
                    // The item value holds the group ID as text; it is parsed with 0 as the
                    // default and looked up in AdminClass.UserGroups.
                    UserGroup grp = AdminClass.UserGroups.IndexOf ( utils.StrToIntDef ( it.Value,0 ) );
                    AdminClass.ForumUserGroupRemove ( _forum, grp );
                    // Clears the selection first, so the moved item does not arrive already
                    // selected in the other list.
                    it.Selected = false;
                    // The same ListItem moves across. Each group is saved as it is visited, so if
                    // a later item fails, the groups moved before it stay saved.
                    lstUnassignedGroups.Items.Add ( it );
                    lstAssignedGroups.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Mirror of btnUnassingGroup_Click, in the other direction and saving through
        /// ForumUserGroupAdd.
        /// </summary>
        private void btnAssingGroup_Click(object sender, System.EventArgs e)
        {
            for ( int i = lstUnassignedGroups.Items.Count-1; i>=0;i-- )
            {
                ListItem it = lstUnassignedGroups.Items[i];
                if ( it.Selected )
                {
                    Utils utils = new Utils ();
                    UserGroup grp = AdminClass.UserGroups.IndexOf ( utils.StrToIntDef ( it.Value,0 ) );
                    AdminClass.ForumUserGroupAdd ( _forum, grp );
                    it.Selected = false;
                    lstAssignedGroups.Items.Add ( it );
                    lstUnassignedGroups.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Fills the assigned list from the forum's groups, then adds to the unassigned list every
        /// group that forumGroups.IndexOf does not find. For example, with all groups {1,2,3} and
        /// forum groups {2}, the lists get 2 and then 1 and 3.
        /// </summary>
        private void LoadUserGroups()
        {
            SyleLix.Library.BOL.UserGroups forumGroups = AdminClass.ForumGetUserGroups (_forum );


            int i;
            for ( i = 0; i < forumGroups.Count; i++)
            {
                ListItem it = new ListItem ( forumGroups [ i ].Title, forumGroups [ i ].ID.ToString() );
                lstAssignedGroups.Items.Add ( it );
            }

            SyleLix.Library.BOL.UserGroups all = AdminClass.UserGroups;
            for ( i = 0; i < all.Count; i++ )
            {
                UserGroup find = forumGroups.IndexOf ( all [ i ].ID );
                if ( find == null )
                {
                    ListItem it = new ListItem ( all [ i ].Title, all [ i ].ID.ToString() );
                    lstUnassignedGroups.Items.Add ( it );
                }
            }
        }

        /// <summary>
        /// The host must set this on every request, because the click handlers use it even when the
        /// lists are not reloaded.
        /// </summary>
        private Forum _forum = null;
        public Forum Forum 
        { 
            set { 
                _forum = value;

                // Loads only on the first request; on postbacks both buttons rely on the lists
                // keeping their items across postbacks.
                if ( !IsPostBack ) 
                    LoadUserGroups();
            }
        }
    }
}
