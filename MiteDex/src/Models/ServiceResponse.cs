/*
 * Wraps a service call's data with optional error text and exception text.
 */
namespace MiteDex.Models
{
    public class ServiceResponse<T>
    {
        public T Data { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// True for any non-empty ErrorMessage; HasException works the same way on Exception.
        /// </summary>
        public bool HasError => !string.IsNullOrEmpty(ErrorMessage);
        public string Exception { get; set; }
        public bool HasException => !string.IsNullOrEmpty(Exception);
    }

    /// <summary>
    /// A non-generic shorthand whose Data is a bool.
    /// </summary>
    public class ServiceResponse : ServiceResponse<bool> { }
}
