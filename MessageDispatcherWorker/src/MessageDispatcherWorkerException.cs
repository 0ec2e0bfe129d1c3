using System;

namespace MessageDispatcherWorker
{
	/// <summary>
	/// Thrown by the send methods to mark a failed delivery; ProcessMessages catches it, as any
	/// other exception, to count failures and retry.
	/// </summary>
	public class MessageDispatcherWorkerException:Exception
	{
		public MessageDispatcherWorkerException(string i_strMessage, Exception i_innerException)
			:base(i_strMessage,i_innerException)
		{
		}
	}
}
