/*
 * Lists the admin's categories in a paged DataGrid and hands edit requests to the host through an
 * event. The grid is bound from AdminClass.AdminCategories on first load and again after each page
 * change. A row command reads the category ID from the row's first cell and looks it up in that
 * same collection.
 */
using System;
using System.ComponentModel;

using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SyleLix.Library;
using SyleLix.Library.BOL;
using SyleLix.Library.Utilities;
using SyleLix.Library.Delegates;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Admin.Classes
{
    public class Categories : BaseAdminControlClass
    {
        protected System.Web.UI.WebControls.DataGrid grdCategories;
        /// <summary>
        /// Raised with the chosen category when a row's EDIT command fires; nothing happens if no
        /// handler is attached.
        /// </summary>
        public event EventCategory OnEditCategory;
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
                LoadCategories();
        }
        public void LoadCategories()
        {
            grdCategories.DataSource = AdminClass.AdminCategories;
            grdCategories.DataBind();
        }
        private void grdCategories_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            Utils dnfUtils = new Utils();
            // The first cell holds the ID as text; text that is not a number gives -1.
            long CatID = dnfUtils.StrToIntDef(e.Item.Cells[0].Text, -1);
            SyleLix.Library.BOL.Category cat = AdminClass.AdminCategories.IndexOf(CatID);

            // Only "EDIT" is acted on; any other command name is ignored.
            switch (e.CommandName)
            {
                case "EDIT":
                    if (OnEditCategory != null)
                        OnEditCategory(this, new CategoryEventArgs(cat));
                    break;
            }
        }
        private void grdCategories_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
        {
            // The new page index must be set before rebinding, since DataBind renders the page
            // that CurrentPageIndex names.
            grdCategories.CurrentPageIndex = e.NewPageIndex;
            LoadCategories();
        }
        /// <summary>
        /// Data rows get the button in their fourth cell restyled. Any failure to find or cast that
        /// control is swallowed, so the row's CSS class below is still set.
        /// </summary>
        protected void CategoryList_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            try
            {
                if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
                {
                    Button btn = (Button)e.Item.Cells[3].Controls[0];
                    btn.CssClass = "ButtonControl";
                }
            }
            catch { }
            if (e.Item.ItemType == ListItemType.Header)
                e.Item.CssClass = "BoxHeader";
            else
                e.Item.CssClass = "BoxStandard";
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
            this.grdCategories.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdCategories_ItemCommand);
            this.grdCategories.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.grdCategories_PageIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }		
    }
}
