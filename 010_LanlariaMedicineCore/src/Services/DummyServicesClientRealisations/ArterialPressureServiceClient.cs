/*
 * Forwards arterial pressure calls to a remote service as JSON-RPC calls by method name through
 * the injected client, handing each response to ProcessResponce from the base class.
 */
using System;
using RobotPatient.Common;
using ZeroJsonRpcClient.Clients;
using Lanlaria.Medicine.Core.Infrastructure;
using Lanlaria.Medicine.Domain.ArterialPressure;

namespace Lanlaria.Medicine.Core.Services.DummyServicesClientRealisations
{
	public class ArterialPressureServiceClient : ClientServiceBase, IArterialPressureService
	{
		private readonly IJsonRpcClient jsonRpcClient;

		public ArterialPressureServiceClient(IJsonRpcClient jsonRpcClient)
		{
			this.jsonRpcClient = jsonRpcClient;
		}

		public event Action<int> PressureIncreased;
		/// <summary>
		/// Each read makes a remote GetPulsometry call; assigned values are discarded.
		/// </summary>
		public Pulsometry CurrentPulsometry
		{
			get => GetPulsometry();
			set { }
		}

		public void StartPulsometry(Pulsometry pulsometry)
		{
			// The pulsometry goes as the only positional parameter.
			var response = jsonRpcClient.Call("StartPulsometry", new object[] {pulsometry});
			ProcessResponce(response);
		}

		public void StopPulsometry()
		{
			var response = jsonRpcClient.Call("StopPulsometry");
			ProcessResponce(response);
		}

		public void StartPalpation(Pulsometry pulsometry)
		{
		}

		public void StopPalpation()
		{
		}

		public Pulsometry GetPulsometry()
		{
			var response = jsonRpcClient.Call<Pulsometry>("GetPulsometry");
			ProcessResponce(response);
			// Returns Result after ProcessResponce has handled the response.
			return response.Result;
		}
	}
}
