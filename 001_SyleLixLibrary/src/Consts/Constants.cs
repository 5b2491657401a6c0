namespace SyleLix.Library.Consts
{
	/// <summary>
	/// Summary description for Constants.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Shared limits, so changing them affects every caller that reads them.
		/// </summary>
		public const int MaxPostLength = 500;
		public const int MaxDBAttempts = 3;
	}
}
