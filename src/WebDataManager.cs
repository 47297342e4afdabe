/// <summary>
/// Error codes WebManager hands to its error callbacks (0: none).
/// </summary>
public class WebDataManager
{
    public enum ErrorCode
    {
        ArgumentNullException = 1,
        WebException,
        NotSupportedException,
        Exception,
    }
}
