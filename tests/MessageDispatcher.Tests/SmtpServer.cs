using System;
using System.Configuration;
using System.Diagnostics;
using System.Net.Configuration;
using System.Text;
using System.Threading;

namespace MessageDispatcher.Tests
{
	/// <summary>
	/// A real SMTP server on the port of the settings: Debian's aiosmtpd, which logs each recipient
	/// ("recip: ...") and prints each message that it receives.
	/// </summary>
	public sealed class SmtpServer:IDisposable
	{
		private readonly Process		_process = new Process();
		private readonly StringBuilder	_output = new StringBuilder();

		public SmtpServer()
		{
			SmtpSection	l_smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");

			_process.StartInfo = new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -d -l 127.0.0.1:" + l_smtp.Network.Port);
			_process.StartInfo.UseShellExecute = false;
			_process.StartInfo.RedirectStandardOutput = true;
			_process.StartInfo.RedirectStandardError = true;
			_process.OutputDataReceived += Append;
			_process.ErrorDataReceived += Append;
			_process.Start();
			_process.BeginOutputReadLine();
			_process.BeginErrorReadLine();
			WaitFor("Server is listening", 1);
		}

		/// <summary>
		/// Waits until the server has printed i_strText i_iCount times, and returns all it printed.
		/// </summary>
		public string WaitFor(string i_strText, int i_iCount)
		{
			for (int l_iTry = 0; l_iTry < 200; l_iTry++)
			{
				string	l_strOutput;
				lock (_output)
					l_strOutput = _output.ToString();
				if ((l_strOutput.Length - l_strOutput.Replace(i_strText, "").Length) / i_strText.Length >= i_iCount)
					return l_strOutput;
				Thread.Sleep(100);
			}
			throw new TimeoutException("The SMTP server did not print \"" + i_strText + "\" " + i_iCount + " times:\n" + _output);
		}

		private void Append(object i_sender, DataReceivedEventArgs i_line)
		{
			lock (_output)
				_output.AppendLine(i_line.Data);
		}

		public void Dispose()
		{
			_process.Kill();
			_process.WaitForExit();
		}
	}
}
