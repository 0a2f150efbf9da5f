namespace Renrano.Core.DataModel
{
    /// <summary>
    /// Outcome of an operation: whether it succeeded, a message and its result.
    /// </summary>
    public class BaseResponse
    {
        public bool ISuccess { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }
}
