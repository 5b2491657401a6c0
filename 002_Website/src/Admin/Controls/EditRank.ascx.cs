/*
 * Edits one rank's name and minimum post count, and deletes the rank when asked. The Rank property
 * rejects null and fills the form on the first request. The update button validates the post
 * count, writes the values into the same Rank object, saves it through AdminClass.RankUpdate and
 * raises OnUpdateRank. Delete needs the confirm box ticked before it calls AdminClass.RankDelete
 * and raises OnDeleteRank.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using SyleLix.Library.BOL;
using SyleLix.Library.DAL;
using SyleLix.Library.Delegates;
using SyleLix.Library.Exceptions;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;
using System.Data.OleDb;

namespace SyleLix.WebSite.Admin.Controls
{
    /// <summary>
    ///		Summary description for EditRank.
    /// </summary>
    public class EditRank : BaseAdminControlClass 
    {
        protected System.Web.UI.WebControls.TextBox txtMinPosts;
        protected System.Web.UI.WebControls.Button btnUpdate;
        protected System.Web.UI.HtmlControls.HtmlInputText txtRankName;
        protected System.Web.UI.WebControls.CheckBox cbConfirmDelete;
        protected System.Web.UI.WebControls.Button btnDelete;

        /// <summary>
        /// Set only through the Rank property, so the host must assign Rank on each request before
        /// the buttons are handled.
        /// </summary>
        private Rank _rank;
        public event EventRank OnUpdateRank;
        public event EventRank OnDeleteRank;


        public Rank Rank
        {
            get { return _rank; }
            set { 
                // Throws at once on null, so the handlers can use _rank without checking.
                if ( value == null )
                    throw new Exception ( "Invalid Rank");

                _rank = value;
                if ( !IsPostBack )
                    ShowRankDetails();
            }
        }

        /// <summary>
        /// Called only from the Rank setter, on the first request.
        /// </summary>
        private void ShowRankDetails()
        {
            txtRankName.Value = _rank.Name;
            txtMinPosts.Text = _rank.MinimumPosts.ToString();
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            Utils utils = new Utils();

            // Passes the current minimum as the second argument and gets back a short.
            short minPosts = utils.StrToInt ( txtMinPosts.Text, _rank.MinimumPosts );
            // Only values below zero are rejected; zero is accepted.
            if ( minPosts < 0 )
                throw new Exception ( "Minimum Posts must be greater than 0");

            // Assigned only after the check, so a rejected value leaves _rank unchanged.
            _rank.MinimumPosts = minPosts;
            _rank.Name = txtRankName.Value;

            AdminClass.RankUpdate ( _rank );
            if ( OnUpdateRank != null ) 
                OnUpdateRank ( this, new RanksEventArgs(_rank) );
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            // Deletes only when the confirm box is ticked; the event follows the delete.
            if ( cbConfirmDelete.Checked )
            {
                AdminClass.RankDelete ( _rank );
                if ( OnDeleteRank != null ) 
                    OnDeleteRank ( this, new RanksEventArgs(_rank) );
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Wires the handlers before base.OnInit so they exist before Load and the clicks fire.
        /// </summary>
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
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
