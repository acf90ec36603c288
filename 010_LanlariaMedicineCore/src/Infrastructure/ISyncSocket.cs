using System;
using Lanlaria.Medicine.Core.DataProviders.SyncServices;

namespace Lanlaria.Medicine.Core.Infrastructure
{
    public interface ISyncSocket : IDisposable
	{
		// событие которое срабатыает при получении сообщения с робота
		event Action<DataModel> OnDataRecived;

		DataModel DataModel { get; set; }

		/// <summary>
		/// Takes the robot's address and port.
		/// </summary>
		void Connect(string ip, int port);
	}
}
