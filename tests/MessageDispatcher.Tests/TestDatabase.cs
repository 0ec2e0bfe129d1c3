using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

// The tests share the working directory, the settings and the SMTP port.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MessageDispatcher.Tests
{
	/// <summary>
	/// A database of one test's own, made from the DAL's SQL script in a new folder that becomes the
	/// working directory, where the setting "Data Source=MessageDispatcher.db" points.
	/// </summary>
	public sealed class TestDatabase:IDisposable
	{
		private readonly string	_previousDirectory = Environment.CurrentDirectory;
		private readonly string	_directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public TestDatabase()
		{
			string	l_script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MessageDispatcherDAL.sql"));

			Directory.CreateDirectory(_directory);
			Environment.CurrentDirectory = _directory;
			using (SQLiteConnection l_connection = new SQLiteConnection("Data Source=MessageDispatcher.db"))
			{
				l_connection.Open();
				using (SQLiteCommand l_command = new SQLiteCommand(l_script, l_connection))
					l_command.ExecuteNonQuery();
			}
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = _previousDirectory;
			Directory.Delete(_directory, true);
		}
	}
}
