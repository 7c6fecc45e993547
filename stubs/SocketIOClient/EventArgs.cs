// Replaces the event arguments of the Socket.IO client library (SocketIOClient); not that library, only what
// BradeVio.WebSocketHandler reads.
using System;

namespace SocketIOClient
{
    public interface IMessage
    {
        string Event { get; }
        string MessageText { get; }
    }

    public class TextMessage : IMessage
    {
        public TextMessage(string eventName, string text)
        {
            this.Event = eventName;
            this.MessageText = text;
        }

        public string Event { get; private set; }
        public string MessageText { get; private set; }
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(IMessage message)
        {
            this.Message = message;
        }

        public IMessage Message { get; private set; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string message, Exception exception)
        {
            this.Message = message;
            this.Exception = exception;
        }

        public string Message { get; private set; }
        public Exception Exception { get; private set; }
    }
}
