// Stand-in for PCLStorage.Exceptions: the error raised for a missing file.
namespace PCLStorage.Exceptions
{
    /// <summary>
    /// Raised when a file asked for by name does not exist. It is also a
    /// System.IO.FileNotFoundException, so handlers of either type see it.
    /// </summary>
    public class FileNotFoundException : System.IO.FileNotFoundException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }
}
