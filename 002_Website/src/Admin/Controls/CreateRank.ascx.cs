/*
 * Creates a rank from a typed name and position. Both inputs go through Validation.Check before
 * anything is created. After creation the form is reset to an empty name and position "0", and
 * OnCreateRank receives the new rank. Any exception, whether from the checks or from creation,
 * goes to OnUpdateError.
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
    public class CreateRank : BaseAdminControlClass
    {
        /// <summary>
        /// Clicking this button runs btnCreateForum_Click, which creates a rank.
        /// </summary>
        protected System.Web.UI.WebControls.Button btnCreateForum;
        protected System.Web.UI.HtmlControls.HtmlInputText txtName;
        protected System.Web.UI.WebControls.TextBox txtPosition;
        public event EventRank OnCreateRank;
        public event EventFailed OnUpdateError;

        private void Page_Load(object sender, System.EventArgs e)
        {

        }
        private void btnCreateForum_Click(object sender, System.EventArgs e)
        {
            try
            {
                Validation.Check(txtName.Value, 1, "Rank Name");
                // Passed the range 0 to short.MaxValue (32767), matching the short the text is
                // read into below.
                Validation.Check(txtPosition.Text, 0, short.MaxValue, "Rank Position");

                Utils dnfUtils = new Utils();
                short position = dnfUtils.StrToInt(txtPosition.Text, 0);
                Rank rank = AdminClass.RankCreate(txtName.Value, position);
                txtName.Value = "";
                txtPosition.Text = "0";
                if (OnCreateRank != null)
                    OnCreateRank(this, new RanksEventArgs(rank));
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
