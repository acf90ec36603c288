/*
 * Holds a replaceable handler for JSON-RPC responses. By default the handler turns any response
 * that carries an Error into a thrown JsonRpcException and ignores responses without one.
 */
using System;
using ZeroJsonRpcClient;
using ZeroJsonRpcClient.Data;

namespace RobotPatient.Common
{
	public class ClientServiceBase
	{
		protected Action<JsonRpcResponse> ProcessResponce;

		protected ClientServiceBase()
		{
			ProcessResponce = response =>
			{
				if (response.Error != null)
				{
					throw new JsonRpcException(response.Error.Code, response.Error.Message, response.Error.Data);
				}
			};
		}

		/// <summary>
		/// Stores the given handler exactly as passed, with no fallback when it is null.
		/// </summary>
		protected ClientServiceBase(Action<JsonRpcResponse> processResponce)
		{
			ProcessResponce = processResponce;
		}

		public void SetProcessErrorResponce(Action<JsonRpcResponse> processResponce)
		{
			// Passing null restores the default throw-on-error handler instead of leaving the
			// field empty.
			ProcessResponce = processResponce ?? (response =>
			  {
				  if (response.Error != null)
				  {
					  throw new JsonRpcException(response.Error.Code, response.Error.Message, response.Error.Data);
				  }
			  });
		}

	}
}
