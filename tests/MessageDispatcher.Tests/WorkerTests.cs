using System;
using System.Linq;
using MessageDispatcherDAL;
using MessageDispatcherWorker;
using Xunit;

namespace MessageDispatcher.Tests
{
	public class WorkerTests:IClassFixture<SmtpServer>, IDisposable
	{
		private readonly SmtpServer		_smtpServer;
		private readonly TestDatabase	_database = new TestDatabase();

		public WorkerTests(SmtpServer i_smtpServer)
		{
			_smtpServer = i_smtpServer;
		}

		public void Dispose()
		{
			_database.Dispose();
		}

		[Fact]
		public void ProcessMessagesSendsPlainAndHtmlEmailsToEveryRecipientAndMarksThemSent()
		{
			Message.CreateEmailMessage("from@example.com", "to1@example.com;to2@example.com", "cc1@example.com;cc2@example.com", "bcc1@example.com", "Plain subject", "Plain body", false);
			Message.CreateEmailMessage("from@example.com", "to3@example.com;", null, "bcc2@example.com;bcc3@example.com", "Grüße", "<p>Html body</p>", true);

			new Worker().ProcessMessages();

			string	l_strReceived = _smtpServer.WaitFor("END MESSAGE", 2);
			foreach (string l_strRecipient in new[] { "to1", "to2", "cc1", "cc2", "bcc1", "to3", "bcc2", "bcc3" })
				Assert.Contains("recip: " + l_strRecipient + "@example.com", l_strReceived);
			Assert.Contains("Subject: Plain subject", l_strReceived);
			Assert.Contains("Plain body", l_strReceived);
			// Mono writes the UTF-8 subject Q-encoded.
			Assert.Contains("Subject: =?utf-8?Q?Gr=C3=BC=C3=9Fe?=", l_strReceived);
			Assert.Contains("Content-Type: text/html", l_strReceived);
			Assert.Contains("<p>Html body</p>", l_strReceived);
			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
				Assert.Equal(new[] { "SENT", "SENT" }, l_container.Messages.Select(m => m.MessageStatus.Code).ToArray());
		}
	}
}
