/*
 * Shows a user group's permissions split between an assigned and an unassigned list box, and moves
 * the selected items between them while recording each change through AdminClass. The host sets
 * UserGroup. On first load this fills both lists by asking AdminClass about each Task value. On
 * postbacks the list boxes keep their items through view state. Each item's text is the Task name
 * and its value is the numeric Task, and the button handlers parse that value back.
 */
namespace SyleLix.WebSite.Admin.Controls
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using SyleLix.WebSite.Classes;

	using SyleLix.Library.Utilities;
	using SyleLix.Library.BOL;
	using SyleLix.Library.Enums;
	using SyleLix.Library.Delegates;
	

	public class EditUserGroupPermissions : BaseAdminControlClass
	{
		protected System.Web.UI.WebControls.ListBox lstUnassignedPerms;
		protected System.Web.UI.WebControls.ListBox lstAssignedPerms;
		protected System.Web.UI.WebControls.Button btnUnassignGroup;
		protected System.Web.UI.WebControls.Button btnAssignGroup;


		private UserGroup _usergroup;
		public UserGroup UserGroup
		{
			get{return _usergroup;} 
			set
			{
				_usergroup = value;
				if(_usergroup == null) throw new Exception("UserGroup property can not be null");
				// Lists are filled only on first load, since the items already come back from view
				// state on postback and loading again would duplicate them.
				if(!IsPostBack ) LoadPermissions();
			}

		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region methods
		private void LoadPermissions()
		{
			// for each permission, if the group has it, load into assigned, else load into unassigned
			foreach(int taskID in Enum.GetValues(typeof(Task)))
			{
				// Only Task values below 3000000 are listed; any larger value never appears in
				// either box.
				if(taskID < 3000000)
				{
					Task t = (Task)taskID;
					ListItem li = new ListItem(t.ToString(),taskID.ToString()) ;

					if(AdminClass.UserGroupHasPermission(_usergroup,t))
					{
						// assigned
						lstAssignedPerms.Items.Add(li);

                    }
					else
					{
						// un assigned
						lstUnassignedPerms.Items.Add(li);
					}

				} //end if
			} //end for

		}
		#endregion
		#region buttons
		/// <summary>
		/// Walks the list from the end because RemoveAt(i) shifts later items; with items 0..3 and
		/// 1 and 3 selected, it removes 3 and then 1 without skipping any.
		/// </summary>
		private void btnAssignGroup_Click(object sender, System.EventArgs e)
		{
			for(int i = lstUnassignedPerms.Items.Count-1;i >=0 ; i--)
			{
				ListItem li = lstUnassignedPerms.Items[i];
				if(li.Selected)
				{
					// assign
					Utils u = new Utils();
					// The value string is parsed back to the Task; text that cannot be parsed
					// yields 0.
					Task t = (Task)u.StrToIntDef(li.Value,0);
					// The assignment is stored before the item moves; an exception here leaves the
					// handler, so this item and the ones not yet visited stay where they are.
					AdminClass.UserGroupAssignTask(_usergroup,t);
					// The moved item arrives unselected in the other list.
					li.Selected = false;
					lstAssignedPerms.Items.Add(li);
					lstUnassignedPerms.Items.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Mirror of btnAssignGroup_Click: it walks backwards, unassigns each selected Task through
		/// AdminClass, and then moves that same ListItem to the unassigned list.
		/// </summary>
		private void btnUnassignGroup_Click(object sender, System.EventArgs e)
		{
			for(int i = lstAssignedPerms.Items.Count-1;i >=0 ; i--)
			{
				ListItem li = lstAssignedPerms.Items[i];
				if(li.Selected)
				{
					// unassign
					Utils u = new Utils();
					Task t = (Task)u.StrToIntDef(li.Value,0);
					AdminClass.UserGroupUnAssignTask(_usergroup,t);
					li.Selected = false;
					lstUnassignedPerms.Items.Add(li);
					lstAssignedPerms.Items.RemoveAt(i);
				}
			}

		}
		#endregion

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
			this.btnUnassignGroup.Click += new System.EventHandler(this.btnUnassignGroup_Click);
			this.btnAssignGroup.Click += new System.EventHandler(this.btnAssignGroup_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
