/*
 * A help control for nested tags that inherits BaseControlClass and hooks an empty Page_Load, so
 * it adds no behaviour beyond its base class.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Help.Controls{
	/// <summary>
	///		Summary description for NestedTags.
	/// </summary>
	public class NestedTags : BaseControlClass {
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
