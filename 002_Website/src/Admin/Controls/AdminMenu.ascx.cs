/*
 * Admin menu control that only wires its empty Load handler and relies on the base admin check
 * during Init.
 */
using System;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Admin.Controls
{
    public class AdminMenu : BaseAdminControlClass
    {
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
