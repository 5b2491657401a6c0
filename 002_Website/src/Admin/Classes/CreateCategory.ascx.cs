/*
 * Creates a category on the board from a typed name and position, then reports the result through
 * events. The new category is added to AdminClass.AdminCategories and the user groups are
 * refreshed before OnCreateCategory fires. Any exception along the way is handed to OnUpdateError
 * instead.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.Library;
using SyleLix.Library.BOL;
using SyleLix.Library.Utilities;
using SyleLix.Library.Exceptions;
using SyleLix.Library.Delegates;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Admin.Classes
{
    public class CreateCategory : BaseAdminControlClass
    {
        protected System.Web.UI.WebControls.Button btnCreateCategory;
        protected System.Web.UI.HtmlControls.HtmlInputText txtName;
        protected System.Web.UI.WebControls.TextBox txtPosition;
        public event EventCategory OnCreateCategory;
        public event EventFailed OnUpdateError;
        private void Page_Load(object sender, System.EventArgs e)
        {

        }

        private void btnCreateCategory_Click(object sender, System.EventArgs e)
        {
            try
            {
                Utils dnfUtils = new Utils();
                // Empty or non-numeric position text becomes 0.
                int Position = dnfUtils.StrToIntDef(txtPosition.Text, 0);
                SyleLix.Library.BOL.Category Cat = AdminClass.CategoryCreate(SyleLix.WebSite.Global.BoardID, txtName.Value, Position);
                // Added to the in-memory collection that the Categories grid binds to, so a later
                // rebind includes it.
                AdminClass.AdminCategories.Add(Cat);
                AdminClass.UserGroupRefresh();
                if (OnCreateCategory != null)
                    OnCreateCategory(this, new CategoryEventArgs(Cat));
            }
            catch (Exception Ex)
            {
                // If no OnUpdateError handler is attached, the failure goes unreported.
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
            this.btnCreateCategory.Click += new System.EventHandler(this.btnCreateCategory_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
