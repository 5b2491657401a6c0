/*
 * Builds the board index page: it handles a posted MarkAsRead action, then shows each category the
 * session exposes as its own table of forums, or a no-permissions notice when there are none.
 * Page_Load drives the flow and calls AddCategory once per category. AddCategory adds a title row,
 * a column heading row and one AddForum row per forum, and all of these rows share a five-column
 * layout. GetFeedTitle, GetFeedLink and GetFeedType supply board-wide feed details for the page
 * markup, all keyed on Global.GlobalFeedType.
 */
using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite {
	/// <summary>
	///		Summary description for WebForm1.
	///	</summary>
	public class WebForm1 : BaseWebForm { // Index.aspx
		protected System.Web.UI.HtmlControls.HtmlTableCell tdCategories;
		protected System.Web.UI.HtmlControls.HtmlTable tblCategories;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		/// <summary>
		/// Page_Load makes this visible only when the session has no categories to show.
		/// </summary>
		protected Controls.NoPermissions Permissions;
		protected Controls.BoardStats boardstats1;

		/// <summary>
		/// Runs on every request, postbacks included, because InitializeComponent wires it to Load.
		/// It handles a posted Action first, then picks either the empty-state layout or the
		/// category tables.
		/// </summary>
		void Page_Load(object sender, System.EventArgs e)
		{
			UserSession mySession = base.GetSession();

			#region Perform any actions
			// A missing Action falls back to the empty string, which matches no case and does
			// nothing.
			string action = base.GetFormValue("Action","");
			switch(action)
			{
				case "MarkAsRead":
					// Mark all posts as read
					mySession.UserDetails.MarkAllPostsAsRead();
					break;
			}
			#endregion

			#region Load Categories
            SyleLix.Library.BOL.Categories categories = mySession.UserCategories;
			// The two spacer cells and tblCategories toggle together. With zero categories the
			// spacers show and the table is hidden; otherwise it is the reverse.
			tdFooterSpace.Visible = categories.Count == 0;
			tdHeaderSpace.Visible = tdFooterSpace.Visible;
			tblCategories.Visible = !tdFooterSpace.Visible;
			// Board statistics appear only when PermViewStats is Granted; any other result hides
			// them.
			boardstats1.Visible = mySession.UserDetails.PermViewStats == PermissionResult.Granted;
            if (categories.Count == 0)
            {
                Permissions.Visible = true;
                tdCategories.Align = "Center";
            }
            else
            {
                System.Web.UI.HtmlControls.HtmlTable table = this.CreateTable(string.Empty, 0);
                // Each category gets its own row and single cell in tblCategories, and AddCategory
                // builds a complete nested table inside that cell.
                for (int i = 0; i < categories.Count; i++)
                {
                    System.Web.UI.HtmlControls.HtmlTableRow row = this.CreateRow(tblCategories);
                    System.Web.UI.HtmlControls.HtmlTableCell cell = this.CreateCell(row, string.Empty);
                    this.AddCategory(categories[i], cell);
                }
                // A spacer row follows the last category.
                this.AddBlankRow(tblCategories);
                tdCategories.Controls.Add(table);
            }
			#endregion
		}

		/// <summary>
		/// Adds a row with one empty cell as vertical separation, passing string.Empty and 4 to
		/// CreateRow.
		/// </summary>
		private void AddBlankRow(System.Web.UI.HtmlControls.HtmlTable Table)
		{
			System.Web.UI.HtmlControls.HtmlTableRow row = this.CreateRow(Table,string.Empty,4);
			System.Web.UI.HtmlControls.HtmlTableCell cell = this.CreateCell(row, string.Empty);
		}

		/// <summary>
		/// Writes the category title row of a forum block. Every block is five columns wide: the
		/// Forum heading spans 2, plus Topics, Posts and Last Post. The title row must therefore
		/// also add up to 5, either as the name cell alone spanning 5, or as the name spanning 4
		/// plus a feed-icon cell spanning 1.
		/// </summary>
		private void AddCategoryNameRow(System.Web.UI.HtmlControls.HtmlTable Table, string CatName, long CatID)
		{
			System.Web.UI.HtmlControls.HtmlTableRow row = this.CreateRow(Table);
			System.Web.UI.HtmlControls.HtmlTableCell cell = this.CreateCell(row, "BoxHeader", CellAlign.Left, 0, CatName, false);
			#region Add RSS/Atom link if applicable
			// A per-category feed icon appears only when category-level feeds are enabled and a
			// global feed type other than None is set.
			if (Global.ShowCategoryLevelFeeds && Global.GlobalFeedType != FeedType.None) {
                cell.ColSpan = 4;
				// create link
                string link, imgUrl;
				switch (Global.GlobalFeedType) {
					case SyleLix.Library.Enums.FeedType.RSS_20:
                        link = "RSS.aspx";
						imgUrl = "feed-icon16x16.png";
						break;
					case SyleLix.Library.Enums.FeedType.Atom_10:
                        link = "Atom.aspx";
						imgUrl = "atom-feed-icon16x16.png";
						break;
					default:
                        link = string.Empty;
						imgUrl = string.Empty;
						break;
				}
                // link and imgUrl are joined into the format string before formatting, and {0},
                // {1} and {2} then receive the site URL, the category id and the name. For RSS_20
                // and category 7, the link becomes {URL}/ItemFeeds/RSS.aspx?categoryid=7.
                string s = string.Format("<a href=\"{0}/ItemFeeds/" + link + "?categoryid={1}\" title=\"Click on this icon to reach the Feed for Category: {2}\"><img src=\"{0}/img/" + imgUrl + "\" border=0></a>", Global.URL, CatID, CatName);
                System.Web.UI.HtmlControls.HtmlTableCell cell3 = this.CreateCell(row, "BoxHeader", CellAlign.Right, 0, s, true);
				// finish off styling
				cell3.ColSpan = 1;
				cell3.VAlign = "Middle";
			}
			else
                cell.ColSpan = 5;
			#endregion
		}

		/// <summary>
		/// Column headings for the forum rows. Forum spans 2 so it sits over both the read-state
		/// icon cell and the forum details cell that AddForum writes.
		/// </summary>
		private void AddHeaderRow(System.Web.UI.HtmlControls.HtmlTable Table)
		{
			System.Web.UI.HtmlControls.HtmlTableRow row = this.CreateRow(Table,string.Empty,20);
			System.Web.UI.HtmlControls.HtmlTableCell cell1, cell2, cell3, cell4;
			cell1 = this.CreateCell(row, "BoxForumHeader","Forum");
			cell1.ColSpan=2;
			cell2 = this.CreateCell(row, "BoxForumHeader",CellAlign.Center	,60,"Topics",false);
			cell3 = this.CreateCell(row, "BoxForumHeader",CellAlign.Center	,60,"Posts",false);
			cell4 = this.CreateCell(row, "BoxForumHeader",CellAlign.Left	,300,"Last Post",false);
		}

		/// <summary>
		/// Builds one table per category: a title row, a heading row, then one row per forum in
		/// Cat.Forums order. The table is placed in the cell before the forum rows are appended,
		/// and those rows still go into the same table object.
		/// </summary>
		private void AddCategory(Category Cat, System.Web.UI.HtmlControls.HtmlTableCell Cell)
		{
            System.Web.UI.HtmlControls.HtmlTable table = this.CreateTable("Block", 0);
			AddCategoryNameRow(table, Cat.Name, Cat.ID);
			AddHeaderRow(table);
            Cell.Controls.Add(table);
			for (int i=0; i<Cat.Forums.Count ; i++)
			{
                SyleLix.Library.BOL.Forum forum = Cat.Forums[i];
				AddForum(table, forum);
			}
		}

		/// <summary>
		/// Writes one five-cell forum row: read-state icon, linked name and description, topic
		/// count, post count and last-post summary.
		/// </summary>
		private void AddForum(System.Web.UI.HtmlControls.HtmlTable table, Forum forum)
		{
			System.Web.UI.HtmlControls.HtmlTableRow row = this.CreateRow(table);
			// read or unread post icon
			UserSession sess = this.GetSession();
			// The new-posts icon needs all three conditions: a logged-in user, at least one topic
			// in the forum, and a forum LastPost later than the user's LastVisitPostDate. Anything
			// else, guests included, gets the no-new icon from the user's style folder.
			string img = "";
			//check user has posts and the forum has post and is not a new user.
			if (sess.IsLoggedIn 
				&& forum.TopicCount>0 
				&& sess.UserDetails.LastVisitPostDate < forum.LastPost)
                img = string.Format("<img src=\"{0}/styles/{1}/newforumposts.gif\" border=0>", Global.URL, sess.UserDetails.Style);
            else
                img = string.Format("<img src=\"{0}/styles/{1}/nonewforumposts.gif\" border=0>", Global.URL, sess.UserDetails.Style);
			System.Web.UI.HtmlControls.HtmlTableCell cell = this.CreateCell(row, "BoxStandard", CellAlign.Left	,30,img,true);
			// forum details
			System.Web.UI.HtmlControls.HtmlTableCell cell2 = this.CreateCell(row, "BoxStandard", CellAlign.Left	,0,string.Empty,true);
			// A forum with a URL opens that URL in a new window instead of ViewForum.aspx, and its
			// topic and post count cells are left empty.
			if (forum.URL != string.Empty)
				cell2.InnerHtml = string.Format("<b><a href=\"{0}\" target=_blank>{1}</a></b><br>{2}", forum.URL, forum.Name, forum.Description);
			else
				cell2.InnerHtml = string.Format("<b><a href=\"ViewForum.aspx?id={0}\">{1}</a></b><br>{2}", forum.ID, forum.Name, forum.Description);
			System.Web.UI.HtmlControls.HtmlTableCell cell3 = this.CreateCell(row, "BoxForumHeader", CellAlign.Center,60,forum.URL == string.Empty ? forum.TopicCount.ToString() : string.Empty);
			System.Web.UI.HtmlControls.HtmlTableCell cell4 = this.CreateCell(row, "BoxForumHeader", CellAlign.Center	,60,forum.URL == string.Empty ? forum.PostCount.ToString() : string.Empty);
			// last post date
			string verbage = string.Empty;
			// Users granted PermViewUserProfiles see the last poster's name linked to their
			// profile; others see plain text. The name is HTML-encoded in both cases.
			if (sess.UserDetails.PermViewUserProfiles == SyleLix.Library.Enums.PermissionResult.Granted )
			{
				if (forum.TopicCount >0)
				{
					verbage = string.Format("{0} by <a href=\"{1}/Users/ViewProfile.aspx?userid={2}\">{3}</a>",
						Utils.GeneratePostDate(forum.LastPost), Global.URL, forum.LastPoster, System.Web.HttpUtility.HtmlEncode(forum.LastPosterName));
				}
                // A LastPost whose year is 1000 blanks this cell even when verbage was built. A
                // forum with no topics is also blank, because verbage stays empty.
                System.Web.UI.HtmlControls.HtmlTableCell cell5 = this.CreateCell(row, "BoxStandard", CellAlign.Left, 300, forum.LastPost.Year == 1000 ? string.Empty : verbage, true);
			}
			else
			{
				if (forum.TopicCount >0)
				{
					verbage = string.Format("{0} by {1}",
						Utils.GeneratePostDate(forum.LastPost), System.Web.HttpUtility.HtmlEncode(forum.LastPosterName));
				}
                System.Web.UI.HtmlControls.HtmlTableCell cell5 = this.CreateCell(row, "BoxStandard", CellAlign.Left, 300, forum.LastPost.Year == 1000 ? string.Empty : verbage, true);
			}
		}

		#region Support methods for Codebehind.aspx
		/// <summary>
		/// Get RSS Feed Title
		/// </summary>
		public string GetFeedTitle() {
			// GetFeedTitle, GetFeedLink and GetFeedType all switch on Global.GlobalFeedType, so
			// they stay consistent. RSS_20 and Atom_10 each map to a title, a board-wide feed URL
			// and a MIME type, and any other type yields empty strings from all three.
			switch( Global.GlobalFeedType ) {
				case SyleLix.Library.Enums.FeedType.RSS_20:
					return this.GetBoardTitle() + " Board Posts (RSS 2.0)";
				case SyleLix.Library.Enums.FeedType.Atom_10:
					return this.GetBoardTitle() + " Board Posts (Atom 1.0)";
				default:
					return "";
			}
		}
		/// <summary>
		/// Get RSS/Atom Links
		/// </summary>
		public string GetFeedLink() {
			switch( Global.GlobalFeedType ) {
				case SyleLix.Library.Enums.FeedType.RSS_20:
					return Global.URL + "/ItemFeeds/RSS.aspx";
				case SyleLix.Library.Enums.FeedType.Atom_10:
					return Global.URL + "/ItemFeeds/Atom.aspx";
				default:
					return "";
			}
		}
		/// <summary>
		/// Get RSS/Atom Feed Type
		/// </summary>
		public string GetFeedType() {
			switch( Global.GlobalFeedType ) {
				case SyleLix.Library.Enums.FeedType.RSS_20:
					return "application/rss+xml";
				case SyleLix.Library.Enums.FeedType.Atom_10:
					return "application/atom+xml";
				default:
					return "";
			}
		}
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before the base OnInit runs.
		/// </summary>
		override protected void OnInit(System.EventArgs e)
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
