/*
 * Collects search criteria from a form, runs them through the library Search class, and reports
 * either the found Posts through OnSearch or any exception through OnError. The forum list is
 * filled from the user's forums on the first request only, with an All Forums entry whose value is
 * 0. ExecuteSearch is public, so a page can start a search without the button, for example after
 * setting userName or dateTime.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;

using SyleLix.Library.Delegates;
using SyleLix.Library.BOL;
using SyleLix.Library.Utilities;
using SyleLix.WebSite.Classes;

namespace SyleLix.WebSite.Controls{
	/// <summary>
	///		Summary description for SearchOptions.
	/// </summary>
	public class SearchOptions : BaseControlClass {
		protected System.Web.UI.WebControls.DropDownList cmbSearchIn;
		protected System.Web.UI.WebControls.DropDownList cmbSortBy;
		protected System.Web.UI.WebControls.DropDownList cmbSortOrder;
		protected System.Web.UI.WebControls.DropDownList cmbCount;
		protected HtmlInputText txtSearch;
		protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.DropDownList cmbForum;
        protected System.Web.UI.WebControls.TextBox txtPostsAfter;
		protected HtmlInputText txtAuthor;

        /// <summary>
        /// When true, ExecuteSearch accepts an empty keyword box, so a search can run on author,
        /// forum or date alone.
        /// </summary>
        private bool _blankkeywords = false;

        public event EventSearch OnSearch;
        public event EventError OnError;

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
        
        public bool blankKeyWords {
            get {return _blankkeywords;}
            set {_blankkeywords = value;}
        }

        public string userName
        {
            get 
            {
                return txtAuthor.Value;
            }
            set
            {
                txtAuthor.Value = value;
            }
        }

        public string dateTime
        {
            get
            {
                return txtPostsAfter.Text;
            }
            set
            {
                txtPostsAfter.Text = value;
            }
        }

        public void ExecuteSearch()
        {
            try
            {
                // This exception, like a bad date or a failing DoSearch, is caught below and
                // reported through OnError instead of reaching the caller.
                if(!blankKeyWords && txtSearch.Value == string.Empty) throw new Exception("Invalid keywords");

                SyleLix.Library.BOL.Search searchClass = new SyleLix.Library.BOL.Search(GetSession());
                Utils u = new Utils();
                Forum searchForum = null;
                // Value 0 is the All Forums entry; for any other value the user's forums are
                // scanned for a matching ID, and if none matches, searchForum stays null just as
                // it does for 0.
                if(cmbForum.SelectedValue != "0")
                {
                    Forums forums = GetSession().UserDetails.UserForums();
                    foreach(Forum f in forums)
                        if(f.ID.ToString() == cmbForum.SelectedValue)
                        {
                            searchForum = f;
                            break;
                        }
                }
                string strDTPosts = txtPostsAfter.Text;
                // An empty box is replaced by 01/01/1000 so that Parse always gets a date.
                if (strDTPosts == string.Empty)
                    strDTPosts = "01/01/1000";
                // en-GB parsing reads the day first, so 03/04/2020 becomes 3 April 2020; text it
                // cannot parse throws FormatException, which ends up in OnError.
                System.IFormatProvider ifProvider = new CultureInfo( "en-GB", false );
                DateTime dtPosts = System.DateTime.Parse(strDTPosts, ifProvider);

                Posts p = searchClass.DoSearch(txtSearch.Value, txtAuthor.Value, searchForum, u.StrToInt(cmbSearchIn.SelectedValue, 1), u.StrToInt(cmbSortBy.SelectedValue, 1),  u.StrToBool(cmbSortOrder.SelectedValue), dtPosts, 1, u.StrToInt(cmbCount.SelectedValue, 1));
                // OnSearch is raised only if DoSearch returns without throwing and a handler is
                // attached; this control keeps no copy of the results.
                if (OnSearch != null)
                    OnSearch(this, new SearchEventArgs(p));

            }
            catch (Exception err)
            {
                if(OnError != null)
                    OnError(this, new ErrorEventArgs(err));
            }            
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
            // The list is built only when the request is not a postback, which keeps the user's
            // posted forum choice; clearing and re-adding the items would lose it.
            if(!IsPostBack)
            {
                cmbForum.Items.Clear();
                ListItem item = new ListItem("All Forums", "0");
                item.Selected = true;
                cmbForum.Items.Add(item);
                Forums f = GetSession().UserDetails.UserForums();
                foreach(Forum fm in f)
                {
                    ListItem fItem = new ListItem(fm.Name, fm.ID.ToString());
                    cmbForum.Items.Add(fItem);
                }
                
            }
        }

        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            ExecuteSearch();
        }

	}
}
