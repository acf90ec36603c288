/*
 * Reply side of the same exchange. It binds at the address, waits for each request, raises
 * OnDataRecived with the requester's model, then answers with its own DataModel as JSON and pauses
 * 100 ms. Dispose cancels the loop and releases the socket.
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
    public class SyncResponceSoket : ISyncSocket
    {
        public event Action<DataModel> OnDataRecived;

        public DataModel DataModel { get; set; } = new DataModel();

        public SyncResponceSoket(string ip, int port)
        {
            Connect(ip, port);
        }

        public void Connect(string ip, int port)
        {
            // Given a plain address, NetMQ binds a response socket, so the request side connects
            // to it.
            responseSocket = new ResponseSocket($"tcp://{ip}:{port}");
            token = new CancellationTokenSource();
            Task.Factory.StartNew(UpdateData);
        }

        private void UpdateData()
        {
            while (!token.IsCancellationRequested)
            {
                // A response socket must receive before it sends, so this blocking receive comes
                // first in each pass.
                var info = JsonConvert.DeserializeObject<DataModel>(responseSocket.ReceiveFrameString());

                if (info != null)
                {
                    // As on the request side, the event carries the peer's model.
                    OnDataRecived?.Invoke(info);
                }

                // DataModel is serialized at reply time, so the latest value set by the owner goes
                // out.
                responseSocket.SendFrame(JsonConvert.SerializeObject(DataModel));
                 
                Task.Delay(100).Wait();
            }
        }

        public void Dispose()
        {
            token?.Cancel();
            responseSocket?.Dispose();
            token?.Dispose();
        }

        private ResponseSocket responseSocket;
        private CancellationTokenSource token;
    }
}
