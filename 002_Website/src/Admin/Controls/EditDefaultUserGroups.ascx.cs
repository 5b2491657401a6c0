/*
 * Moves user groups between two list boxes to choose which are default groups. LoadGroups fills
 * lstUserGroups with groups not among AdminClass.DefaultUserGroups and lstDefUserGroups with the
 * defaults; the host must call it, as Page_Load does not. Each button changes the default set
 * through the admin object first, then moves the selected item to the other list.
 */
using System;

using SyleLix.Library.BOL;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;
using SyleLix.Library.Exceptions;

namespace SyleLix.WebSite.Admin.Controls
{
    public class EditDefaultUserGroups : BaseAdminControlClass
    {
        protected System.Web.UI.WebControls.Button btnUnassignGroup;
        protected System.Web.UI.WebControls.ListBox lstDefUserGroups;
        protected System.Web.UI.WebControls.ListBox lstUserGroups;
        protected System.Web.UI.WebControls.Button btnAssignGroup;

        private void Page_Load(object sender, System.EventArgs e)
        {

        }
        public void LoadGroups()
        {
            // Only the first request fills the lists; later postbacks add nothing, so repeated
            // calls do not duplicate items.
            if (!IsPostBack)
            {
                SyleLix.Library.BOL.UserGroups DefUserGroups = AdminClass.DefaultUserGroups;
                SyleLix.Library.BOL.UserGroups Groups = AdminClass.UserGroups;
                // A group goes into the left list only when DefUserGroups.IndexOf finds nothing
                // for its ID.
                for (int i = 0; i < Groups.Count; i++)
                    if (DefUserGroups.IndexOf(Groups[i].ID) == null)
                    {
                        System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(Groups[i].Title, Groups[i].ID.ToString());
                        lstUserGroups.Items.Add(item);
                    }
                for (int i = 0; i < DefUserGroups.Count; i++)
                {
                    System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(DefUserGroups[i].Title, DefUserGroups[i].ID.ToString());
                    lstDefUserGroups.Items.Add(item);
                }
            }
        }
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.btnUnassignGroup.Click += new System.EventHandler(this.btnUnassignGroup_Click);
            this.btnAssignGroup.Click += new System.EventHandler(this.btnAssignGroup_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void btnAssignGroup_Click(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.ListItem item = lstUserGroups.SelectedItem;
            if (item == null)
                return;
            Utils dnfUtils = new Utils();
            // The item value holds the group ID as text; for example, "7" resolves to group 7 in
            // UserGroups, and a non-numeric value becomes -1.
            AdminClass.DefaultUserGroupAdd(AdminClass.UserGroups.IndexOf(dnfUtils.StrToIntDef(item.Value, -1)));
            lstDefUserGroups.Items.Add(item);
            lstUserGroups.Items.Remove(item);
            // Cleared so the moved item is not still selected in its new list.
            item.Selected = false;
        }

        private void btnUnassignGroup_Click(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.ListItem item = lstDefUserGroups.SelectedItem;
            if (item == null)
                return;
            Utils dnfUtils = new Utils();
            AdminClass.DefaultUserGroupDelete(AdminClass.UserGroups.IndexOf(dnfUtils.StrToIntDef(item.Value, -1)));
            lstUserGroups.Items.Add(item);
            lstDefUserGroups.Items.Remove(item);
            item.Selected = false;
        }	
    }
}
