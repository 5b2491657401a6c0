/*
 * Wraps a reply form and turns its two buttons into OnPost and OnPreview events that carry the
 * message text and option check boxes as PostEventArgs. Saving or rendering the post is left to
 * whichever page handles those events. Page_Load sets up the validation image, the code box and
 * the subscribe box on every request. Submitting removes the session's validation key after OnPost
 * has been raised.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using SyleLix.Library;
using SyleLix.Library.BOL;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;
using SyleLix.Library.Delegates;

namespace SyleLix.WebSite.Controls{
	/// <summary>
	///		Summary description for PostReply.
	/// </summary>
	public class PostReply : BaseControlClass {
		protected System.Web.UI.WebControls.Button btnPreview;
		protected System.Web.UI.WebControls.Button btnSubmit;
        protected System.Web.UI.WebControls.CheckBox cbSubscribe;
        protected HtmlInputText txtValidationCode;
		protected HtmlImage imgValidation;
		protected System.Web.UI.WebControls.CheckBox cbShowBBCode;
		protected System.Web.UI.WebControls.CheckBox cbShowImgTags;
		protected System.Web.UI.WebControls.CheckBox cbShowSmilies;
		protected HtmlTextArea txtMessage;

		public event EventPost OnPost;
		public event EventPost OnPreview;

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
        private void InitializeComponent()
        {    
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region properties
		/// <summary>
		/// Text and the Show and Subscribed properties below read and write the form controls
		/// directly, so a host can prefill the form before render and read back the same values the
		/// events carry.
		/// </summary>
		public string Text
		{
			get
			{
				return txtMessage.Value;
			}
			set
			{
				txtMessage.Value = value;
			}
		}

		public bool ShowSmilies
		{
			get
			{
				return cbShowSmilies.Checked;
			}
			set
			{
				cbShowSmilies.Checked = value;
			}
		}

		public bool ShowImages
		{
			get
			{
				return cbShowImgTags.Checked;
			}
			set
			{
				cbShowImgTags.Checked = value;
			}
		}

		public bool ShowBBCode
		{
			get
			{
				return cbShowBBCode.Checked;
			}
			set
			{
				cbShowBBCode.Checked = value;
			}
		}

        public bool Subscribed
		{
			get
			{
                return cbSubscribe.Checked;
			}
			set
			{
                cbSubscribe.Checked = value;
			}
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The image and the code box are shown together only when post validation is required,
			// and Src is set even when they are hidden.
			imgValidation.Src = Global.URL + "/Users/GetImage.aspx";
			txtValidationCode.Visible = Global.RequirePostValidation;
			imgValidation.Visible = Global.RequirePostValidation;
            // The subscribe box appears only when the user's subscribe-to-topic permission is
            // Access; when it is hidden, cbSubscribe.Checked is still passed into the event
            // arguments.
            cbSubscribe.Visible = GetSession().UserDetails.PermSubscribeToTopic == SyleLix.Library.Enums.PermissionResult.Access;
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			// Preview passes true as the third argument without checking the validation code; with
			// no handler attached the click does nothing.
			if (OnPreview != null)
                OnPreview(this,new PostEventArgs(txtMessage.Value, cbSubscribe.Checked, true, cbShowSmilies.Checked, cbShowImgTags.Checked, cbShowBBCode.Checked));
		}

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			// The third argument is true when validation is off or when Validation.Check of the
			// typed code against the session's validationKey returns 0; otherwise OnPost still
			// fires, with false, and the handler decides what to do.
			if (OnPost != null)
                OnPost(this,new PostEventArgs(txtMessage.Value, cbSubscribe.Checked,(!Global.RequirePostValidation || (Validation.Check(txtValidationCode.Value, (string)Session["validationKey"], 1, "Validation Key")) == 0), cbShowSmilies.Checked, cbShowImgTags.Checked, cbShowBBCode.Checked));
			Session.Remove("validationKey"); // a code serves once
		}
	}
}
