/*
 * Gathers a new topic's subject, message, subscription and formatting choices and hands them to
 * the host through OnPost or OnPreview. When the board requires post validation, it also shows a
 * validation image and code box and checks the typed code against a key kept in session.
 */
using System;

using SyleLix.Library;
using SyleLix.Library.Utilities;

namespace SyleLix.WebSite.Controls
{
	public class PostNewTopic : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.WebControls.Button btnPreview;
		protected System.Web.UI.HtmlControls.HtmlInputText txtSubject;
		protected System.Web.UI.WebControls.CheckBox cbSubscribe;
		protected System.Web.UI.HtmlControls.HtmlInputText txtValidationCode;
		protected System.Web.UI.HtmlControls.HtmlImage imgValidation;
		protected System.Web.UI.WebControls.CheckBox cbShowBBCode;
		protected System.Web.UI.WebControls.CheckBox cbShowImgTags;
		protected System.Web.UI.WebControls.CheckBox cbShowSmilies;
		protected System.Web.UI.HtmlControls.HtmlTextArea txtMessage;

		public event Library.Delegates.EventTopic OnPost;
		public event Library.Delegates.EventTopic OnPreview;
		#region web form designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The image and code box are shown only while Global.RequirePostValidation is set.
			imgValidation.Src = Global.URL + "/Users/GetImage.aspx";
			this.txtValidationCode.Visible = Global.RequirePostValidation;
			this.imgValidation.Visible = Global.RequirePostValidation;
		}
		#region button event handlers
		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			// The fourth argument is true when validation is off, or when Validation.Check returns
			// 0 for the typed code against the session's validationKey. What to do with a false
			// value is left to the OnPost handler.
			if(null!=OnPost)
				OnPost(this, new Library.Delegates.TopicEventArgs(
					txtSubject.Value,
					txtMessage.Value, 
					cbSubscribe.Checked, 
					(Global.RequirePostValidation == false || Validation.Check(txtValidationCode.Value, (string)Session["validationKey"], 1, "Validation Key") == 0), 
					this.cbShowSmilies.Checked,
					this.cbShowImgTags.Checked,
					this.cbShowBBCode.Checked));
			// Runs whether or not a handler is attached, so every submit clears the stored key.
			Session.Remove("validationKey"); // a code serves once
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			// Previews always report the input as valid, so a preview never depends on the
			// validation code.
			if(null!=OnPreview)
				OnPreview(this, new Library.Delegates.TopicEventArgs(
					this.txtSubject.Value, 
					this.txtMessage.Value, 
					cbSubscribe.Checked,
					true	, // fool the system as the user might not have set thing correctly.
					this.cbShowSmilies.Checked, 
					this.cbShowImgTags.Checked, 
					this.cbShowBBCode.Checked));
		}
		#endregion
		#region public methods
		/// <summary>
		/// These properties read and set the formatting check boxes directly, letting the host
		/// preset or read them outside the events.
		/// </summary>
		public bool ShowSmilies
		{
			get { return this.cbShowSmilies.Checked;}
			set { this.cbShowSmilies.Checked = value;}
		}
		public bool ShowImages
		{
			get { return this.cbShowImgTags.Checked;}
			set { this.cbShowImgTags.Checked = value;}
		}
		public bool ShowBBCode
		{
			get { return this.cbShowBBCode.Checked;}
			set { this.cbShowBBCode.Checked = value;}
		}
		#endregion
	}
}
