namespace MessageDispatcherWorker
{
	/// <summary>
	/// Values are read once at construction; a missing key leaves the property null rather than
	/// failing, and turns EnableSsl on.
	/// </summary>
	class SmtpSettings
	{
		public	string	Server
		{
			set; get;
		}
		public	string	Username
		{
			set; get;
		}
		public	string	Password
		{
			set; get;
		}
		public	bool	EnableSsl
		{
			set; get;
		}

		#region Constructors

		public SmtpSettings()
		{
			Server = System.Configuration.ConfigurationManager.AppSettings["MessageDispatcherWindowsService.Smtp.Server"];
			Username = System.Configuration.ConfigurationManager.AppSettings["MessageDispatcherWindowsService.Smtp.Username"];
			Password = System.Configuration.ConfigurationManager.AppSettings["MessageDispatcherWindowsService.Smtp.Password"];
			EnableSsl = System.Configuration.ConfigurationManager.AppSettings["MessageDispatcherWindowsService.Smtp.EnableSsl"] != "false";
		}

		#endregion Constructors
	}
}
