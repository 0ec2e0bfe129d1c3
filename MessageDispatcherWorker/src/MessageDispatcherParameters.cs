/*
 * Reads two integer settings from app configuration once; Worker uses them to move a message to
 * ERROR after enough failures and to space out retries of FAILED messages.
 */
using System.Configuration;

namespace MessageDispatcherWorker
{
	class MessageDispatcherParameters
	{
		#region Properties

		public	int MaximumNumberOfFailuresBeforeError
		{
			set; get;
		}
		public	int TimeoutBetweenRetriesInMinutes
		{
			set; get;
		}

		#endregion Properties
		#region Constructor

		public MessageDispatcherParameters()
		{
			// int.Parse throws if a key is missing or not a number, so construction fails instead
			// of falling back to a default.
			MaximumNumberOfFailuresBeforeError = int.Parse(ConfigurationManager.AppSettings["MessageDispatcherWindowsService.MaximumNumberOfFailuresBeforeError"]);
			TimeoutBetweenRetriesInMinutes = int.Parse(ConfigurationManager.AppSettings["MessageDispatcherWindowsService.TimeoutBetweenRetriesInMinutes"]);
		}

		#endregion Constructor
	}
}
