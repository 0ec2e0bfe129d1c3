/*
 * Runs Worker.ProcessMessages against a fresh database and the shared aiosmtpd fixture, then
 * checks what the server received and the statuses written back. The first test mixes two sendable
 * emails with one whose body type row is missing. It checks that the two reach every To, CC and
 * BCC address, while the third alone ends FAILED. The second test runs a Worker in a second
 * AppDomain whose settings turn SSL on, so the send fails and the server's error is stored in the
 * message.
 */
using System;
using System.IO;
using System.Linq;
using MessageDispatcherDAL;
using MessageDispatcherWorker;
using Xunit;

namespace MessageDispatcher.Tests
{
	/// <summary>
	/// IClassFixture starts one SMTP server for all tests of this class, and its printed output is
	/// never cleared between them.
	/// </summary>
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
			// The trailing ';' after to3 still lets this email end SENT, as checked at the end.
			Message.CreateEmailMessage("from@example.com", "to3@example.com;", null, "bcc2@example.com;bcc3@example.com", "Grüße", "<p>Html body</p>", true);
			// A third email whose body type row is missing fails alone.
			Message.CreateEmailMessage("from@example.com", "to4@example.com", null, null, "No body type", "Body", false);
			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
				l_container.ExecuteStoreCommand("UPDATE Messages SET MessageBodyType_Id = 9 WHERE Id = 3");

			new Worker().ProcessMessages();

			// Returns once two "END MESSAGE" lines have been printed, one per sent email.
			string	l_strReceived = _smtpServer.WaitFor("END MESSAGE", 2);
			// BCC addresses appear only as envelope recipients, so every address is looked for in
			// the server's "recip:" lines.
			foreach (string l_strRecipient in new[] { "to1", "to2", "cc1", "cc2", "bcc1", "to3", "bcc2", "bcc3" })
				Assert.Contains("recip: " + l_strRecipient + "@example.com", l_strReceived);
			Assert.Contains("Subject: Plain subject", l_strReceived);
			Assert.Contains("Plain body", l_strReceived);
			// Mono writes the UTF-8 subject Q-encoded.
			Assert.Contains("Subject: =?utf-8?Q?Gr=C3=BC=C3=9Fe?=", l_strReceived);
			Assert.Contains("Content-Type: text/html", l_strReceived);
			Assert.Contains("<p>Html body</p>", l_strReceived);
			// Only Id 3 ends FAILED, which shows that the bad row does not stop the other two from
			// being sent.
			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
				Assert.Equal(new[] { "SENT", "SENT", "FAILED" }, l_container.Messages.OrderBy(m => m.Id).Select(m => m.MessageStatus.Code).ToArray());
		}

		[Fact]
		public void WithSslOnTheWorkerSendsNothingToAServerWithoutStartTls()
		{
			AppDomainSetup	l_setup = new AppDomainSetup();

			Message.CreateEmailMessage("from@example.com", "to@example.com", null, null, "Subject", "Body", false);
			// The tests' settings with SSL on, read by a Worker in a domain of its own.
			l_setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			// Ssl.config is written to the test's working folder, which Dispose deletes.
			l_setup.ConfigurationFile = Path.GetFullPath("Ssl.config");
			// The copy differs from the tests' settings only where EnableSsl "false" becomes
			// "true".
			File.WriteAllText(l_setup.ConfigurationFile, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("EnableSsl\" value=\"false", "EnableSsl\" value=\"true"));
			// The new domain reads Ssl.config as its own configuration. The working directory is
			// shared across the process, so the Worker there still opens this test's database.
			AppDomain	l_domain = AppDomain.CreateDomain("Ssl", null, l_setup);
			// DoCallBack runs ProcessMessages in that domain and returns when it is done.
			l_domain.DoCallBack(ProcessMessages);
			AppDomain.Unload(l_domain);

			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
				Assert.Contains("Server does not support secure connections", l_container.Messages.Single().ProcessResultMessage);
		}

		/// <summary>
		/// This method is static and captures nothing, so DoCallBack can run it inside the other
		/// domain.
		/// </summary>
		private static void ProcessMessages()
		{
			new Worker().ProcessMessages();
		}
	}
}
