/*
 * Request side of a NetMQ request/reply pair that keeps a DataModel in step with a peer. The
 * constructor connects and starts a background loop. Each pass sends the current DataModel as
 * JSON, blocks until the reply arrives, raises OnDataRecived with the peer's model and pauses 100
 * ms.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NetMQ;
using NetMQ.Sockets;
using Newtonsoft.Json;
using Lanlaria.Medicine.Core.Infrastructure;

namespace Lanlaria.Medicine.Core.DataProviders.SyncServices.RequestResponse
{
    public class SyncRequestSocket : ISyncSocket
    {
        public event Action<DataModel> OnDataRecived;

        public DataModel DataModel { get; set; } = new DataModel();

        public SyncRequestSocket(string ip, int port)
        {
            Connect(ip, port);
        }

        public void Connect(string ip, int port)
        {
            // Given a plain address, NetMQ connects a request socket rather than binding it.
            requestSocket = new RequestSocket($"tcp://{ip}:{port}");
            token = new CancellationTokenSource();
            Task.Factory.StartNew(UpdateData);
        }

        private void UpdateData()
        {
            while (!token.IsCancellationRequested)
            {
                // A request socket must alternate send and receive, so each frame sent is followed
                // by exactly one blocking receive.
                requestSocket.SendFrame(JsonConvert.SerializeObject(DataModel));

                var info = JsonConvert.DeserializeObject<DataModel>(requestSocket.ReceiveFrameString());

                if (info != null)
                {
                    // The event carries the peer's model from the reply.
                    OnDataRecived?.Invoke(info);
                }
                Task.Delay(100).Wait();
            }
        }

        public void Dispose()
        {
            token?.Cancel();
            requestSocket?.Dispose();
            token?.Dispose();
        }

        private RequestSocket requestSocket;
        private CancellationTokenSource token;
    }
}
