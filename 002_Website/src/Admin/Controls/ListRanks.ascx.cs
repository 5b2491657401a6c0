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


	/// <summary>
	/// Grid of ranks that raises OnEditRank when a row's EDIT command is clicked.
	/// </summary>
	public class ListRanks : BaseAdminControlClass
	{
		protected System.Web.UI.WebControls.DataGrid grdRanks;
		#region methods
		public void Refresh()
		{
			LoadRanks();
		}
		#endregion
		#region events
		private event EventRank _eventeditrank;
		public event EventRank OnEditRank {add {_eventeditrank += value;} remove {_eventeditrank -= value;}}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binds only on the first request; later rebinds go through Refresh.
			if(!IsPostBack) Refresh();
		}

		#region controller methods
		private void LoadRanks()
		{
			// load data
			grdRanks.DataSource = AdminClass.RanksGet();
			grdRanks.DataBind();
		}
		#endregion

		#region grid events
		private void grdRanks_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// get current rank id
			Utils u = new Utils();
			// Cell 0 holds the rank id; -1 is passed as the default.
			long id = u.StrToIntDef(e.Item.Cells[0].Text,-1);
			
			// get rank from the ranks list
			Rank r = AdminClass.Ranks.IndexOf(id);		

			switch(e.CommandName)
			{
				// Only EDIT is handled, and only when someone is subscribed; any other command
				// name does nothing.
				case("EDIT"):
					// an edit comman, let any listeners know
					if(_eventeditrank != null) _eventeditrank(this,new RanksEventArgs(r));
					break;
			}
		}
		#endregion

		protected void RanksList_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e) 
		{
			// A row whose fourth cell does not start with a Button is left unstyled instead of
			// failing; the row class below is still set.
			try
			{
				//depends on the type of item which is created
				if (e.Item.ItemType == ListItemType.Item ||e.Item.ItemType == ListItemType.AlternatingItem)
				{
					Button btnSelect = (Button)e.Item.Cells[3].Controls[0];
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
			this.grdRanks.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdRanks_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
