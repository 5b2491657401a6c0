/*
 * Collects sign-up details and creates the account through the session, but only when the typed
 * validation code matches the one the GetImage page stored under the "validationKey" session
 * entry. Success is announced through OnUserCreated. Every exception along the way, whether from
 * field checks, the key comparison or user creation, goes to OnUpdateError subscribers and is
 * otherwise dropped. The homepage field is passed on but never checked.
 */
namespace SyleLix.WebSite.Users.Controls 
{
	public class SignupUser : SyleLix.WebSite.Classes.BaseControlClass
	{
		protected System.Web.UI.WebControls.Button btnCreateAccount;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td1;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td3;
		protected System.Web.UI.HtmlControls.HtmlInputText txtEmail;
		protected System.Web.UI.HtmlControls.HtmlInputText txtUsername;
		protected System.Web.UI.HtmlControls.HtmlInputText txtRealname;		
		protected System.Web.UI.HtmlControls.HtmlInputText txtLocation;
		protected System.Web.UI.HtmlControls.HtmlInputText txtHomepage;
		protected System.Web.UI.HtmlControls.HtmlInputText txtValidationCode;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td4;

		private SyleLix.Library.Delegates.EventUserCreated evOnUserCreated;
		public event SyleLix.Library.Delegates.EventUserCreated OnUserCreated 
		{
			add { evOnUserCreated = (SyleLix.Library.Delegates.EventUserCreated)System.Delegate.Combine(evOnUserCreated, value); }
			remove { evOnUserCreated = (SyleLix.Library.Delegates.EventUserCreated)System.Delegate.Remove(evOnUserCreated, value); }
		}

		private SyleLix.Library.Delegates.EventFailed evOnUpdateError;
		public event SyleLix.Library.Delegates.EventFailed OnUpdateError 
		{
			add { evOnUpdateError = (SyleLix.Library.Delegates.EventFailed)System.Delegate.Combine(evOnUpdateError, value); }
			remove { evOnUpdateError = (SyleLix.Library.Delegates.EventFailed)System.Delegate.Remove(evOnUpdateError, value); }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		private void btnCreateAccount_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Each required field is checked with the same rule value 1. The first failing
				// check throws and skips every later step, including the key comparison.
				SyleLix.Library.Utilities.Validation.Check(txtUsername.Value, 1, "Username");
				SyleLix.Library.Utilities.Validation.Check(txtEmail.Value, 1, "EMail");
				SyleLix.Library.Utilities.Validation.Check(txtRealname.Value, 1, "Real name");
				SyleLix.Library.Utilities.Validation.Check(txtLocation.Value, 1, "Location");

				// A zero result counts as a match, and anything else throws ValidationException
				// below. The session entry is cast to string, so a missing entry arrives as null.
				if (SyleLix.Library.Utilities.Validation.Check(txtValidationCode.Value, (string)this.Session["validationKey"], 1, "Validation Key")==0)
				{					
					this.Session.Remove("validationKey"); // a code serves once
					SyleLix.Library.BOL.UserSession session = GetSession();

					// The client address from the request is passed along with the entered fields.
					session.UserCreate(txtUsername.Value, txtEmail.Value, txtRealname.Value, txtLocation.Value, txtHomepage.Value, this.Request.UserHostAddress);


					if (evOnUserCreated != null)
						evOnUserCreated(this, new System.EventArgs());
				}
				else // doesn't match
					throw new SyleLix.Library.Exceptions.ValidationException("Validation Keys do not match");
			}
			catch(System.Exception E)
			{
				// With no subscriber the exception is swallowed and nothing reports the failure.
				if (evOnUpdateError != null)
					evOnUpdateError(E);
			}
		}

		#region Web Form Designer generated code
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
			this.btnCreateAccount.Click += new System.EventHandler(this.btnCreateAccount_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
