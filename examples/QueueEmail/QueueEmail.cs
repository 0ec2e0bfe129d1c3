using MessageDispatcherDAL;

namespace QueueEmail
{
	/// <summary>
	/// Queues one email through Message.CreateEmailMessage:
	/// QueueEmail.exe sender receivers cc bcc subject body html|plain
	/// </summary>
	class Program
	{
		static void Main(string[] i_args)
		{
			Message.CreateEmailMessage(i_args[0], i_args[1], i_args[2], i_args[3], i_args[4], i_args[5], i_args[6] == "html");
		}
	}
}
