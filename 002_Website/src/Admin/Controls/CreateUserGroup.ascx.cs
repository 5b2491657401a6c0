/*
 * Creates a user group from the typed name and announces it through OnCreateUserGroup. Any
 * exception from creation is passed to OnUpdateError instead; with no handler attached, a failure
 * is silent.
 */
using System;
using System.ComponentModel;

using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.Library.BOL;
using SyleLix.Library.Delegates;
using SyleLix.WebSite.Classes;


namespace SyleLix.WebSite.Admin.Controls
{
    public class CreateUserGroup : BaseAdminControlClass
    {
        protected System.Web.UI.HtmlControls.HtmlInputText txtUserGroupName;
        protected System.Web.UI.WebControls.Button btnCreate;

        /// <summary>
        /// Handlers get the new group in UserGroupEventArgs only after creation succeeds.
        /// </summary>
        public event EventUserGroup OnCreateUserGroup;
        public event EventFailed OnUpdateError;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        private void btnCreate_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The second argument is false on every call here, and the typed name is passed on
                // without trimming or checks in this control.
                UserGroup UG = AdminClass.UserGroupCreate(txtUserGroupName.Value, false);
                if (OnCreateUserGroup != null)
                    OnCreateUserGroup(this, new UserGroupEventArgs(UG));
            }
            catch (Exception Ex)
            {
                if (OnUpdateError != null)
                    OnUpdateError(Ex);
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
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
