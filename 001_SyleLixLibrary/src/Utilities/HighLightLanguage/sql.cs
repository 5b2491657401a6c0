/*
 * Supplies SQL words for the highlighter in the same shape as the C# definition: upper-case
 * keywords, no type words, and a regex for block and double-dash comments.
 */
using System.Collections;

namespace SyleLix.Library.Utilities.HighLightLanguage
{
    /// <summary>
    /// Keywords and comment pattern for highlighting SQL code.
    /// </summary>
    public class sql : HighlightBase
    {
        public sql()
        {
        }

        public override void KeyWords(out ArrayList List)
        {
            // BEGIN and SET each appear twice in this array, so the returned list holds duplicate
            // entries.
            string[] _keywords = { "ALTER", "AND", "AS", "AVERAGE", "BEGIN", "BY", "CLOSE", "COMMIT", "COUNT", "CREATE", "CURSOR", "DATABASE", "DEALLOCATE", "DECLARE", "DIVIDE", "DROP", "EXECUTE", "FETCH", "FROM", "FULL", "GRANT", "GROUP", "HAVING", "INDEX", "INNER", "INTERSECT", "IS", "LEFT", "MAXIMUM", "MINIMUM", "NOT", "NULL", "ON", "OR", "ORDER", "OUTER", "PROCEDURE", "REVOKE", "RIGHT", "ROLLBACK", "SELECT", "SET", "SUM", "TABLE", "TRANSACTION", "TRIGGER", "UNION", "USER", "VIEW", "WHERE", "IF", "EXISTS", "BEGIN", "END", "SET", "TERM", "EXCEPTION", "INSERT", "INTO", "RETURNING_VALUES", "THEN", "VALUES", "VARIABLE" };
            List = new ArrayList();
            for (int i = 0; i < _keywords.Length; i++)
                List.Add(_keywords[i]);
        }

        public override void KeyTypes(out ArrayList List)
        {
            // The list is empty rather than null, so callers still receive a list, just with zero
            // items.
            List = new ArrayList();
        }

        public override string Comments()
        {
            // Uses the same block-comment pattern as C#. Line comments start with -- and run to
            // the end of the line.
            return @"/\*(.|[\r\n])*?\*/|(--.*)";
        }
    }
}
