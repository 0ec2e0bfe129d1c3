using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MessageDispatcherDAL;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Configuration;
using System.Threading;
using System.Net;
using System.Net.Mail;

namespace MessageDispatcherWorker
{
	public class Worker
	{
		#region Members

		private readonly MessageDispatcherParameters	_parameters;
		private readonly SmtpSettings					_smtpSettings;
		private int										_mainThreadSleepMilliSeconds;
		private object									_lockObject = new object();
		private bool									_stop = false;

		#endregion Members
		#region Constructor

		public Worker()
		{
			// A value of 5 gives a 5000 ms sleep.
			int	m_iNumberOfSeconds_ = int.Parse(ConfigurationManager.AppSettings["MessageDispatcherWindowsService.MainThreadSleepInSeconds"]);

			_mainThreadSleepMilliSeconds = m_iNumberOfSeconds_ * 1000;
			_parameters = new MessageDispatcherParameters();
			_smtpSettings = new SmtpSettings();
		}

		#endregion Constructor
		#region Methods

		/// <summary>
		/// Loop sleeps first, then checks the stop flag, so the first batch runs one full interval
		/// after start and Stop takes effect only after the current sleep and batch end. A batch
		/// that throws is dropped, and the next one runs after the next sleep.
		/// </summary>
		public void MainThreadTask()
		{
			while(true)
			{
				try
				{
					Thread.Sleep(_mainThreadSleepMilliSeconds);
					Monitor.Enter(_lockObject);
					if (_stop)
					{
						Monitor.Exit(_lockObject);
						break;
					}
					Monitor.Exit(_lockObject);

					ProcessMessages();
				}
				catch(Exception)
				{
				}
			}
		}

