namespace PELLATOR.DataCreator
{
    using System;

    /// <summary>
    /// Represents a base result of a basic data creator operation.
    /// </summary>
    public class BaseResult
    {
        /// <summary>
        /// Gets and sets the id.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets and sets the title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets and sets the error.
        /// </summary>
        public string Error { get; set; }
    }
}
