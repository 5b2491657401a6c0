namespace SyleLix.Library.Objects
{
	/// <summary>
	/// Typed collection for BOL objects
	/// </summary>
    public abstract class BaseBOLCollection: System.Collections.CollectionBase
    {
        /// <summary>
        /// Derived collections enforce element type through CollectionBase's OnValidate, OnInsert,
        /// OnRemove and OnSet hooks; this base adds nothing.
        /// </summary>
        public BaseBOLCollection()
        {
        }
    }
}
