/*
 * Every member throws NotImplementedException. SaveAsync is not an async method, so it throws at
 * the call instead of returning a faulted Task.
 */
using Lanlaria.Medicine.Domain.Cpr.Session;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lanlaria.Medicine.Core.Fakes
{
	public class CprSessionRepository : ICprSessionRepository
	{
		public IEnumerable<CprSession> GetAll() => throw new NotImplementedException();

		public CprSession GetById(string sessionId, string manekenId) => throw new NotImplementedException();

		public Task SaveAsync(CprSession session) => throw new NotImplementedException();

		public void Delete(string sessionId, string manekenId) => throw new NotImplementedException();
	}
}
