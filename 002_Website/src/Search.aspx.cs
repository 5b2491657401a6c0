/*
 * Searches posts and renders each hit as a SearchResults control in tblResults. Page_Load wires
 * the SearchOptions1 events on every request and can start a search itself on first load. With
 * type=NewPosts it searches from the user's last visit; with type=Posts or Topics and a positive
 * UserID, it searches by that user's name. SearchOptions1 raises OnSearch with results or OnError
 * with an exception, and each result row shows a breadcrumb, the poster, a reply count and a
 * shortened message.
 */
using System;
using System.Globalization;

using SyleLix.WebSite.Classes;
using SyleLix.WebSite.Controls;
using System.Web.UI.HtmlControls;
using SyleLix.Library.BOL;
using SyleLix.Library.Consts;
using SyleLix.Library.Utilities;

namespace SyleLix.WebSite {
    /// <summary>
    /// Summary description for Search.
    /// </summary>
    public class Search : BaseWebForm {
        protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
        protected System.Web.UI.HtmlControls.HtmlTableCell tdPosts;
        protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
        protected SearchOptions SearchOptions1;
        protected SearchNoResults SearchNoResults1;
        protected System.Web.UI.HtmlControls.HtmlTable tblResults;
        protected Error Error1;

        private void Page_Load(object sender, System.EventArgs e) {
            // The no-results and error panels start hidden on each request and are shown only by
            // the event handlers.
            this.SearchNoResults1.Visible = false;
            this.SearchOptions1.OnSearch += new SyleLix.Library.Delegates.EventSearch(SearchOptions1_OnSearch);
            this.SearchOptions1.OnError += new SyleLix.Library.Delegates.EventError(SearchOptions1_OnError);
            this.Error1.Visible = false;
            this.SearchOptions1.blankKeyWords = true;
            // if no post set and request is set to NewPosts then show topics with posts since last visit
            if (!this.IsPostBack && this.GetFormValue("type") == "NewPosts") {
                // LastVisit is formatted with the en-GB general pattern dd/MM/yyyy HH:mm:ss, which
                // is 19 characters. Cutting it to 16 drops the seconds and leaves dd/MM/yyyy HH:mm
                // for SearchOptions1.dateTime.
                IFormatProvider cultureProvider = new CultureInfo("en-GB", false);
                string dtstr = base.GetSession().UserDetails.LastVisit.ToString(cultureProvider);
                if (dtstr.Length > 16)
                    dtstr = dtstr.Remove(16, dtstr.Length - 16);
                this.SearchOptions1.dateTime = dtstr;
                this.SearchOptions1.ExecuteSearch();
            }
            if (!IsPostBack)
                if (GetFormValue("type") == "Posts" || GetFormValue("type") == "Topics") {
                    // Run a search based on specified UserID if applicable
                    long userID = GetFormValue("UserID", 0);
                    // A UserID of zero or less runs no search, and an unknown user also runs none.
                    if (userID > 0) {
                        try {
                            SyleLix.Library.BOL.User user = SyleLix.Library.BOL.Users.Find(base.GetSession(), userID);
                            if (user != null) {
                                this.SearchOptions1.userName = user.UserName;
                                this.SearchOptions1.ExecuteSearch();
                            }
                        } catch {
                            throw;
                        }
                    }
                }
        }

        void SearchOptions1_OnSearch(object sender, SyleLix.Library.Delegates.SearchEventArgs e) {
            SyleLix.Library.BOL.Posts posts = e.SearchResults;
            // The empty-results message depends on the type form value: the new-posts wording for
            // NewPosts, the generic wording otherwise.
            this.SearchNoResults1.Visible = posts.Count == 0;
            if (this.SearchNoResults1.Visible)
                if (GetFormValue("type") != "NewPosts")
                    this.SearchNoResults1.Message = "Your search returned no results";
                else
                    this.SearchNoResults1.Message = "There are no topics with new posts since your last visit.";
            for (int i = 0; i < posts.Count; i++) {
                HtmlTableRow row = this.CreateRow(tblResults);
                HtmlTableCell cell = this.CreateCell(row, string.Empty);
                cell.VAlign = "Top";
                cell.Align = "Left";
                row.Height = "146px";
                cell.Height = "146px";

                SearchResults Results = (SearchResults)LoadControl("Controls/SearchResults.ascx");
                // Each result loads its topic with a separate Topic.Find call, and that topic
                // supplies the forum name and id for the breadcrumb.
                SyleLix.Library.BOL.Topic topic = SyleLix.Library.BOL.Topic.Find(base.GetSession(), posts[i].TopicID);
                // The breadcrumb lists forum, then topic, then the post date linked to that post's
                // #p anchor. The forum name and subject are HTML-encoded; the date is not.
                Results.Details = string.Format("<A HREF=\"viewforum.aspx?id={3}\">{0}</a>&nbsp;&raquo;&nbsp;<a href=\"viewtopic.aspx?id={4}\">{1}</a>&nbsp;&raquo;&nbsp;<a href=\"viewtopic.aspx?id={4}#p{5}\">{2}</a>",
                    System.Web.HttpUtility.HtmlEncode(topic.Forum.Name), System.Web.HttpUtility.HtmlEncode(topic.Subject), posts[i].Posted, topic.Forum.ID, topic.ID, posts[i].ID);
                // Replies is the topic's PostCount minus 1, treating the first post as the topic
                // itself, so a topic with 5 posts shows 4 replies.
                Results.UserDetails = string.Format("<B>{0}</B><BR>Replies: {1}",
                    System.Web.HttpUtility.HtmlEncode(posts[i].UserName), topic.PostCount - 1);

                Utils utils = new Utils(Global.URL);
                string s = posts[i].Message;
                // A long message is cut to MaxPostLength, then trimmed back to its last space,
                // which is dropped, before ... is added. With a limit of 10, hello brave new world
                // becomes hello brav, then hello, then hello...; text with no space keeps the hard
                // cut.
                if (s.Length > Constants.MaxPostLength) {
                    s = s.Remove(Constants.MaxPostLength, s.Length - Constants.MaxPostLength);
                    if (s.IndexOf(' ') >= 0) {
                        while (!s.EndsWith(" "))
                            s = s.Remove(s.Length - 1, 1);
                        s = s.Remove(s.Length - 1, 1);
                    }
                    s += "...";
                }
                // The shortened text, not the full message, goes through PreProcessPost with the
                // post's own smilies, image and BBCode toggles.
                Results.Post = utils.PreProcessPost(GetSession(), s, posts[i].ShowSmilies, posts[i].ShowImgTags, posts[i].ShowBBCode);
                cell.Controls.Add(Results);
                AddBlankRow(tblResults);
            }
        }

        /// <summary>
        /// Spacer row added after each result; its one cell is 2 high.
        /// </summary>
        private void AddBlankRow(System.Web.UI.HtmlControls.HtmlTable Table) {
            System.Web.UI.HtmlControls.HtmlTableRow row = this.CreateRow(Table, string.Empty, 4);
            System.Web.UI.HtmlControls.HtmlTableCell cell = this.CreateCell(row, string.Empty);
            cell.Height = "2";
        }

        /// <summary>
        /// Shows the message of the exception that SearchOptions1 reports.
        /// </summary>
        void SearchOptions1_OnError(object sender, SyleLix.Library.Delegates.ErrorEventArgs e) {
            this.Error1.Visible = true;
            this.Error1.ErrorMessage = e.exception.Message;
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e) {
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
