/*
 * Runs Worker.ProcessMessages directly, once or twice per test, against a fresh database with no
 * SMTP server, and checks how failing messages move between statuses. A first failure turns NEW
 * into FAILED with one failure and a text starting with "ERROR: ". A FAILED message updated 29
 * minutes ago is skipped, while one updated 31 minutes ago is retried. The failure that reaches
 * the maximum turns a message into ERROR, and its count stays unchanged afterwards.
 * QueueFailedEmail builds the backdated FAILED rows, and ReadMessages reads them back in Id order.
 */
using System;
using System.Linq;
using MessageDispatcherDAL;
using MessageDispatcherWorker;
using Xunit;

namespace MessageDispatcher.Tests
{
	/// <summary>
	/// No SMTP server listens on the settings' port while these run, so every email fails. The
	/// settings allow 3 failures, 30 minutes apart.
	/// </summary>
	public class WorkerFailureTests:IDisposable
	{
		private readonly TestDatabase	_database = new TestDatabase();

		public void Dispose()
		{
			_database.Dispose();
		}

		[Fact]
		public void NewEmailAndSmsThatFailBecomeFailedWithTheErrorAndOneFailure()
		{
			Message.CreateEmailMessage("from@example.com", "to@example.com", null, null, "Subject", "Body", false);
			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
			{
				// The SMS is built by hand, with lookup rows read through the same container,
				// since CreateEmailMessage queues type email.
				Message	l_sms = Message.CreateMessage(0, "+100", "+200", DateTime.Now, DateTime.Now, 0);
				l_sms.MessageStatus = l_container.MessageStatuses.Single(s => s.Code == "NEW");
				l_sms.MessageType = l_container.MessageTypes.Single(t => t.Code == "sms");
				l_sms.MessageBodyType = l_container.MessageBodyTypes.Single(b => b.Code == "plain");
				l_container.AddToMessages(l_sms);
				l_container.SaveChanges();
			}
			// Taken after queuing, so the range below shows that processing, not creation, set
			// DateTimeOfUpdate.
			DateTime	l_before = DateTime.Now;

			new Worker().ProcessMessages();

			Message[]	l_messages = ReadMessages();
			foreach (Message l_message in l_messages)
			{
				Assert.Equal("FAILED", l_message.MessageStatus.Code);
				Assert.Equal(1, l_message.NumberOfFailures);
				Assert.InRange(l_message.DateTimeOfUpdate, l_before, DateTime.Now);
			}
			// By Id order, index 0 is the email and index 1 the SMS.
			Assert.StartsWith("ERROR: System.Net.Mail.SmtpException", l_messages[0].ProcessResultMessage);
			Assert.Equal("ERROR: Sending SMS is not implemented", l_messages[1].ProcessResultMessage);
		}

		[Fact]
		public void FailedEmailIsRetriedOnlyAfterTheTimeoutAndErrorAtTheMaximumIsNeverRetried()
		{
			// Worked example with 3 failures allowed, 30 minutes apart. The 29-minute row is too
			// recent and is skipped. The 31-minute rows are retried: one goes from 1 to 2 failures
			// and stays FAILED, the other from 2 to 3, the maximum, and becomes ERROR.
			QueueFailedEmail(1, 29);
			QueueFailedEmail(1, 31);
			QueueFailedEmail(2, 31);

			new Worker().ProcessMessages();

			Message[]	l_messages = ReadMessages();
			Assert.Equal(new[] { "FAILED", "FAILED", "ERROR" }, l_messages.Select(m => m.MessageStatus.Code));
			Assert.Equal(new short[] { 1, 2, 3 }, l_messages.Select(m => m.NumberOfFailures));
			// Having no result text shows that the skipped row was never attempted.
			Assert.Null(l_messages[0].ProcessResultMessage);

			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
			{
				// Backdating all three rows past the timeout: the first two are retried, going
				// from 1 to 2 and from 2 to 3 (now ERROR), while the ERROR row keeps 3, so it is
				// not retried.
				foreach (Message l_message in l_container.Messages)
					l_message.DateTimeOfUpdate = DateTime.Now.AddMinutes(-31);
				l_container.SaveChanges();
			}
			new Worker().ProcessMessages();

			l_messages = ReadMessages();
			Assert.Equal(new[] { "FAILED", "ERROR", "ERROR" }, l_messages.Select(m => m.MessageStatus.Code));
			Assert.Equal(new short[] { 2, 3, 3 }, l_messages.Select(m => m.NumberOfFailures));
		}

		/// <summary>
		/// Queues an email that has failed i_iFailures times, the last i_iMinutesAgo minutes ago.
		/// </summary>
		private static void QueueFailedEmail(short i_iFailures, int i_iMinutesAgo)
		{
			Message.CreateEmailMessage("from@example.com", "to@example.com", null, null, "Subject", "Body", false);
			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
			{
				// The highest Id belongs to the email just queued by the line above.
				Message	l_message = l_container.Messages.OrderByDescending(m => m.Id).First();
				l_message.MessageStatus = l_container.MessageStatuses.Single(s => s.Code == "FAILED");
				l_message.NumberOfFailures = i_iFailures;
				// DateTimeOfUpdate is what the worker's retry timeout is measured from.
				l_message.DateTimeOfUpdate = DateTime.Now.AddMinutes(-i_iMinutesAgo);
				l_container.SaveChanges();
			}
		}

		private static Message[] ReadMessages()
		{
			// MessageStatus is included because callers read its Code after this container is
			// disposed.
			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
				return l_container.Messages.Include("MessageStatus").OrderBy(m => m.Id).ToArray();
		}
	}
}
