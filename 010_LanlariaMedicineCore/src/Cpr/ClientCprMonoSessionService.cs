/*
 * Client-side session service that supports only SetStudentId. It calls the remote method of that
 * name through the JSON-RPC client with the student id and hands the response to the inherited
 * ProcessResponce. Starting or stopping a session here throws NotSupportedException.
 */
using System;
using ZeroJsonRpcClient.Clients;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Domain.Cpr;
using RobotPatient.Common;

namespace Lanlaria.Medicine.Core.Cpr
{
    public class ClientCprMonoSessionService : ClientServiceBase, ICprMonoSessionService
    {
        private readonly IJsonRpcClient jsonRpcClient;

        public ClientCprMonoSessionService(IJsonRpcClient jsonRpcClient)
        {
            this.jsonRpcClient = jsonRpcClient;
        }

        public void StartSession(ISessionSnapshotSubscriber subscriber)
        {
            throw new NotSupportedException();
        }

        public void SetStudentId(int studentId)
        {
            var response = jsonRpcClient.Call(nameof(SetStudentId), studentId);

            ProcessResponce(response);
        }

        public SessionData StopSession()
        {
            throw new NotSupportedException();
        }
    }
}
