/*
 * Edits or deletes one category chosen by the "ID" request value. Page_Load finds that category in
 * AdminClass.AdminCategories before either button handler runs, so both work on _category. An
 * unknown ID sends the user to the admin no-permission page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SyleLix.Library.BOL;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Admin.Controls
{
    public class EditCategory : BaseAdminControlClass
    {
        protected System.Web.UI.WebControls.Button btnUpdate;
        protected System.Web.UI.WebControls.CheckBox cbConfirmDelete;
        protected System.Web.UI.WebControls.TextBox txtCatPos;
        protected System.Web.UI.WebControls.Button btnDeleteCategory;
        protected System.Web.UI.HtmlControls.HtmlInputText txtCatName;

        private SyleLix.Library.BOL.Category _category;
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
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            this.btnDeleteCategory.Click += new System.EventHandler(this.btnDeleteCategory_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            Utils dnfUtils = new Utils();
            // A missing, empty or non-numeric ID gives -1.
            long cID = dnfUtils.StrToIntDef(GetFormValue("ID"), -1);
            _category = AdminClass.AdminCategories.IndexOf(cID);
            // Response.Redirect ends the request here, so the boxes below are not filled from a
            // null category.
            if (_category == null)
                DoRedirect("/Admin/NoPermission.aspx");
            // The boxes are filled only on first load, so the admin's edits survive the postback
            // that submits them.
            if (!this.IsPostBack)
            {
                txtCatName.Value = _category.Name;
                txtCatPos.Text = _category.Position.ToString();
            }
        }

        private void btnDeleteCategory_Click(object sender, EventArgs e)
        {
            if (cbConfirmDelete.Checked)
            {
                // Removed from the in-memory collection first, then deleted through the admin
                // object, before returning to the category list.
                AdminClass.AdminCategories.Remove(_category);
                AdminClass.CategoryDelete(_category);
                DoRedirect("/Admin/EditCategories.aspx");
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            _category.Name = txtCatName.Value;
            Utils dnfUtils = new Utils();
            // Non-numeric text keeps the current position; for example, "abc" with position 3
            // stays 3.
            _category.Position = dnfUtils.StrToIntDef(txtCatPos.Text, _category.Position);
            AdminClass.CategoryUpdate(_category);
        }
    }
}
