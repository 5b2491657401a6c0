/*
 * Supplies the C# word lists and comment pattern for the highlighter. KeyWords and KeyTypes each
 * hand back a new ArrayList through an out parameter. Comments returns a regex that matches both
 * block and line comments.
 */
using System.Collections;

namespace SyleLix.Library.Utilities.HighLightLanguage
{
	/// <summary>
	/// Keywords, types and comment pattern for highlighting C# code.
	/// </summary>
	public class CSharp : HighlightBase
	{
		public CSharp()
		{
		}	

		public override void KeyWords(out ArrayList List)
		{
			string[] _keywords = {"abstract", "as", "base", "break", "case", "catch", "checked", "class", "const" , "continue",  "default", "do", "else", "enum", "event", "explicit", "extern", "false", "finally", "fixed", "for", "foreach", "get" , "goto", "if", "implicit", "in", "interface", "internal", "is", "lock", "namespace", "new", "null", "operator", "override", "params" , "private", "protected", "public", "return", "sealed", "set", "sizeof", "stackalloc", "struct", "switch", "this", "throw", "true" , "try", "typeof", "unchecked", "unsafe", "using", "value", "virtual", "while" };
			// Each call copies the array into a new list, so a caller that changes the returned
			// list does not affect later calls.
			List = new ArrayList();
			for(int i = 0 ; i< _keywords.Length ; i++)
				List.Add(_keywords[i]);
		}

		public override void KeyTypes (out ArrayList List)
		{
			// Modifiers such as static, ref, out and readonly sit here with the type names, not in
			// the keyword list.
			string[] _keytypes = {"bool", "byte", "char", "decimal", "delegate", "double", "float", "int", "long", "object", "readonly", "ref", "sbyte", "short", "static", "string", "uint", "ulong", "out", "ushort", "void",  "volatile"};
			List = new ArrayList();
            for (int i = 0; i < _keytypes.Length; i++)
                List.Add(_keytypes[i]);
		}

        public override string Comments()
        {
            return @"/\*(.|[\r\n])*?\*/|(//.*)";
        }	
	}
}
