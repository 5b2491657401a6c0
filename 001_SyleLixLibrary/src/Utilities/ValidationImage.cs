using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyleLix.Library.Utilities
{
	/// <summary>
	/// Draws a text into a bitmap (with some noise), used to check that a person posts
	/// </summary>
	public class ValidationImage
	{
		#region Private Variables
		private string _text;
		private Bitmap _image;
		#endregion

		#region Constructors
		/// <summary>
		/// Draws the image
		/// </summary>
		/// <param name="Text">Text to show</param>
		/// <param name="TextFont">Font of the text</param>
		/// <param name="ForeColor">Colour of the text and the noise</param>
		/// <param name="BackColor">Colour of the background</param>
		public ValidationImage(string Text, Font TextFont, Color ForeColor, Color BackColor)
		{
			if (Text == null) throw new ArgumentNullException("Text");
			if (TextFont == null) throw new ArgumentNullException("TextFont");

			_text = Text;

			SizeF size;
			// A Graphics object is needed to measure text, so a 1x1 bitmap gives one before the
			// real size is known.
			using (Bitmap measure = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(measure))
				size = g.MeasureString(Text, TextFont);

			// 20 extra pixels of width and 10 of height give equal margins around text drawn at
			// (10, 5). For example, a measured 83.2 x 18.4 becomes 104 x 29.
			int width = (int)Math.Ceiling(size.Width) + 20;
			int height = (int)Math.Ceiling(size.Height) + 10;

			_image = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(_image))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.Clear(BackColor);

				// The six lines go in before the text, so the text is drawn over them.
				Random random = new Random();
				using (Pen pen = new Pen(ForeColor, 1))
				{
					for (int i = 0; i < 6; i++)
						g.DrawLine(pen, random.Next(width), random.Next(height), random.Next(width), random.Next(height));
				}
				using (Brush brush = new SolidBrush(ForeColor))
					g.DrawString(Text, TextFont, brush, 10, 5);
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the drawn image
		/// </summary>
		public Bitmap Image
		{
			get { return _image; }
		}

		/// <summary>
		/// Gets the text drawn in the image
		/// </summary>
		public string Text
		{
			get { return _text; }
		}
		#endregion
	}
}
