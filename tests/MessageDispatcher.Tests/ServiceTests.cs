using System;
using System.IO;
using System.Linq;
using System.Threading;
using MessageDispatcherDAL;
using MessageDispatcherWindowsService;
using Xunit;

namespace MessageDispatcher.Tests
{
	public class ServiceTests:IClassFixture<SmtpServer>, IDisposable
	{
		/// <summary>
		/// Starts and stops the service as the service host does.
		/// </summary>
		private class Host:MessageDispatcherService
		{
			public void Start()
			{
				OnStart(new string[0]);
			}

			public void End()
			{
				OnStop();
			}
		}

		private readonly SmtpServer		_smtpServer;
		private readonly TestDatabase	_database = new TestDatabase();

		public ServiceTests(SmtpServer i_smtpServer)
		{
			_smtpServer = i_smtpServer;
		}

		public void Dispose()
		{
			_database.Dispose();
		}

		[Fact]
		public void ServiceSendsQueuedEmailFromItsThreadAndStops()
		{
			Host	l_host = new Host();

			Message.CreateEmailMessage("from@example.com", "to@example.com", null, null, "Queued subject", "Queued body", false);
			// The first batch finds an empty database, made by its own connection, and throws; the
			// next one sends.
			File.Move("MessageDispatcher.db", "Queued.db");
			l_host.Start();
			for (int l_iTry = 0; l_iTry < 100 && !File.Exists("MessageDispatcher.db"); l_iTry++)
				Thread.Sleep(100);
			Thread.Sleep(500);
			File.Delete("MessageDispatcher.db");
			File.Move("Queued.db", "MessageDispatcher.db");

			Assert.Contains("Subject: Queued subject", _smtpServer.WaitFor("END MESSAGE", 1));
			// The thread ends after its current sleep, which is 3 seconds in the settings.
			Thread	l_stop = new Thread(l_host.End);
			l_stop.Start();
			Assert.True(l_stop.Join(TimeSpan.FromSeconds(10)));
			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
				Assert.Equal("SENT", l_container.Messages.Select(m => m.MessageStatus.Code).Single());
		}
	}
}
