/*
 * Builds the admin home page's version notice. It starts with this board's own version, then
 * fetches a remote XML release document. From that document it adds the latest stable version, an
 * out-of-date warning, and any newer beta with its description. Any failure while fetching or
 * reading adds an error line instead, and the resulting HTML is written into the version cell.
 */
namespace SyleLix.WebSite.Admin
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Xml;
	using System.Text;
	using SyleLix.WebSite.Classes;
	using SyleLix.Library.Utilities;


	/// <summary>
	/// Summary description for Default.
	/// </summary>
	public class _Default : BaseAdminWebForm
	{
	
		protected System.Web.UI.HtmlControls.HtmlTableCell tdHeaderSpace;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdVersionInfo;
		protected System.Web.UI.HtmlControls.HtmlTableCell tdFooterSpace;
		
		/// <summary>
		/// All four outputs start empty, so a field absent from the document stays empty. The
		/// document at Global.VersionCheckURL is read with DTDs ignored. Each child of the root
		/// element is treated as a release, and its child elements are matched by exact name. When
		/// several releases carry the same field, the last one read wins. In a Description, each
		/// occurrence of SVN is turned into a hyperlink.
		/// </summary>
		void GetVersionInfo(out string MajorVersion, out string MinorVersion, out string BetaVersion,out string BetaDescription)
		{
			MajorVersion = string.Empty;
			MinorVersion = string.Empty;
			BetaVersion = string.Empty;
			BetaDescription = string.Empty;
			XmlDocument myXml = new XmlDocument();
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Ignore;
			using (XmlReader reader = XmlReader.Create(Global.VersionCheckURL, settings))
				myXml.Load(reader);
			XmlNode rootNode = myXml.DocumentElement;
			
			if(rootNode != null & rootNode.Name == "SyleLix")
				for ( int i=0; i<=rootNode.ChildNodes.Count-1; i++ )
				{
					XmlNode release = rootNode.ChildNodes[i];
					for(int j=0; j<=release.ChildNodes.Count-1 ;j++)
					{
						XmlNode versionField = release.ChildNodes[j];
						
						switch(versionField.Name)
						{
							case "Major":
								MajorVersion = versionField.InnerText;
								break;
							case "Minor":
								MinorVersion = versionField.InnerText;
								break;
							case "Version":
								BetaVersion = versionField.InnerText;
								break;
							case "Description":
								StringBuilder sb = new StringBuilder(versionField.InnerText);
								sb.Replace("SVN", "<a href=\"http://sourceforge.net/svn/?group_id=152364 \" title=\"dnfBB SVN Webpage\">SVN</a>");
								BetaDescription = sb.ToString();
								break;
						}
					}
				}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			//Check if new versions are avalible
			string MajorVersion = string.Empty;
			string MinorVersion = string.Empty;
			string BetaVersion = string.Empty;
			string BetaDescription = string.Empty;
			string CheckMessage = string.Format("This Board: {0}",Global.BoardVersion);
			try
			{
				GetVersionInfo(out MajorVersion, out MinorVersion, out BetaVersion, out BetaDescription);
				CheckMessage += string.Format("<BR>Latest Stable Version {0}.{1}", MajorVersion, MinorVersion);
				Utils u =  new Utils();
				// Each number is parsed with the board's own value as the default, so an empty or
				// non-numeric field never triggers the warning.
				if (u.StrToIntDef(MajorVersion, Global.MajorVersion) > Global.MajorVersion
					|| u.StrToIntDef(MinorVersion, Global.MinorVersion) > Global.MinorVersion)
					CheckMessage += "&nbsp;<font color=\"red\">Your version is out of date, please consider upgrading!</font>";

				//Remove the description after the version number (the space added ends a version that has none)
				StringBuilder sb = new StringBuilder(BetaVersion + " ");
				// Example: "2.1 RC1" becomes "2.1 RC1 " and is cut at its first space to "2.1". An
				// empty BetaVersion becomes a single space and is cut to an empty string.
				sb.Remove(sb.ToString().IndexOf(" "), sb.Length - sb.ToString().IndexOf(" "));

				// Example: "2.1" plus "." splits to 2, 1 and an empty entry, while "3" gives 3 and
				// an empty minor. Versions therefore always has at least two entries.
				string[] Versions = (sb.ToString() + ".").Split('.'); // a version without a dot has no minor number
				MajorVersion = Versions[0];
				MinorVersion = Versions[1];

				// A beta is announced only when its major number is higher than this board's, or
				// when the majors are equal and its minor number is higher.
				if (BetaVersion != string.Empty)
					if (Global.MajorVersion < u.StrToIntDef(MajorVersion, Global.MajorVersion)
					|| (Global.MajorVersion == u.StrToIntDef(MajorVersion, Global.MajorVersion)
					&& Global.MinorVersion < u.StrToIntDef(MinorVersion, Global.MinorVersion)))
						CheckMessage += string.Format("<br>A new beta version is available: Version {0} {1}", BetaVersion, BetaDescription);
			}
			catch(Exception ex)
			{
				// Anything thrown while fetching, parsing or comparing is appended in red after
				// whatever lines were already added.
				CheckMessage += string.Format("<br>An error occured retrieving remote version information<br><font color=\"red\">{0}</font>",ex.Message);
			}



			tdVersionInfo.InnerHtml = CheckMessage;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
