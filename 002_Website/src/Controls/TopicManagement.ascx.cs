/*
 * Edits one topic: renames it, toggles sticky and closed, moves it to another forum or deletes it,
 * with each control enabled only for users who hold the matching permission. The host must set
 * Topic on every request before this control's Load, because _topic is a plain field that is not
 * kept between postbacks and both click handlers use it. Page_Load fills the form only on the
 * first request; after that the posted values drive btnUpdate_Click.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.Library.BOL;
using SyleLix.Library.Enums;
using SyleLix.Library.Utilities;
using SyleLix.Library.Exceptions;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Controls{
	/// <summary>
	///		Summary description for TopicManagement.
	/// </summary>
	public class TopicManagement : BaseUserControlClass {
		protected System.Web.UI.WebControls.Button btnUpdate;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
		protected HtmlInputText edtTopicName;
		protected System.Web.UI.WebControls.CheckBox cbSticky;
		protected System.Web.UI.WebControls.CheckBox cbClosed;
		protected System.Web.UI.WebControls.CheckBox cbConfirmDelete;
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td3;
		protected System.Web.UI.WebControls.DropDownList lstForums;

		protected Topic _topic = null;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if((!IsPostBack)&&(_topic != null))
            {
                LoadTopic();
                LoadForums();
            }
		}

		/// <summary>
		/// Lists every forum of every category in the session's UserCategories in one flat dropdown
		/// and preselects the topic's current forum.
		/// </summary>
		private void LoadForums()
		{
            lstForums.Items.Clear();

            UserSession u = GetSession();
			Categories c = u.UserCategories;
			for (int i =0; i < c.Count; i++)
			{
				Category category = c[i];
				for (int j = 0; j < category.Forums.Count; j++)
				{
					Forum f = category.Forums[j];
					ListItem it = new ListItem(f.Name, f.ID.ToString());
					it.Selected = (f.ID == _topic.Forum.ID);
					lstForums.Items.Add(it);
				}
			}
        }

        private void LoadTopic()
        {
            edtTopicName.Value = _topic.Subject;
            cbSticky.Checked = _topic.Sticky;
            cbClosed.Checked = _topic.Closed;
            UserSession u = GetSession();
			cbSticky.Enabled = (u.UserDetails.PermTopicStick == SyleLix.Library.Enums.PermissionResult.Access);
			cbClosed.Enabled = (u.UserDetails.PermTopicClose == SyleLix.Library.Enums.PermissionResult.Access);
			cbConfirmDelete.Enabled = (u.UserDetails.PermTopicDelete == SyleLix.Library.Enums.PermissionResult.Access);
			btnDelete.Enabled = cbConfirmDelete.Enabled;
			lstForums.Enabled = (u.UserDetails.PermTopicMove == SyleLix.Library.Enums.PermissionResult.Access);
        }

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Deleting needs both the permission, which enables the box, and the box being ticked;
			// otherwise the click does nothing.
			if (cbConfirmDelete.Enabled && cbConfirmDelete.Checked)
			{
                // The forum ID is read before Delete so the redirect can go to the forum that held
                // the topic.
                long id = _topic.Forum.ID;
				_topic.Delete();
				DoRedirect("/ViewForum.aspx?id=" + id);
			}
		}

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			// Each flag is written only when its box is enabled and differs from the topic. For
			// example, Sticky true with the box cleared sets Sticky to false; unchanged flags are
			// not written.
			if ((cbSticky.Enabled) &&(((!cbSticky.Checked) && (_topic.Sticky))||(cbSticky.Checked && (!_topic.Sticky))))
				_topic.Sticky = cbSticky.Checked;
			if ((cbClosed.Enabled) &&((((!cbClosed.Checked)&&(_topic.Closed)) || ((cbClosed.Checked)&&(!_topic.Closed)))))
				_topic.Closed = cbClosed.Checked;
			if (edtTopicName.Value != _topic.Subject)
			{
				// An emptied name throws here, after the flag assignments above, and the exception
				// is not caught in this control.
				if(edtTopicName.Value == string.Empty)
					throw new Exception("Invalid Topic Name");
				_topic.Subject = edtTopicName.Value;
			}
			Utils u = new Utils();
			// A selection that cannot be parsed gives 0; the topic moves only when the ID differs
			// and Forum.Find returns a forum.
			long id = u.StrToIntDef(lstForums.SelectedValue, 0);
			if (id != _topic.Forum.ID)
			{
				Forum f = Forum.Find(GetSession(),id);
				if (f != null)
					_topic.Forum = f;
			}
			
			DoRedirect("/ViewTopic.aspx?id=" + _topic.ID);
		}

		#region properties
		public Topic Topic
		{
			get
			{
				return _topic;
			}
			set
			{
				if(value == null)
					throw new  SyleLix.Library.Exceptions.TopicException("Invalid Topic");
				_topic = value;
			}
		}
		#endregion

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
