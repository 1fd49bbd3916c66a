namespace PELLATOR.DataCreator
{
    /// <summary>
    /// Represents the result of a new page creation
    /// </summary>
    public class NewPageResult : BaseResult
    {
        /// <summary>
        /// Gets and sets the category.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets and sets the page layout
        /// </summary>
        public string PageLayout { get; set; }
    }
}
