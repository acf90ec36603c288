using System;
using System.Text;
using System.Threading;
using AustinHarris.JsonRpc;
using Lanlaria.Medicine.Core.Configuration;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Core.Infrastructure.Dummy;
using NetMQ;
using NetMQ.Sockets;
using Ninject;
using ZeroJsonRpcClient.Data;

namespace RobotPatient.Start
{
    /// <summary>
    /// Step 2 of the start: answers the remote clients' JSON-RPC requests at tcp://{Ip}:{Port1} of
    /// the CPR module's network settings with the services of the Lanlaria kernel.
    /// </summary>
    public sealed class JsonRpcHost : IDisposable
    {
        private readonly ResponseSocket socket;
        private readonly JsonRpcDispatcher dispatcher;
        private readonly Thread thread;
        private volatile bool stopped;

        public JsonRpcHost(IKernel kernel)
        {
            var network = CprModuleConfiguration.GetInstance().Network;
            Address = $"tcp://{network.Ip}:{network.Port1}";
            dispatcher = new JsonRpcDispatcher(JsonRpcFormatter.JsonSerializerSettings, kernel.Get<IAuscultationService>(),
                kernel.Get<IArterialPressureService>(), kernel.Get<IPulseService>(), kernel.Get<ICprMonoSessionService>());
            socket = new ResponseSocket();
            socket.Bind(Address);
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public string Address { get; }

        /// <summary>
        /// A request is an empty frame and the JSON in UTF-16; the answer goes back the same way.
        /// </summary>
        private void Serve()
        {
            while (!stopped)
            {
                NetMQMessage request = null;
                if (!socket.TryReceiveMultipartMessage(TimeSpan.FromMilliseconds(200), ref request))
                {
                    continue;
                }

                var response = new NetMQMessage();
                response.AppendEmptyFrame();
                response.Append(dispatcher.Handle(request.Last.ConvertToString(Encoding.Unicode)), Encoding.Unicode);
                socket.SendMultipartMessage(response);
            }
            socket.Dispose();
        }

        public void Dispose()
        {
            stopped = true;
            thread.Join();
        }
    }
}
