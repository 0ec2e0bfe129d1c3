/*
 * Checks, against a fresh SQLite database for each test, that Message.CreateEmailMessage stores
 * queued emails with their fields and lookup rows, that a call without a sender stores nothing,
 * and that the container's AddTo methods write each table. xUnit builds a new class instance per
 * test, so each test gets its own TestDatabase from the field initializer, and Dispose removes it.
 * Every check reads back through a new MessageDispatcherDALContainer, so it sees what reached the
 * database rather than entities still held in memory.
 */
using System;
using System.Data;
using System.Linq;
using MessageDispatcherDAL;
using Xunit;

namespace MessageDispatcher.Tests
{
	public class MessageTests:IDisposable
	{
		/// <summary>
		/// Built before each test runs; it moves the working directory into a new folder, so the
		/// containers' relative Data Source opens this test's database.
		/// </summary>
		private readonly TestDatabase	_database = new TestDatabase();

		public void Dispose()
		{
			_database.Dispose();
		}

		[Fact]
		public void CreateEmailMessageQueuesNewPlainAndHtmlEmails()
		{
			// Taken before queuing, so the InRange checks below bound both timestamps between this
			// moment and the moment of the check.
			DateTime	l_before = DateTime.Now;

			Message.CreateEmailMessage("from@example.com", "to@example.com", "cc@example.com", null, "Plain subject", "Plain body", false);
			// This call passes a null CC and a set BCC, the reverse of the first call, so the
			// asserts show that each null is stored as null.
			Message.CreateEmailMessage("from@example.com", "to1@example.com;to2@example.com", null, "bcc@example.com", "Html subject", "<p>Html body</p>", true);

			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
			{
				// Ordering by Id lines the array up with the two calls above, and the Includes
				// load the three lookup rows whose Code values are checked.
				Message[]	l_messages = l_container.Messages.Include("MessageStatus").Include("MessageType").Include("MessageBodyType").OrderBy(m => m.Id).ToArray();

				Assert.Equal(2, l_messages.Length);
				Assert.Equal(new[] { "plain", "html" }, l_messages.Select(m => m.MessageBodyType.Code));
				Assert.Equal(new[] { "to@example.com", "to1@example.com;to2@example.com" }, l_messages.Select(m => m.Receivers));
				Assert.Equal(new[] { "cc@example.com", null }, l_messages.Select(m => m.CCReceivers));
				Assert.Equal(new[] { null, "bcc@example.com" }, l_messages.Select(m => m.BCCReceivers));
				Assert.Equal(new[] { "Plain subject", "Html subject" }, l_messages.Select(m => m.Subject));
				Assert.Equal(new[] { "Plain body", "<p>Html body</p>" }, l_messages.Select(m => m.Body));
				foreach (Message l_message in l_messages)
				{
					Assert.Equal("from@example.com", l_message.Sender);
					// Both emails start NEW with no failures, whatever their body type.
					Assert.Equal("NEW", l_message.MessageStatus.Code);
					Assert.Equal("email", l_message.MessageType.Code);
					Assert.Equal(0, l_message.NumberOfFailures);
					Assert.InRange(l_message.DateTimeOfCreation, l_before, DateTime.Now);
					Assert.InRange(l_message.DateTimeOfUpdate, l_before, DateTime.Now);
				}
			}
		}

		[Fact]
		public void CreateEmailMessageWithoutSenderThrowsAndSavesNothing()
		{
			// The sender is required, and the count of 0 below shows that the failed call leaves
			// no row behind.
			Assert.Throws<ConstraintException>(() => Message.CreateEmailMessage(null, "to@example.com", null, null, "Subject", "Body", false));

			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
				Assert.Equal(0, l_container.Messages.Count());
		}

		[Fact]
		public void AddToCallsWriteEachSetsTable()
		{
			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
			{
				// Id 0 and 2 failures go in through the generated factory; everything is checked
				// from a second container, so the asserts show what SaveChanges wrote.
				Message	l_message = Message.CreateMessage(0, "from@example.com", "to@example.com", DateTime.Now, DateTime.Now, 2);
				PARAM_VALUE_PAIR	l_pair = PARAM_VALUE_PAIR.CreatePARAM_VALUE_PAIR(1);

				// New lookup rows with codes the script does not use, each attached to the message
				// and also added to its own set.
				l_message.MessageStatus = MessageStatus.CreateMessageStatus(5, "HELD");
				l_message.MessageType = MessageType.CreateMessageType(3, "fax");
				l_message.MessageBodyType = MessageBodyType.CreateMessageBodyType(3, "rtf");
				l_pair.PARAM = "Retries";
				l_pair.COMPANY_ID = 7;
				l_container.AddToMessageStatuses(l_message.MessageStatus);
				l_container.AddToMessageTypes(l_message.MessageType);
				l_container.AddToMessageBodyTypes(l_message.MessageBodyType);
				l_container.AddToPARAM_VALUE_PAIR(l_pair);
				l_container.AddToMessages(l_message);
				// One SaveChanges writes all five entities together.
				l_container.SaveChanges();
			}

			using (MessageDispatcherDALContainer l_container = new MessageDispatcherDALContainer())
			{
				Message	l_message = l_container.Messages.Include("MessageStatus").Include("MessageType").Include("MessageBodyType").Single();
				PARAM_VALUE_PAIR	l_pair = l_container.PARAM_VALUE_PAIR.Single();

				Assert.Equal(2, l_message.NumberOfFailures);
				Assert.Equal("HELD", l_message.MessageStatus.Code);
				Assert.Equal("fax", l_message.MessageType.Code);
				Assert.Equal("rtf", l_message.MessageBodyType.Code);
				// 5, 3 and 3 are the rows the SQL script seeds plus the one added to each table.
				Assert.Equal(5, l_container.MessageStatuses.Count());
				Assert.Equal(3, l_container.MessageTypes.Count());
				Assert.Equal(3, l_container.MessageBodyTypes.Count());
				Assert.Equal("Retries", l_pair.PARAM);
				Assert.Equal(7, l_pair.COMPANY_ID);
				// VALUE was never set, so it is stored as null.
				Assert.Null(l_pair.VALUE);
			}
		}
	}
}
