/*
 * Renders one forum post as a table: poster details, the processed message with its edit note and
 * signature, a date header, a post-number anchor, and Quote, Edit and Delete buttons. The host
 * sets Post first and then PostCount, LastPost or Preview, whose setters write the number cell at
 * once using _post.ID. Page_Load then fetches the session and, if a post is set, calls
 * LoadPostDetails. The buttons only redirect to other pages, carrying the post or topic ID.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.Library.Utilities;
using SyleLix.Library.BOL;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Controls{
	/// <summary>
	///		Summary description for ViewPost.
	/// </summary>
	public class ViewPost : BaseControlClass {
		private SyleLix.Library.BOL.Post _post;

		#region properties
		private bool _lastpost = false;

		/// <summary>
		/// The last setter called wins: LastPost, PostCount and Preview each overwrite
		/// cellPostNumber, so Preview should be set last if it is meant to blank the number.
		/// </summary>
		public bool LastPost
		{
			get
			{
                return _lastpost;
			}
			set
			{
                _lastpost = value;
                if(_lastpost)
                    cellPostNumber.InnerHtml = string.Format("<div id=\"p{0}\"></div><div id=\"new\"><div>#{1}",_post.ID, _postcount);
				else
                    cellPostNumber.InnerHtml = string.Format("<div id=\"p{0}\"></div>#{1}",_post.ID, _postcount);
			}
		}

        private int _postcount;

        public int PostCount
        {
            get
            {
                return _postcount;
            }
            set
            {
                _postcount = value;
				// For post ID 42 and count 7 this writes <div id="p42"></div>#7, an anchor target
				// followed by the visible number; _post must already be set.
				cellPostNumber.InnerHtml = string.Format("<div id=\"p{0}\"></div>#{1}",_post.ID, _postcount);
            }
        }

		public SyleLix.Library.BOL.Post Post
		{
			get
            {
                return _post;
            }
			set
			{
                _post = value;
			}
		}

		private bool _preview = false;

		public bool Preview
		{
			get
            {
                return _preview;
            }
			set
            {
				_preview = value;
				if(_preview)
					cellPostNumber.InnerHtml = "&nbsp;";
            } 
		}
		#endregion
		protected System.Web.UI.HtmlControls.HtmlTable Table1;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellPostDate;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellPostNumber;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellMessage;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellUserDetails;
		protected System.Web.UI.HtmlControls.HtmlTableCell cellOptions;
		protected System.Web.UI.WebControls.Button btnQuote;
		protected System.Web.UI.WebControls.Button btnEdit;
		protected System.Web.UI.WebControls.Button btnDelete;
		/// <summary>
		/// Set in Page_Load and read by the loaders, so calling LoadPostDetails before Load would
		/// find it null.
		/// </summary>
		private UserSession _session;

        /// <summary>
        /// Public so a host can render a post it sets after Load; each loader fills its own cells.
        /// </summary>
        public void LoadPostDetails()
        {
            LoadUserDetails();
            LoadMesageDetails();
            LoadHeaderDetails();
			LoadOptionDetails();
        }
                
		private void btnQuote_Click(object sender, System.EventArgs e)
		{
			DoRedirect(string.Format("/Post.aspx?topicid={0}&quoteid={1}",_post.TopicID, _post.ID));		
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			DoRedirect(string.Format("/DeletePost.aspx?PostID={0}",_post.ID));		
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			_session = GetSession();
            if (_post != null)
                LoadPostDetails();
		}
		
		private void LoadOptionDetails()
		{
            if (_preview)
            {
                btnDelete.Visible= false;
				btnQuote.Visible= false;
                btnEdit.Visible= false;
            }
            else
            {
                // Delete shows for anyone with delete-all permission, or for the post's author
                // with delete-own permission. Edit follows the same owner-or-all rule with the
                // edit permissions, and Quote needs permission to post.
                btnDelete.Visible =(_session.UserDetails.PermDeletePosts == SyleLix.Library.Enums.PermissionResult.Access) || ((_session.UserDetails.ID == _post.UserID)&&(_session.UserDetails.PermDeleteOwnPost == SyleLix.Library.Enums.PermissionResult.Access));
                btnQuote.Visible = _session.UserDetails.PermPostToForum == SyleLix.Library.Enums.PermissionResult.Access; 
                btnEdit.Visible =(((_session.UserDetails.ID == _post.UserID)&&(_session.UserDetails.PermEditOwnPost == SyleLix.Library.Enums.PermissionResult.Access))||(_session.UserDetails.PermEditAllPosts == SyleLix.Library.Enums.PermissionResult.Access));
            }
		}

		private void LoadHeaderDetails()
		{
            if (_preview)
                cellPostDate.InnerText = "Post Preview";
            else
                cellPostDate.InnerText = Utils.GeneratePostDate(_post.Posted);
		}
		
		/// <summary>
		/// Builds one of three headers: a profile link plus rank when the poster exists and
		/// profiles may be viewed, the bare encoded name when no User is attached, and the name
		/// plus rank otherwise.
		/// </summary>
		private void LoadUserDetails()
		{
			User u = _post.User;
			string userDetails="";

			if ((u != null) && (_session.UserDetails.PermViewUserProfiles == SyleLix.Library.Enums.PermissionResult.Access))
				userDetails = string.Format("<B><A HREF=\"Users/ViewProfile.aspx?UserID={0}\">{1}</A></B><BR><B>{2}</B>",_post.UserID, HttpUtility.HtmlEncode(_post.UserName),_post.User.Rank);
			else if (u == null)
				userDetails = string.Format("<B>{0}</B>" ,HttpUtility.HtmlEncode(_post.UserName));
			else
				userDetails = string.Format("<B>{0}</B><BR><B>{1}</B>" ,HttpUtility.HtmlEncode(_post.UserName) ,_post.User.Rank);
			// The avatar, statistics, admin-only IP line and website link are added only when a
			// User exists; the website link also needs Utils.IsWebAddress to accept the URL.
			if((u != null)&&(u.Avatar != string.Empty)&&Global.AllowAvatars)
				userDetails += string.Format("<br><img src=\"{0}\" border=0 width=80 height=80>",HttpUtility.HtmlAttributeEncode(u.Avatar));
            
            if (u != null)
			{
                // The format slots are {0} site URL, {1} location, {2} registration date, {3} post
                // count, {4} topic count and {5} the user ID used in both search links.
                userDetails += string.Format("<P>Location: {1}<BR>Registered: {2}<BR>Posts: <a href=\"{0}/Search.aspx?type=Posts&UserID={5}\">{3}</a><BR>Topics: <a href=\"{0}/Search.aspx?type=Topics&UserID={5}\">{4}</a>",
					Global.URL, HttpUtility.HtmlEncode(u.Location), Utils.GeneratePostDate(u.Registered), u.PostCount, u.TopicCount,u.ID);
                
                if(_session.IsAdmin)
					userDetails +=string.Format("<BR>IP Address: {0}",_post.IPAddress);

				if (Utils.IsWebAddress(u.URL))
                    userDetails += string.Format("<P><A HREF=\"{0}\" target=\"_blank\">Website</a>", HttpUtility.HtmlAttributeEncode(u.URL));
                
            }
            cellUserDetails.InnerHtml = userDetails + "<P>";
        }
		
		private void LoadMesageDetails()
		{
			Utils u = new Utils(Global.URL);
            // The message goes through PreProcessPost with the post's own smiley, image and BBCode
            // flags, and the signature below uses the same flags.
            string message = u.PreProcessPost(_session, _post.Message, _post.ShowSmilies, _post.ShowImgTags, _post.ShowBBCode);
            
            // The edit note is left out of previews, and also when LastEdit has year 1000 or no
            // editor name is stored; both must be present for it to show.
            if (!_preview)
                if(_post.LastEdit.Year != 1000 && _post.LastEditUserName != "")
					message  += string.Format("<P><I>Last Edited: {0} by {1}</I>",Utils.GeneratePostDate(_post.LastEdit),HttpUtility.HtmlEncode(_post.LastEditUserName));
                
			if(_post.ShowSignature)
				message += "<P>_________________________<P>" + u.PreProcessPost(_session, _post.Signature, _post.ShowSmilies, _post.ShowImgTags, _post.ShowBBCode);

			cellMessage.InnerHtml = message;
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			DoRedirect(string.Format("/Post.aspx?topicid={0}&postid={1}",_post.TopicID, _post.ID));		
		}
		
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			this.btnQuote.Click += new System.EventHandler(this.btnQuote_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
