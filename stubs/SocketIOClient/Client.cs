// Replaces the Socket.IO client library (SocketIOClient.Client) that BradeVio.WebSocketHandler was written against;
// it is not that library, only the members the handler calls, over System.Net.WebSockets.ClientWebSocket. Each text
// frame from the server is one message; its event is the "name" of a {"name":..., "args":[...]} frame, "message" for
// any other text. Opened, Message, Error and SocketConnectionClosed are raised from the receiving thread.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace SocketIOClient
{
    public class Client : IDisposable
    {
        public event EventHandler Opened;
        public event EventHandler<MessageEventArgs> Message;
        public event EventHandler SocketConnectionClosed;
        public event EventHandler<ErrorEventArgs> Error;

        private readonly Uri _Uri;
        private readonly ClientWebSocket _Socket = new ClientWebSocket();
        private readonly object _SendLock = new object();
        private volatile bool _IsConnected;
        private volatile bool _Closing;

        public Client(string url)
        {
            this._Uri = new Uri(url);
        }

        public bool IsConnected
        {
            get { return this._IsConnected; }
        }

        /// <summary>
        /// Returns once the socket is open (throws when it cannot be opened); Opened follows on the receiving thread.
        /// </summary>
        public void Connect()
        {
            this._Socket.ConnectAsync(this._Uri, CancellationToken.None).GetAwaiter().GetResult();
            this._IsConnected = true;

            Thread thread = new Thread(this.Receive);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Send(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);

            lock (this._SendLock)
            {
                this._Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Starts the closing handshake; SocketConnectionClosed follows when the server answers it.
        /// </summary>
        public void Close()
        {
            this._Closing = true;
            this._IsConnected = false;
            this.CloseOutput();
        }

        public void Dispose()
        {
            this.Close();
            this._Socket.Dispose();
        }

        private void Receive()
        {
            try
            {
                if (this.Opened != null)
                {
                    this.Opened(this, EventArgs.Empty);
                }

                string text;
                while ((text = this.ReceiveText()) != null)
                {
                    try
                    {
                        if (this.Message != null)
                        {
                            this.Message(this, new MessageEventArgs(new TextMessage(GetEvent(text), text)));
                        }
                    }
                    catch (Exception e)
                    {
                        this.RaiseError(e);
                    }
                }
            }
            catch (Exception e)
            {
                if (!this._Closing)
                {
                    this.RaiseError(e);
                }
            }

            this._IsConnected = false;
            this.CloseOutput();

            if (this.SocketConnectionClosed != null)
            {
                this.SocketConnectionClosed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// One whole text frame, or null when the server closes.
        /// </summary>
        private string ReceiveText()
        {
            byte[] buffer = new byte[4096];
            using (MemoryStream stream = new MemoryStream())
            {
                WebSocketReceiveResult result;
                do
                {
                    result = this._Socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).GetAwaiter().GetResult();
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        return null;
                    }
                    stream.Write(buffer, 0, result.Count);
                }
                while (!result.EndOfMessage);

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static string GetEvent(string text)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text))
                {
                    JsonElement name;
                    if (doc.RootElement.ValueKind == JsonValueKind.Object &&
                        doc.RootElement.TryGetProperty("name", out name) &&
                        name.ValueKind == JsonValueKind.String)
                    {
                        return name.GetString();
                    }
                }
            }
            catch (JsonException)
            {
            }

            return "message";
        }

        private void CloseOutput()
        {
            lock (this._SendLock)
            {
                try
                {
                    this._Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (Exception)
                {
                    // already closed, or never opened
                }
            }
        }

        private void RaiseError(Exception e)
        {
            if (this.Error != null)
            {
                this.Error(this, new ErrorEventArgs(e.Message, e));
            }
        }
    }
}
