/*
 * Lets a user start a topic in the forum given by the id form value. On every request, Page_Load
 * loads the forum into _forum and subscribes Post_Topic and Preview_Topic to the PostNewTopic1
 * events, which the control raises after Load on a postback. Posting creates the topic and
 * redirects to it, while previewing renders an unsaved post through ViewPost1. Any error from
 * loading or posting is shown in Error1.
 */
using System.Web.UI.HtmlControls;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite {
    /// <summary>
    /// Summary description for NewTopic.
    /// </summary>
    public class NewTopic : BaseWebForm {
        protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
        protected System.Web.UI.HtmlControls.HtmlTableCell tdTopics;
        protected System.Web.UI.HtmlControls.HtmlTable tblCategories;
        protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
        protected SyleLix.WebSite.Controls.Error Error1;
        protected SyleLix.WebSite.Controls.ViewPost ViewPost1;
        protected SyleLix.WebSite.Controls.PostNewTopic PostNewTopic1;
        SyleLix.Library.BOL.Forum _forum;

        void Post_Topic(object sender, SyleLix.Library.Delegates.TopicEventArgs e) {
            try {
                // A submission whose validation keys failed is rejected before anything is
                // created; the exception lands in the catch and is shown in Error1.
                if (!e.Validated)
                    throw new SyleLix.Library.Exceptions.ValidationException("Validation Keys do not match");

                // The client address from Request.UserHostAddress is stored with the topic, along
                // with the subject, message, subscription choice and display toggles from the
                // form.
                SyleLix.Library.BOL.Topic topic = _forum.CreateTopic(Request.UserHostAddress, e.Subject, e.Message, e.Subscribe, e.ShowSmilies, e.ShowImgTags, e.ShowBBCode);
                base.DoRedirect(string.Format("/ViewTopic.aspx?ID={0}", topic.ID));
            } catch (System.Exception ex) {
                this.Error1.Visible = true;
                this.Error1.ErrorMessage = ex.Message;
            }
        }

        void Preview_Topic(object sender, SyleLix.Library.Delegates.TopicEventArgs e) {
            this.Error1.Visible = false;
            SyleLix.Library.BOL.User user = base.GetSession().UserDetails;
            // The preview post has id 0 and both timestamps set to now. It passes false and an
            // empty string where Post.aspx passes the user's signature settings, so no signature
            // data reaches this preview.
            SyleLix.Library.BOL.Post post = new SyleLix.Library.BOL.Post(base.GetSession(), 0, user.ID, user.UserName, e.Message,
                System.DateTime.Now, System.DateTime.Now, 0, null, Request.UserHostAddress, _forum.ID, false, "",
                e.ShowSmilies, e.ShowImgTags, e.ShowBBCode);
            this.ViewPost1.Visible = true;
            this.ViewPost1.Preview = true;
            this.ViewPost1.Post = post;
            this.ViewPost1.LoadPostDetails();
        }

        private void Page_Load(object sender, System.EventArgs e) {
            try {
                long forumID = this.GetFormValue("id", 0);
                // A missing id falls back to 0 and is rejected.
                if (forumID == 0)
                    throw new SyleLix.Library.Exceptions.TopicException("Invalid Forum ID");

                _forum = SyleLix.Library.BOL.Forum.Find(base.GetSession(), forumID);
                if (_forum == null)
                    throw new SyleLix.Library.Exceptions.TopicException("Invalid Forum");

                // The defaults (error and preview hidden, all three toggles on) are applied only
                // on the first request, so a postback does not reset them.
                if (!this.IsPostBack) {
                    this.Error1.Visible = false;
                    this.ViewPost1.Visible = false;
                    this.PostNewTopic1.ShowSmilies = true;
                    this.PostNewTopic1.ShowImages = true;
                    this.PostNewTopic1.ShowBBCode = true;
                }
                // Handlers are reattached on every request because each request gets a new page
                // object. If anything above throws, they are never attached and the form is hidden
                // instead.
                PostNewTopic1.OnPost += new SyleLix.Library.Delegates.EventTopic(Post_Topic);
                PostNewTopic1.OnPreview += new SyleLix.Library.Delegates.EventTopic(Preview_Topic);
            } catch (System.Exception ex) {
                this.PostNewTopic1.Visible = false;
                this.Error1.Visible = true;
                this.Error1.ErrorMessage = ex.Message;
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(System.EventArgs e) {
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
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
