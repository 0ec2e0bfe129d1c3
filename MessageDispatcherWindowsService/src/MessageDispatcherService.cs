using System.ServiceProcess;
using System.Threading;
using MessageDispatcherWorker;

namespace MessageDispatcherWindowsService
{
	/// <summary>
	/// The Windows service that runs the Worker on a thread of its own; under Mono, mono-service
	/// runs it.
	/// </summary>
	public class MessageDispatcherService:ServiceBase
	{
		#region Members

		private Worker	_worker;
		private Thread	_mainThread;

		#endregion Members
		#region Constructor

		public MessageDispatcherService()
		{
			ServiceName = "MessageDispatcherWindowsService";
		}

		#endregion Constructor
		#region Methods

		protected override void OnStart(string[] i_args)
		{
			_worker = new Worker();
			_mainThread = new Thread(_worker.MainThreadTask);
			_mainThread.Start();
		}

		/// <summary>
		/// Returns once the worker's thread has ended, after its current sleep and batch.
		/// </summary>
		protected override void OnStop()
		{
			_worker.Stop();
			_mainThread.Join();
		}

		static void Main()
		{
			ServiceBase.Run(new MessageDispatcherService());
		}

		#endregion Methods
	}
}
