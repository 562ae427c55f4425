using System;
using System.Windows;
using Utilities;

namespace CCTNextGen
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The log file is opened here; every screen logs
            Logger.LoggerInstance.SetWorkingDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\CCTNextGen");
            // Created only after the working directory is set, because its first screen logs at
            // once.
            new MainWindow().Show();
        }
    }
}
