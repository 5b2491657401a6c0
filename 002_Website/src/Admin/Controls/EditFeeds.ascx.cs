/*
 * Shows the board's feed settings and saves the admin's changes to them. On the first request it
 * fills the controls from Global. Changing the feed type enables or disables the other inputs, and
 * nothing is saved at that point. The update button writes every value back through
 * Options.SetBoardSettings under the "Board" section and then raises AfterUpdate so the host
 * control can react.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls; 
using SyleLix.Library.BOL;
using SyleLix.Library.Delegates;
using SyleLix.Library.Enums;
using SyleLix.Library.Exceptions;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Admin.Controls 
{
    /// <summary>
    ///		Summary description for EditFeeds.
    /// </summary>
    public class EditFeeds : BaseAdminControlClass
    {
        /// <summary>
        /// Holds the FeedType names in the fixed order Disabled, Atom, RSS, so index 0 means feeds
        /// are off, and the selected text is what gets saved as "Feed Type".
        /// </summary>
        protected DropDownList lstFeedType;
        protected CheckBox cbShowBoardFeed;
        protected CheckBox cbShowCategoryFeed;
        protected CheckBox cbShowForumFeeds;
        protected CheckBox cbIncludeFullMsgInFeed;
        protected Button btnUpdateFeeds;
        protected HtmlInputText txtMessageFragmentLength;
        protected HtmlInputText txtNumberOfFeedItems;
        protected HtmlInputText txtFeedWebAdmin;

        /// <summary>
        /// Raised with empty EventArgs once a click has written all of its settings, so a host can
        /// reload or refresh what it shows.
        /// </summary>
        public event System.EventHandler AfterUpdate;

        private void DoAfterUpdate()
        {
            if ( AfterUpdate != null )
                AfterUpdate ( this, new EventArgs() );
        }

        /// <summary>
        /// Loads only on the first request, because on a postback a reload would overwrite the
        /// admin's posted edits before btnUpdateFeeds_Click reads them.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if ( !IsPostBack )
                LoadSettings();
        }

        private void LoadSettings()
        {
            // Get the enums and put them in the listbox
            lstFeedType.Items.Clear();
            // The switch below depends on this order (Atom at 1, RSS at 2), so change both
            // together.
            lstFeedType.Items.Add( FeedType.Disabled.ToString() );
            lstFeedType.Items.Add( FeedType.Atom.ToString() );
            lstFeedType.Items.Add( FeedType.RSS.ToString() );

            switch ( Global.GlobalFeedType )
            {
                case (FeedType.Atom) :
                    lstFeedType.SelectedIndex = 1;
                    break;

                case (FeedType.RSS) :
                    lstFeedType.SelectedIndex = 2;
                    break;

                // Any FeedType other than Atom or RSS, Disabled included, is shown as Disabled.
                default :
                    lstFeedType.SelectedIndex = 0;
                    break;

            }

            cbShowBoardFeed.Checked = Global.ShowBoardLevelFeed;
            cbShowCategoryFeed.Checked = Global.ShowCategoryLevelFeeds;
            cbShowForumFeeds.Checked = Global.ShowForumLevelFeeds;
            cbIncludeFullMsgInFeed.Checked = Global.IncludeFullMsgInFeed;
            txtFeedWebAdmin.Value = Global.FeedWebMasterEmail;
            txtNumberOfFeedItems.Value = Global.MaximumFeedItems.ToString();
            txtMessageFragmentLength.Value = Global.MaxMessageFragmentLength.ToString();

            // Same enable rule as lstFeedType_SelectedIndexChanged, so keep the two in step; for
            // example, a stored RSS gives index 2, and every input is enabled.
            if ( lstFeedType.SelectedIndex == 0 )
            {
                cbShowBoardFeed.Enabled = 
                    cbShowCategoryFeed.Enabled = 
                    cbShowForumFeeds.Enabled = 
                    cbIncludeFullMsgInFeed.Enabled = false;

                txtMessageFragmentLength.Disabled = 
                    txtFeedWebAdmin.Disabled = 
                    txtNumberOfFeedItems.Disabled = true;
            }
            else
            {
                cbShowBoardFeed.Enabled = 
                    cbShowCategoryFeed.Enabled = 
                    cbShowForumFeeds.Enabled = 
                    cbIncludeFullMsgInFeed.Enabled = true;

                txtMessageFragmentLength.Disabled = 
                    txtFeedWebAdmin.Disabled = 
                    txtNumberOfFeedItems.Disabled = false;
            }
        }

        /// <summary>
        /// Runs on a postback when the selection changes and only switches the inputs on or off; it
        /// saves nothing until the update button is clicked.
        /// </summary>
        private void lstFeedType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if ( lstFeedType.SelectedIndex == 0 )
            {
                cbShowBoardFeed.Enabled = 
                    cbShowCategoryFeed.Enabled = 
                    cbShowForumFeeds.Enabled = 
                    cbIncludeFullMsgInFeed.Enabled = false;

                txtMessageFragmentLength.Disabled = 
                    txtFeedWebAdmin.Disabled = 
                    txtNumberOfFeedItems.Disabled = true;
            }
            else
            {
                cbShowBoardFeed.Enabled = 
                    cbShowCategoryFeed.Enabled = 
                    cbShowForumFeeds.Enabled = 
                    cbIncludeFullMsgInFeed.Enabled = true;

                txtMessageFragmentLength.Disabled = 
                    txtFeedWebAdmin.Disabled = 
                    txtNumberOfFeedItems.Disabled = false;
            }
        }

        /// <summary>
        /// Writes eight settings with separate calls; check boxes go through utils.BoolToStr, and
        /// the two number fields are passed as typed text with no parsing here.
        /// </summary>
        private void btnUpdateFeeds_Click(object sender, System.EventArgs e)
        {
            Options opt = new Options ();
            Utils utils = new Utils ();

            // Items were added as plain strings, so each item's value equals its text and this
            // saves the enum name, for example "Atom".
            opt.SetBoardSettings ( GetSession(), "Board", "Feed Type", lstFeedType.SelectedValue );
            opt.SetBoardSettings ( GetSession(), "Board", "Show Board Level Feed", utils.BoolToStr ( cbShowBoardFeed.Checked ) );
            opt.SetBoardSettings ( GetSession(), "Board", "Show Category Level Feeds", utils.BoolToStr ( cbShowCategoryFeed.Checked ) );
            opt.SetBoardSettings ( GetSession(), "Board", "Show Forum Level Feeds", utils.BoolToStr ( cbShowForumFeeds.Checked ) );
            opt.SetBoardSettings ( GetSession(), "Board", "Include Full Message In Feed", utils.BoolToStr ( cbIncludeFullMsgInFeed.Checked ) );
            opt.SetBoardSettings ( GetSession(), "Board", "Maximum Feed Fragment Length", txtMessageFragmentLength.Value );
            opt.SetBoardSettings ( GetSession(), "Board", "Maximum Feed Items", txtNumberOfFeedItems.Value );
            opt.SetBoardSettings ( GetSession(), "Board", "Web Master Email", txtFeedWebAdmin.Value );

            // Reached only after all eight writes return, so if any write throws, the event is not
            // raised.
            DoAfterUpdate();
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent attaches the Load and click handlers before base.OnInit, so they are
        /// in place before those events fire.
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
            this.lstFeedType.SelectedIndexChanged += new System.EventHandler(this.lstFeedType_SelectedIndexChanged);
            this.btnUpdateFeeds.Click += new System.EventHandler(this.btnUpdateFeeds_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
