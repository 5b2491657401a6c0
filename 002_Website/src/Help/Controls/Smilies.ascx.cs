/*
 * Builds the help text that lists each smiley code beside its image and puts it into the tdSmilies
 * cell on every load. Three parallel arrays share an index: the codes a user types, the image file
 * names under /img/smilies/ below Global.URL, and a size for each image. The rows are joined into
 * one HTML string and assigned once to InnerHtml.
 */
using System;

namespace SyleLix.WebSite.Help.Controls
{
	public class Smilies : SyleLix.WebSite.Classes.BaseControlClass	{
		protected System.Web.UI.HtmlControls.HtmlTableCell tdSmilies;

		private void Page_Load(object sender, System.EventArgs e) {
			// Codes are written into the HTML as they are, and the C# escape ":\\" shows as a
			// single backslash on the page.
			string[] smiliesList = { 
				":) and :-)", 
				":| and :-|", 
				":( and :-(", 
				":D", 
				":O and :-O", 
				";) and ;-)", 
				":\\ and :-\\", 
				":P and :-P", 
				":lol:", 
				":mad:", 
				":rolleyes:", 
				":cool:", 
				":banana:",
				":boxing:",
				":censor:",
				":clown:",
				":cop:",
				":shutup:",
				":turnip:",
				":whistle:" };
			string[] smiliesName ={ 
				"smile.png", 
				"neutral.png", 
				"sad.png", 
				"big_smile.png", 
				"yikes.png", 
				"wink.png", 
				"hmm.png", 
				"tongue.png", 
				"lol.png", 
				"mad.png", 
				"roll.png", 
				"cool.png",
				"banana.gif",
				"boxing.gif",
				"censor.gif",
				"clown.gif",
				"cop.gif",
				"shutup.gif",
				"turnip.gif",
				"whistle.gif"};
			// A size of 0 leaves out width and height, so the image shows at its natural size; any
			// other value sets both to it.
			int[] dimensions = new int[] { 
				15, 
				15, 
				15, 
				15, 
				15, 
				15, 
				15, 
				15, 
				15, 
				15, 
				15, 
				15, 
				0,
				0,
				0,
				0,
				0,
				0,
				0,
				0};
			string strSmilies = "";
			// All three arrays must keep the same length and order, because the loop is bounded by
			// smiliesList alone.
			for(int i = 0; i < smiliesList.Length; i++) {
				// For example, i = 0 gives ":) and :-) produces" followed by an img tag for
				// smile.png with width=15 height=15, while i = 12 gives banana.gif with no size
				// attributes.
				if (dimensions[i] == 0)
					strSmilies += String.Format("<p>{0} produces <IMG SRC=\"{1}/img/smilies/{2}\" border=0></p>", 
						smiliesList[i],
						Global.URL,
						smiliesName[i]);
				else
					strSmilies += String.Format("<p>{0} produces <IMG SRC=\"{1}/img/smilies/{2}\" border=0 width={3} height={3}></p>", 
						smiliesList[i],
						Global.URL,
						smiliesName[i],
						dimensions[i]);
			}

			tdSmilies.InnerHtml = strSmilies;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
