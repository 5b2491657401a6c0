/*
 * Declares the horizontal alignment choices (left, center, right) that the table-building helpers
 * take for a cell.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SyleLix.Library.BOL;
using SyleLix.Library.Exceptions;
using SyleLix.Library.Utilities;
using SyleLix.Library.Enums;

namespace SyleLix.WebSite.Classes
{
	public enum CellAlign
	{
		Left,
		Center,
		Right
	};
}	
