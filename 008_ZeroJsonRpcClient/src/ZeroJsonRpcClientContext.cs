/*
 * Creates request-socket clients and keeps each one paired with its sender in a static map, so
 * they can be closed later. CloseClient disposes the sender and forgets the client. CleanUp closes
 * every open client and then shuts down NetMQ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AsyncIO;
using NetMQ;
using NetMQ.Sockets;
using ZeroJsonRpcClient.Clients;
using ZeroJsonRpcClient.Data;
using ZeroJsonRpcClient.Network;

namespace ZeroJsonRpcClient
{
    public static class ZeroJsonRpcClientContext
    {
        private static readonly Dictionary<IJsonRpcClient, IRequestSender> OpenedClients = new Dictionary<IJsonRpcClient, IRequestSender>(100);
        /// <summary>
        /// This makes NetMQ use the managed AsyncIO implementation, and it has to run before any
        /// socket is created.
        /// </summary>
        public static void Unity3DInit()
        {
            ForceDotNet.Force();
        }

        public static IJsonRpcClient CreateDefaultRpcClient(string channel, Action<ClientSettings> setupSettings = null)
        {
            // The ">" prefix tells NetMQ to connect to the channel rather than bind.
            var socket = new RequestSocket($">{channel}");
            var sender = new RequestSender(socket);
            var rpcClient = new JsonRpcClient(sender);
            if (setupSettings != null)
            {
                setupSettings(rpcClient.Settings);
            }

            // Clients are keys, so adding the same instance twice throws.
            OpenedClients.Add(rpcClient, sender);
            return rpcClient;
        }

        public static void CloseClient(IJsonRpcClient client)
        {
            // The indexer throws when the client was never opened here or has already been closed.
            var sender = OpenedClients[client];
            sender.Dispose();
            OpenedClients.Remove(client);
        }

        public static void CleanUp()
        {
            // Closing removes the entry, so the loop reads First again each time instead of
            // enumerating while the map changes.
            while (OpenedClients.Any())
            {
                CloseClient(OpenedClients.First().Key);
            }

            // Blocks until NetMQ has torn down its sockets.
            NetMQConfig.Cleanup(true);
        }


    }
}
