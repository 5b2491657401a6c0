/*
 * Edits a single forum's name, description, position, URL and category, and deletes the forum when
 * asked. The host assigns the Forum property, whose setter fills the form on the first request. On
 * postback, btnUpdate_Click copies the form back into that same object, saves it through
 * AdminClass.ForumUpdate and raises OnUpdateForum. Deletion goes through AdminClass.ForumDelete
 * only when the confirm box is ticked, and then raises OnDeleteForum.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

using SyleLix.Library.BOL;
using SyleLix.Library.Delegates;
using SyleLix.Library.Exceptions;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;


namespace SyleLix.WebSite.Admin.Controls
{
    /// <summary>
    ///		Summary description for EditForum.
    /// </summary>
    public class EditForum : BaseAdminControlClass
    {
        protected System.Web.UI.HtmlControls.HtmlInputText txtForumName;
        protected System.Web.UI.HtmlControls.HtmlInputText txtURL;
        protected System.Web.UI.HtmlControls.HtmlTextArea txtForumDesc;
        protected System.Web.UI.WebControls.Button btnDeleteCategory;
        protected System.Web.UI.WebControls.CheckBox cbConfirmDelete;
        protected System.Web.UI.WebControls.TextBox txtForumPos;
        protected System.Web.UI.WebControls.DropDownList lstCategory;

        /// <summary>
        /// Set only through the Forum property, so the host must assign Forum on every request
        /// before the click events run, since both handlers use it.
        /// </summary>
        private Forum _forum = null;

        protected System.Web.UI.WebControls.Button btnUpdate;
        public event EventForum OnUpdateForum;
        public event EventForum OnDeleteForum;

        public Forum Forum 
        { 
            get { return _forum; }
            set { 
                
                _forum = value;

                // Fills the fields only on the first request, so the values posted back survive to
                // btnUpdate_Click.
                if ( !IsPostBack ) 
                {
                    txtForumDesc.Value = _forum.Description;
                    txtForumName.Value = _forum.Name;
                    txtForumPos.Text = _forum.Position.ToString();
                    txtURL.Value = _forum.URL;

                    lstCategory.DataSource = AdminClass.AdminCategories;
                    lstCategory.DataBind();

                    // Selects the first category whose item value equals the forum's category ID
                    // as text; for example, ID 7 matches value "7". If nothing matches, the list
                    // keeps its default selection.
                    for ( int i = 0; i < lstCategory.Items.Count; i++ )
                    {
                        ListItem it = lstCategory.Items[i];
                        if ( it.Value == _forum.Category.ID.ToString() ) 
                        {
                            it.Selected = true;
                            break;
                        }
                    }
                }
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            this.btnDeleteCategory.Click += new System.EventHandler(this.btnDeleteCategory_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            Utils utils = new Utils ();

            _forum.Description = txtForumDesc.Value;
            _forum.Name = txtForumName.Value;

            // Passes the current position as the default argument for the typed text.
            _forum.Position = utils.StrToIntDef ( txtForumPos.Text, _forum.Position );
            _forum.URL = txtURL.Value;

            ListItem it = lstCategory.SelectedItem;
            // The category is replaced only when the forum already has one. The selected value is
            // parsed with the old ID as the default and looked up by that ID through
            // AdminCategories.IndexOf.
            if ( _forum.Category != null )
                _forum.Category = AdminClass.AdminCategories.IndexOf ( utils.StrToIntDef ( it.Value, _forum.Category.ID ) );

            AdminClass.ForumUpdate ( _forum );

            // Raised only after ForumUpdate has returned.
            if ( OnUpdateForum != null )
                OnUpdateForum ( this, new ForumEventArgs ( _forum ) );
        }

        private void btnDeleteCategory_Click(object sender, System.EventArgs e)
        {
            // Does nothing unless the confirm box is ticked, which guards against a single
            // accidental click.
            if ( cbConfirmDelete.Checked )
            {
                AdminClass.ForumDelete ( _forum );
                if ( OnDeleteForum != null )
                    OnDeleteForum ( this, new ForumEventArgs ( _forum ) );
            }
        }
    }
}
