namespace SyleLix.WebSite.Users
{
	public class GetImage : SyleLix.WebSite.Classes.BaseWebForm
	{
		private System.Drawing.Font _imageFont = new System.Drawing.Font("Arial", 12);

		public System.Drawing.Font ImageFont 
		{
			get { return _imageFont; }
			set { _imageFont = value; }
		}

		/// <summary>
		/// The key is a random 32-bit value taken mod 1000000 and zero-padded to six digits. For
		/// example, 1234 becomes "001234".
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			System.Drawing.Bitmap oImage;
			// six random digits: only the image tells them
			byte[] random = new byte[4];
			using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
				rng.GetBytes(random);
			SyleLix.Library.Utilities.ValidationImage validationImg = new SyleLix.Library.Utilities.ValidationImage((System.BitConverter.ToUInt32(random, 0) % 1000000).ToString("000000"), _imageFont, System.Drawing.Color.Blue, System.Drawing.Color.Beige);
			
			oImage = validationImg.Image;
			// The content type is set before any image bytes are written.
			this.Response.ContentType = "image/gif";
			oImage.Save(this.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
			oImage.Dispose();
			_imageFont.Dispose();

			// SignupUser compares this key with what the visitor types, then removes it.
			this.Session.Add("validationKey", validationImg.Text);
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