		/// <summary>
		/// Sets the flag under the same lock the loop reads it with; the loop sees it on its next
		/// wake-up.
		/// </summary>
		public	void	Stop()
		{
			try
			{
				Monitor.Enter(_lockObject);
				_stop = true;
				Monitor.Exit(_lockObject);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// This method will process all the messages which are in status NEW or in status FAILED that have been updated (or processed at least once) before the latest date of update
		/// </summary>
		public	void	ProcessMessages()
		{
			int						l_iMaximumNumberOfFailures;
			DateTime				l_latestDateOfUpdate;

			l_iMaximumNumberOfFailures = GetMaximumNumberOfFailures();
			l_latestDateOfUpdate = GetLatestDateOfUpdateForMessagesOnStatusError();
			using (MessageDispatcherDALContainer m_dbContext_ = new MessageDispatcherDALContainer())
			{
				ObjectSet<MessageStatus>			l_osMessageStatus_ = m_dbContext_.MessageStatuses;
				Dictionary<string, MessageStatus>	l_dcMessageStatus_ = new Dictionary<string,MessageStatus>();
				foreach(MessageStatus l_messageStatus_ in l_osMessageStatus_)
				{
					// Add throws on a duplicate Code, so status codes must be unique in the table;
					// "SENT", "FAILED" and "ERROR" must exist or the lookups below throw.
					l_dcMessageStatus_.Add(l_messageStatus_.Code, l_messageStatus_);
				}
				// && binds tighter than ||, so NEW messages are always taken and FAILED ones only
				// once the retry timeout has passed.
				IQueryable<Message> l_lMessageToSend_ = m_dbContext_.Messages
					.Include("MessageType")
					.Include("MessageBodyType")
					.Where(m => m.MessageStatus.Code == "NEW" || m.MessageStatus.Code == "FAILED" && m.DateTimeOfUpdate < l_latestDateOfUpdate);
				// Count runs a separate query before enumeration; the two counters are not read
				// afterwards.
				int	m_iTotalNumberOfMessagesToProcess_ = l_lMessageToSend_.Count<Message>();
				int m_iTotalNumberOfMessagesProcessed_ = 0;
				foreach (Message l_message_ in l_lMessageToSend_)
				{
					m_iTotalNumberOfMessagesProcessed_++;
					try
					{
						// A type code other than "email" or "sms" sends nothing but is still
						// marked SENT.
						if (l_message_.MessageType.Code == "email")
							SendEmail(l_message_);
						else if (l_message_.MessageType.Code == "sms")
							SendSms(l_message_);
						// Any exception fails only this message, so SaveChanges still runs for the
						// batch.
						l_message_.MessageStatus = l_dcMessageStatus_["SENT"];
						l_message_.DateTimeOfUpdate = DateTime.Now;
					}
					catch (Exception l_exception_)
					{
						l_message_.ProcessResultMessage = "ERROR: " + l_exception_.Message;
						l_message_.NumberOfFailures = (short)(l_message_.NumberOfFailures + 1);
						// With a limit of 3, the third failure moves the message to ERROR, after
						// which the query never selects it again.
						if (l_message_.NumberOfFailures >= l_iMaximumNumberOfFailures)
							l_message_.MessageStatus = l_dcMessageStatus_["ERROR"];
						else
							l_message_.MessageStatus = l_dcMessageStatus_["FAILED"];
						l_message_.DateTimeOfUpdate = DateTime.Now;
					}
				}
				// All updates are saved once at the end, so a crash mid-batch resends messages
				// already delivered.
				m_dbContext_.SaveChanges();
			}
		}
		private	void	SendEmail(Message i_messageToSend)
		{
			string	l_strErrorDescription;
			bool	l_bSuccess;

			l_bSuccess = SendMessageBySMTP(
				_smtpSettings.Server,
				_smtpSettings.Username,
				_smtpSettings.Password,
				i_messageToSend.CCReceivers,
				i_messageToSend.Subject,
				i_messageToSend.Body,
				i_messageToSend.MessageBodyType.Code=="html",
				i_messageToSend.Sender,
				i_messageToSend.Receivers,
				null,
				null,
				i_messageToSend.BCCReceivers,
				out l_strErrorDescription);
			if (l_bSuccess == false)
			{
				// Wraps the returned text so ProcessMessages can store it as "ERROR: " plus the
				// exception text.
				throw new MessageDispatcherWorkerException(l_strErrorDescription,null);
			}
		}

		private	void	SendSms(Message i_messageToSend)
		{
			throw new MessageDispatcherWorkerException("Sending SMS is not implemented",null);
		}

		private int GetMaximumNumberOfFailures()
		{
			int l_iResult;

			l_iResult = _parameters.MaximumNumberOfFailuresBeforeError;
			return l_iResult;
		}
		private DateTime GetLatestDateOfUpdateForMessagesOnStatusError()
		{
			DateTime	l_timeResult;

			// With a 30-minute timeout, a FAILED message updated at 10:00 is retried only by a
			// batch starting after 10:30.
			l_timeResult = DateTime.Now.AddMinutes(-_parameters.TimeoutBetweenRetriesInMinutes);
			return l_timeResult;
		}
		

		/// <summary>
		/// Sends a message through a smtp server
		/// </summary>
		/// <param name="smtpServer">Smtp server address</param>
		/// <param name="username">Smtp user name</param>
		/// <param name="password">Smpt password</param>
		/// <param name="ccEmails">List of Carbon Copy email addresses seperated by semicolons, can be empty or null</param>
		/// <param name="subject">Subject</param>
		/// <param name="messageText">Message text</param>
		/// <param name="isHtml">States if the message is an html message</param>
		/// <param name="mailFrom">The email address of the sender message</param>
		/// <param name="mailTo">The email address (or addresses) of the message receiver (or receivers)</param>
		/// <param name="embeddedImageContentId">The content ID of the embedded image, can be a null or empty string, but in this case embeddedImageFilePath should also be null</param>
		/// <param name="embeddedImageFilePath">The full path of the image to include in the html message, can be a null or empty string, but in this case embeddedImageContentId should also be null</param>
		/// <param name="bccEmails">List of Blind Carbon Copy email addresses seperated by semicolons, can be empty or null</param>
		/// <param name="errorDescription">Returns the last error description in case sending failed</param>
		/// <returns>Returns true in case the message was send and false in case of error</returns>
		private bool SendMessageBySMTP(string smtpServer,
			string username,
			string password, 
			string ccEmails, 
			string subject, 
			string messageText, 
			bool isHtml, 
			string mailFrom, 
			string mailTo,
			string embeddedImageContentId,
			string embeddedImageFilePath,
			string bccEmails,
			out string errorDescription)
		{
			try
			{
				// Set first because an out parameter must be assigned on every path; it stays
				// "SUCCESS" only when Send succeeds.
				errorDescription = "SUCCESS";
				MailMessage message = new MailMessage();

				// Here we assume mailFrom and mailTo are only e-mail addresses with no name
				// if there are users with a specific name we should parse before add to From and To for instance "user@test.com;user2@test.com" 
				message.From = new System.Net.Mail.MailAddress(mailFrom);

				// Add the 'To' information
				// ------------------------
				SplitAndFill(mailTo, message.To);

				// Add CC emails addresses
				// ------------------------
				SplitAndFill(ccEmails, message.CC);


				// Add Bcc emails addresses
				// ------------------------
				SplitAndFill(bccEmails, message.Bcc);


				message.SubjectEncoding = Encoding.UTF8;
				message.Subject = subject;
				message.IsBodyHtml = isHtml;
				// Check message type
				// ------------------
				if (isHtml)
				{
					// HTML bodies go only into an alternate view so linked images can be attached
					// to it; Body stays empty.
					AlternateView m_avHTML_ = AlternateView.CreateAlternateViewFromString(messageText, Encoding.UTF8, "text/html");
					message.AlternateViews.Add(m_avHTML_);

					// Add an image in case is specified in arguments
					// ----------------------------------------------
					if ( embeddedImageContentId != null)
					{
						try
						{
							// An image that cannot be loaded is dropped and the message is still
							// sent without it.
							LinkedResource m_lrImage_ = new LinkedResource(embeddedImageFilePath);
							m_lrImage_.ContentId = embeddedImageContentId;
							m_avHTML_.LinkedResources.Add(m_lrImage_);
						}
						catch (Exception l_exceptionError_)
						{
						}
					}
				}
				else
				{
					message.Body = messageText;
				}

				bool l_bSendMessageSuccess = true;
				// Send message
				// ------------
				SmtpClient m_scSmtpServer_ = new SmtpClient(smtpServer);
				m_scSmtpServer_.EnableSsl = _smtpSettings.EnableSsl;

				try
				{
					// A blank or missing user name sends with the process's default credentials
					// instead of the configured password.
					if( username == null || username.Trim().Length == 0)
					{
						m_scSmtpServer_.UseDefaultCredentials = true;
					}
					else
					{
						m_scSmtpServer_.UseDefaultCredentials = false;
						m_scSmtpServer_.Credentials = new NetworkCredential(username, password);
					}

					m_scSmtpServer_.Send(message);
					l_bSendMessageSuccess = true;
				}
				catch (Exception l_exceptionError_)
				{
					l_bSendMessageSuccess = false;
					errorDescription = l_exceptionError_.ToString();
				}
				finally
				{
					message.Dispose();
					m_scSmtpServer_.Dispose();
					m_scSmtpServer_ = null;
				}

				return l_bSendMessageSuccess;

			}
			catch(Exception exceptionError)
			{
				errorDescription  = exceptionError.ToString();
				return false;
			}
		}

		/// <summary>
		/// Split the given string using ';' as a separator,
		/// create a MailAddress objects for each substring
		/// and fill the MailAddressCollection with all mail addresses
		/// </summary>
		/// <param name="value">A list of mail address using ';' as a separator</param>
		/// <param name="mailAddressCollection">The collection to fill</param>
		private void SplitAndFill(string value, MailAddressCollection mailAddressCollection)
		{
			// Null or blank lists add nothing, so CC and BCC may be empty.
			if (value == null || value.Trim().Length < 1)
				return;

			// Split mailTo using ';' as a separator
			string[] emailAddresses = value.Split(';');

			// Add each e-mail addresses in the MailAddressCollection
			for (int i=0;i<emailAddresses.Length;i++)
			{
				// There is a little trouble, if file contains two empty screenNames
				// (i.e. "aa@ab.cd;" mailTo gets two entries in EmailAddress vector and one is empty
				// If empty e-mail address is passed to Send() function, exception is raised
				if (emailAddresses[i].Trim().Length > 0)
					mailAddressCollection.Add(new MailAddress(emailAddresses[i]));
			}
		}

		#endregion Methods
	}
}
