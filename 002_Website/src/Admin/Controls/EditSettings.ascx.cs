/*
 * Edits the board's general, cookie-name and announcement settings. Each group has its own button,
 * and each button saves only that group. On the first request every control is filled from Global.
 * Each click handler checks its inputs before writing anything, saves through
 * Options.SetBoardSettings under "Board" and then raises AfterUpdate.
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
    ///		Summary description for EditSettings.
    /// </summary>
    public class EditSettings : BaseAdminControlClass
    {
        protected Button btnUpdateGeneralSettings;
        protected Button btnUpdateCookies;
        protected HtmlInputText txtLoginDays;
        protected CheckBox cbInternalCache;
        protected CheckBox cbShowAnnouncement;
        protected CheckBox cbGlobalAnnouncement;
        protected HtmlInputText txtBoardTitle;
        protected HtmlInputText txtCookiePassword;
        protected HtmlInputText txtCookieUserName;
        protected HtmlTextArea txtAnnouncement;
        protected CheckBox cbShowSmiliesInTitles;
        protected CheckBox cbRequirePostValidation;
        protected CheckBox cbAllowAvatars;
        protected Button btnUpdateAnnouncements;

        /// <summary>
        /// Attaches the three click handlers and Load before base.OnInit, so they are in place
        /// before those events fire.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.btnUpdateGeneralSettings.Click += new System.EventHandler(this.btnUpdateGeneralSettings_Click);
            this.btnUpdateCookies.Click += new System.EventHandler(this.btnUpdateCookies_Click);
            this.btnUpdateAnnouncements.Click += new System.EventHandler(this.btnUpdateAnnouncements_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Raised after any one of the three groups has been saved, with empty EventArgs.
        /// </summary>
        public event System.EventHandler AfterUpdate;

        private void DoAfterUpdate()
        {
            if ( AfterUpdate != null )
                AfterUpdate ( this, new EventArgs() );
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Loads only on the first request so that posted edits are not overwritten before a
            // click handler reads them.
            if ( !IsPostBack )
                LoadSettings();
        }

        /// <summary>
        /// Reads all three groups at once, even though each is saved separately.
        /// </summary>
        private void LoadSettings ()
        {
            txtBoardTitle.Value = Global.Title;
            txtLoginDays.Value = Global.LoginDays.ToString();
            cbInternalCache.Checked = Global.InternalCache;
            cbShowSmiliesInTitles.Checked = Global.ShowSmiliesInTitles;
            cbRequirePostValidation.Checked = Global.RequirePostValidation;
            cbAllowAvatars.Checked = Global.AllowAvatars;
            
            txtCookieUserName.Value = Global.CookieUsername;
            txtCookiePassword.Value = Global.CookiePassword;

            cbGlobalAnnouncement.Checked = Global.AnnouncementIsGlobal;
            cbShowAnnouncement.Checked = Global.ShowAnnouncement;
            txtAnnouncement.Value = Global.GlobalAnnouncement;

        }

        private void btnUpdateAnnouncements_Click(object sender, System.EventArgs e)
        {
            Options opt = new Options ();
            Utils utils = new Utils ();

            // Checked before any write, so the exception leaves all three announcement settings
            // unchanged; a blank announcement is allowed when it is not shown.
            if ( cbShowAnnouncement.Checked && txtAnnouncement.Value == string.Empty )
                throw new Exception ( "The announcement can not be blank if Show Announcement is checked" );

            opt.SetBoardSettings ( GetSession(), "Board", "Show Announcement", utils.BoolToStr ( cbShowAnnouncement.Checked ) );
            opt.SetBoardSettings ( GetSession(), "Board", "Show Global Announcement", utils.BoolToStr ( cbGlobalAnnouncement.Checked ) );
            opt.SetBoardSettings ( GetSession(), "Board", "Global Announcement", txtAnnouncement.Value );

            DoAfterUpdate();
        }

        private void btnUpdateCookies_Click(object sender, System.EventArgs e)
        {
            Options opt = new Options ();

            // Both checks run before either write, and the password is checked first, so with both
            // fields blank the message is about the password.
            if ( txtCookiePassword.Value == string.Empty )
                throw new Exception ( "Password cookie can not be blank" );
            if ( txtCookieUserName.Value == string.Empty )
                throw new Exception ( "Username cookie can not be blank" );

            // Saves the two cookie names exactly as typed.
            opt.SetBoardSettings ( GetSession(), "Board", "UserNameCookie", txtCookieUserName.Value );
            opt.SetBoardSettings ( GetSession(), "Board", "PasswordCookie", txtCookiePassword.Value );

            DoAfterUpdate();
        }

        private void btnUpdateGeneralSettings_Click(object sender, System.EventArgs e)
        {
            Options opt = new Options ();
            Utils utils = new Utils ();

            // Passes 30 as the default argument; unlike the other fields, this value is converted
            // to an integer and written back as that number's text.
            int loginDays = utils.StrToIntDef ( txtLoginDays.Value, 30 );

            // The title is saved as typed, with no check.
            opt.SetBoardSettings ( GetSession(), "Board", "Title", txtBoardTitle.Value );
            opt.SetBoardSettings ( GetSession(), "Board", "Login Days", loginDays.ToString());
            opt.SetBoardSettings ( GetSession(), "Board", "Use Internal Cache", utils.BoolToStr ( cbInternalCache.Checked ) );
            opt.SetBoardSettings ( GetSession(), "Board", "Show Smilies in Title", utils.BoolToStr ( cbShowSmiliesInTitles.Checked ) );
            opt.SetBoardSettings ( GetSession(), "Board", "Require Post Validation", utils.BoolToStr ( cbRequirePostValidation.Checked ) );
            opt.SetBoardSettings ( GetSession(), "Board", "Allow User Avatars", utils.BoolToStr ( cbAllowAvatars.Checked ) );
            // Raised only after all six writes have returned.
            DoAfterUpdate();
        }

    }
}
