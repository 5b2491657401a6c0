namespace SyleLix.WebSite.Admin.Controls
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.WebSite.Classes;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Delegates;
	using SyleLix.Library.Utilities;


	public class ForumList : BaseAdminControlClass
	{
		#region events
		private event EventForum _eventeditforum;
		public event EventForum OnEditForum {add {_eventeditforum += value;} remove {_eventeditforum -= value;}}
		#endregion

		protected System.Web.UI.WebControls.DataGrid grdForums;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		private Category _category;
		public Category Category
		{
			get{return _category;}
			set
			{
				_category = value;
				// Binds only on first request; postbacks keep the viewstate rows, so call
				// ForceUpdate after changes.
				if(!IsPostBack) LoadForums();
			}
		}

		public void ForceUpdate()
		{
			LoadForums();
		}
		

		#region grid events

		private void grdForums_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// get current forum id
			Utils u = new Utils();
			// Cell 0 holds the forum id; unparsable text yields -1.
			long id = u.StrToIntDef(e.Item.Cells[0].Text,-1);
			
			// get forum from the category's forums
			Forum f = AdminClass.ForumsGet(_category).IndexOf(id);		

			// Only EDIT is handled; other commands are ignored.
			switch(e.CommandName)
			{
				case("EDIT"):
					// an edit comman, let any listeners know
					if(_eventeditforum != null) _eventeditforum(this,new ForumEventArgs(f));
					break;
			}
		}

		private void LoadForums()
		{
			// load data
			grdForums.DataSource = AdminClass.ForumsGet(_category);
			grdForums.DataBind();

		}

		private void grdForums_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// Set the page before rebinding, or DataBind renders the old page.
			grdForums.CurrentPageIndex = e.NewPageIndex;
			LoadForums();
		}

		#endregion



		protected void ForumList_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) 
		{
			try
			{
				//depends on the type of item which is created
				if (e.Item.ItemType == ListItemType.Item ||e.Item.ItemType == ListItemType.AlternatingItem)
				{
					// Cell 4 must hold the select button first; otherwise the cast throws, the
					// catch skips the button style, and the row class below is still set.
					Button btnSelect = (Button)e.Item.Cells[4].Controls[0];
					btnSelect.CssClass="ButtonControl";
				}
			}
			catch
			{
			}

			if(e.Item.ItemType == ListItemType.Header) e.Item.CssClass = "BoxHeader";
			else e.Item.CssClass = "BoxStandard";
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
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
			this.grdForums.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdForums_ItemCommand);
			this.grdForums.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.grdForums_PageIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
