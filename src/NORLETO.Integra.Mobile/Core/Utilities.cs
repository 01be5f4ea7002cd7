/*
 * Checks synchronously whether the server answers: it runs PingService.PingAsync with a token that
 * cancels after CancellationTriggerTime milliseconds and blocks until the result arrives.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using static NORLETO.Integra.Mobile.Services.ClientContext;

namespace NORLETO.Integra.Mobile.Core
{
	public class Utilities
	{
		public static bool PingServer()
		{
			var result = false;
			try
			{
				using var cts = new CancellationTokenSource(AppCache.Instance.CancellationTriggerTime);
				var pingTask = Task.Run(() => PingService.PingAsync(cts.Token));
				result = pingTask.Result;
			}
			catch (Exception) { }
			return result;
		}
	}
}
