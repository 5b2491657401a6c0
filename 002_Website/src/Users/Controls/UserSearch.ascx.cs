/*
 * Turns the search form into a UserSearchEventArgs and raises OnUserSearch, leaving the actual
 * search to subscribers. Errors go to OnError with this control as sender.
 */
namespace SyleLix.WebSite.Users.Controls 
{
	public class UserSearch : SyleLix.WebSite.Classes.BaseControlClass
	{
		protected System.Web.UI.WebControls.DropDownList cmbSortBy;
		protected System.Web.UI.WebControls.DropDownList cmbSortOrder;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.TextBox edtUserName;
		protected System.Web.UI.WebControls.DropDownList cmbReturnCount;
		
		private SyleLix.Library.Delegates.EventUserSearch evOnUserSearch;
		public event SyleLix.Library.Delegates.EventUserSearch OnUserSearch 
		{
			add { evOnUserSearch = (SyleLix.Library.Delegates.EventUserSearch)System.Delegate.Combine(evOnUserSearch, value); }
			remove { evOnUserSearch = (SyleLix.Library.Delegates.EventUserSearch)System.Delegate.Remove(evOnUserSearch, value); }
		}

		private SyleLix.Library.Delegates.EventError evOnError;
		public event SyleLix.Library.Delegates.EventError OnError 
		{
			add { evOnError = (SyleLix.Library.Delegates.EventError)System.Delegate.Combine(evOnError, value); }
			remove { evOnError = (SyleLix.Library.Delegates.EventError)System.Delegate.Remove(evOnError, value); }
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// Trimming first means input made only of spaces, such as "   ", is rejected as
				// empty, while "  bob " is passed on as "bob".
				string searchPhrase = this.edtUserName.Text.Trim();
				
				if (searchPhrase.Length == 0)
					throw new System.Exception("Invalid Search Criteria");

				SyleLix.Library.Utilities.Utils U = new SyleLix.Library.Utilities.Utils();

				// The selected value is parsed to an int, with 50 as the fallback, and is then
				// cast straight to UserSearchCriteria.
				int searchCriteria = U.StrToIntDef(cmbSortBy.SelectedValue, 50);
												
				// The sort-order list gives true only for the value "1", and the result count
				// falls back to 50 when its value does not parse. With no subscriber the click
				// does nothing.
				if (this.evOnUserSearch != null)
					this.evOnUserSearch(this, new SyleLix.Library.Delegates.UserSearchEventArgs(searchPhrase, 
						(this.cmbSortOrder.SelectedValue=="1"), (SyleLix.Library.Enums.UserSearchCriteria)searchCriteria, 
						U.StrToIntDef(cmbReturnCount.SelectedValue, 50)));
			} 
			catch(System.Exception E) 
			{
				if (this.evOnError != null)
					this.evOnError(this, new SyleLix.Library.Delegates.ErrorEventArgs(E));		
			}
		}

		/// <summary>
		/// Reads and writes the raw text box value, so unlike the search itself it is not trimmed.
		/// </summary>
		public string SearchText 
		{
			get { return this.edtUserName.Text; }
			set { this.edtUserName.Text = value; }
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
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
