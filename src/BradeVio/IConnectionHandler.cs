/*
 * Declares the members a connection handler must offer: status checks, string reads and writes,
 * and teardown.
 */
namespace BradeVio
{
    public interface IConnectionHandler
    {
        bool Useable();
        bool IsConnected();
        void Write(string message);
        string Read();
        bool IsReadExist();
        void Destroy();
        void Disconnect();
    }
}
