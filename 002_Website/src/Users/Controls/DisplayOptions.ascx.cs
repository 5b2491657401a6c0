/*
 * A profile control for language and style choices. On the first load it adds the style list
 * entries and then selects the user's saved language and style. On click it saves the two selected
 * values through the user object and raises OnUserDisplayOptionsChanged with that user. Any
 * exception raised during the save is passed to OnUpdateError subscribers.
 */
using System;
using System.Web.UI.WebControls;

using SyleLix.Library.Delegates;

namespace SyleLix.WebSite.Users.Controls
{
	public class DisplayOptions : SyleLix.WebSite.Classes.BaseUserControlClass	{
		protected System.Web.UI.WebControls.Button btnUpdateDisplayOptions;
		protected System.Web.UI.WebControls.DropDownList cmbStyle;
		protected System.Web.UI.WebControls.DropDownList cmbLanuages;

		private event EventUser UserDisplayOptionsChanged;
		public event EventUser OnUserDisplayOptionsChanged {
			add	{ UserDisplayOptionsChanged = (EventUser)Delegate.Combine(UserDisplayOptionsChanged, value); }
			remove	{ UserDisplayOptionsChanged = (EventUser)Delegate.Remove(UserDisplayOptionsChanged, value); }
		}

		private event EventFailed Failed;
		public event EventFailed OnUpdateError {
			add	{ Failed = (EventFailed)Delegate.Combine(Failed, value); }
			remove	{ Failed = (EventFailed)Delegate.Remove(Failed, value); }
		}

		private void Page_Load(object sender, System.EventArgs e) {
			if (!IsPostBack) {
				// Style entries must be added before LoadUserOptions runs, because selection can
				// only match items that already exist in the lists.
				LoadStyleSheetNames();
				LoadUserOptions();
			}
		}

		private void LoadUserOptions() {
			SyleLix.Library.BOL.User profile = GetSession().UserDetails;
			// An item is selected when its Value equals the saved setting exactly. If no item
			// matches, none is marked and the list shows its first entry.
			foreach (ListItem	item in cmbLanuages.Items) 
				item.Selected = (item.Value == profile.Language);
			foreach (ListItem	item in cmbStyle.Items) 
				item.Selected = (item.Value == profile.Style);
		}

		/// <summary>
		/// Only "Default" is added, so cmbStyle offers a single choice.
		/// </summary>
		private void LoadStyleSheetNames() {
			ListItem item = new ListItem("Default", "Default");
			cmbStyle.Items.Add(item);
		}

		private void btnUpdateDisplayOptions_Click(object sender, System.EventArgs e) {
			try {
				// update the current profile
				SyleLix.Library.BOL.User profile = GetSession().UserDetails;
				// SelectedValue is read from the posted lists, so it is whatever item the user
				// left selected.
				profile.UpdateDisplayOptions(cmbLanuages.SelectedValue, cmbStyle.SelectedValue);
				// raise the event if other controls are subscribed
				if (UserDisplayOptionsChanged != null)
					UserDisplayOptionsChanged(this, profile);
			}
			catch(Exception ex) {
				if (Failed != null)
					Failed(ex);
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)	{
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
		private void InitializeComponent() {
			this.btnUpdateDisplayOptions.Click += new System.EventHandler(this.btnUpdateDisplayOptions_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
