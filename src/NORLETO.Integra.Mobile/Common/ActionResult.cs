/*
 * Reports an operation's outcome: a success flag, plus an error code and message.
 */
namespace NORLETO.Integra.Mobile.Common
{
	public class ActionResult
	{
		public bool Succeeded { get; set; }

		public int ErrorCode { get; set; }

		public string ErrorMessage { get; set; }
	}
}
