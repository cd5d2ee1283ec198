namespace BrariVan.Framework.ErrorHandling
{
    /// <summary>
    /// An error code: a number and a message format whose {0}, {1}... take the exception's
    /// arguments. Each component declares its codes as static instances of a subclass.
    /// </summary>
    public class ErrorCode
    {
        public static readonly ErrorCode ComponentInitializationError = new ErrorCode(1001, "The component could not be initialized: {0}");

        protected ErrorCode(int code, string messageFormat)
        {
            Code = code;
            MessageFormat = messageFormat;
        }

        public int Code { get; private set; }

        public string MessageFormat { get; private set; }

        public override string ToString()
        {
            return Code.ToString();
        }
    }
}
