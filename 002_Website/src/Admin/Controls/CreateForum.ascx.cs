/*
 * Creates a forum inside the category the host page assigns through the Category property, using a
 * typed name and position. On success, AfterCreateForum receives the new forum. Any exception is
 * passed to OnUpdateError.
 */
using System;
using System.ComponentModel;

using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.Library.BOL;
using SyleLix.Library.Delegates;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Admin.Controls
{
    public class CreateForum : BaseAdminControlClass
    {
        /// <summary>
        /// Held only for the current request, so the host must set it on each postback before the
        /// click handler runs; it is passed to ForumCreate as is.
        /// </summary>
        private SyleLix.Library.BOL.Category _category;
        public event EventForum AfterCreateForum;
        public event EventFailed OnUpdateError;
        protected System.Web.UI.WebControls.TextBox txtPosition;
        protected System.Web.UI.WebControls.Button btnCreateForum;
        protected System.Web.UI.HtmlControls.HtmlInputText txtName;
        public SyleLix.Library.BOL.Category Category
        {
            set { _category = value; }
            get { return _category; }
        }
        private void Page_Load(object sender, EventArgs e)
        {

        }
        private void btnCreateForum_Click(object sender, EventArgs e)
        {
            try
            {
                Utils dnfUtils = new Utils();
                // Empty or non-numeric text gives position 0.
                int Position = dnfUtils.StrToIntDef(txtPosition.Text, 0);
                Forum frm = AdminClass.ForumCreate(_category, txtName.Value, Position);
                if (AfterCreateForum != null)
                    AfterCreateForum(this, new ForumEventArgs(frm));
                // Cleared only after the event fires, and skipped when creation throws, so a
                // failed attempt leaves the name for correction.
                this.txtName.Value = "";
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
            this.btnCreateForum.Click += new System.EventHandler(this.btnCreateForum_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
