/*
 * Drives the conversion progress page by listening to job status events on the static
 * JobStatusPublishingCalss.OnProEvent, subscribed in the constructor. Each event updates the
 * shared ProgressStatusInfo: step totals, user messages, the final success or failure texts and
 * the Next blocking state, or it raises an error dialog. An event carrying the company file path
 * and program path prepares LunchQBW, whose LunchCompanyFile starts that program on the converted
 * file.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using CommonInterfacelib.ProgressbarMesgEventLib;
using CCTNextGen.Model;
using CCTNextGen.View;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows.Threading;

namespace CCTNextGen.ViewModel
{
    class ProgressBarManager : ViewModelBase
    {
        RelayCommand _LinkCommand;
        public ProgressBarManager()
        {
            // Replaces the Next label set by ViewModelBase with the cancel label while the job
            // runs.
            MW_NextConvert_BuName = MainWindow.Button_Cancel;
            BackButton = false;
            ProgressStatusInfo = new ProgressbarStatusInfo();
            ProgressStatusInfo.PbSteps = 0.0d;
            ProgressStatusInfo.CompanyFilePath = "";
            JobStatusPublishingCalss.OnProEvent += new JobStatusPublishingCalss.ProgressBarEventHandler(ProgressBarEventHandler);
        }

        public ProgressbarStatusInfo ProgressStatusInfo { get; private set; }

        /// <summary>
        /// Set the Company name to view model
        /// </summary>
        /// <param name="cmpname"></param>
        public void SetCompanyname(string cmpname)
        { }
        public void SetIndeterminateState(bool state)
        {
            ProgressStatusInfo.IndeterminateState = state;
        }

        /// <summary>
        /// Statuses are tested in order, and several return early. Path, block and unblock events
        /// change nothing else, and error-type events show a dialog without raising a
        /// ProgressStatusInfo change. Finished and failed events fall through to the step and
        /// message handling below.
        /// </summary>
        public void ProgressBarEventHandler(Object sender, EventInfoEventArgs e)
        {
            Proinfo pinfo = e.GetEventData();
            if (pinfo.JobStatus == JOB_STATUS.COMPANYFILE_PATAH)
            {
                // For this status the event carries the company file path in UserMsg and the
                // executable path in ErrorMsg.
                ProgressStatusInfo.CompanyFilePath = pinfo.UserMsg;
                ProgressStatusInfo.QBWExe = pinfo.ErrorMsg;
                OnPropertyChanged("ProgressStatusInfo");
                return;
            }

            if (pinfo.JobStatus == JOB_STATUS.JOB_FINISHED)
            {
                ProgressStatusInfo.ConversionMsg = "Finished!";
                ProgressStatusInfo.ConversionStatus1 = "We sucessfully converted your file to FenriVex Desktop.\n\nTo start using it, click Open in FenriVex.";
                ProgressStatusInfo.ShowCompanyFilePath = Visibility.Visible;
                ProgressStatusInfo.UserMsg = "";
                MW_BackButton_Content = Application.Current.FindResource("MWBackButton_OpenQB").ToString();
                Visibality = "Visible";
                BackButton = true;
            }
			
            if (pinfo.JobStatus == JOB_STATUS.JOB_FIALED)
            {
                ProgressStatusInfo.ConversionMsg = "Error!";
                ProgressStatusInfo.ConversionStatus1 = "Conversion failed..";
                ProgressStatusInfo.UserMsg = "";
            }
            if (pinfo.JobStatus == JOB_STATUS.PROGRESS_BLOCK)
            {
                NextState = false;
                return;
            }

            if (pinfo.JobStatus == JOB_STATUS.PROGRESS_UNBLOCK)
            {
                NextState = true;
                return;
            }


            // A value of -1 means no progress for this event; any other value is added, e.g.
            // PbSteps 40 plus ProSteps 5 gives 45.
            if (pinfo.ProSteps != (double)-1) ProgressStatusInfo.PbSteps += pinfo.ProSteps;

            if (pinfo.JobStatus != JOB_STATUS.JOB_ERROR &&
                pinfo.JobStatus != JOB_STATUS.JOB_FINISHED &&
                pinfo.JobStatus != JOB_STATUS.JOB_FIALED &&
                pinfo.UserMsg != null &&
               pinfo.JobStatus != JOB_STATUS.JOB_CANCELED &&
               pinfo.JobStatus != JOB_STATUS.JOB_ERROR)     // If it have a error message, don't replace the old user messag with it.
            {
                // UserMsg is replaced only by non-null messages from ordinary progress statuses,
                // so the empty text set on finish or failure above stays.
                ProgressStatusInfo.UserMsg = pinfo.UserMsg;
            }

            if (pinfo.JobStatus == JOB_STATUS.JOB_ERROR ||
                pinfo.JobStatus == JOB_STATUS.JAVA_FAILED ||
                pinfo.JobStatus == JOB_STATUS.NO_DISK_SPACE)
            {
                Dispatcher dispatch = Application.Current.Dispatcher;
                // Invoke runs the dialog on the UI thread and blocks the calling thread until it
                // closes; JAVA_FAILED gets retry and exit buttons, and the other two statuses get
                // exit only.
                dispatch.Invoke((Action)delegate()
                {
                    CCTNextGenMessageBox msg = new CCTNextGenMessageBox();
                    msg.UpdateErrorMessage(pinfo.UserMsg, pinfo.ErrorMsg, (pinfo.JobStatus == JOB_STATUS.JAVA_FAILED) ? ENUM_MSG_BUTTON_ICON.RETRY_EXIT_ERROR : ENUM_MSG_BUTTON_ICON.EXIT_ERROR, false);
                    msg.ShowDialog();
                }
                );
                return;
            }
            OnPropertyChanged("ProgressStatusInfo");

        }
       public ICommand LunchQBW
        {
            get
            {
                if (_LinkCommand == null)
                {
                    _LinkCommand = new RelayCommand(param => this.LunchCompanyFile(), param => this.Enable);
                }
                return _LinkCommand;
            }
        }
       public void LunchCompanyFile()
       {
           // Needs both paths from the COMPANYFILE_PATAH event; the file path is quoted so that
           // spaces stay inside one argument.
           if (!String.IsNullOrEmpty(ProgressStatusInfo.QBWExe) && !string.IsNullOrEmpty(ProgressStatusInfo.CompanyFilePath))
           {
               Process qbwProcess = new Process(); 
               qbwProcess.StartInfo.FileName = ProgressStatusInfo.QBWExe;
               qbwProcess.StartInfo.Arguments = "\"" + ProgressStatusInfo.CompanyFilePath + "\"";
               qbwProcess.StartInfo.UseShellExecute = true;
               qbwProcess.Start();
               Thread.Sleep(1000);
               // Clearing QBWExe makes later clicks do nothing; the JOB_STOP status object that
               // follows is created and not kept.
               ProgressStatusInfo.QBWExe = null;
               JobStatusPublishingCalss _test = new JobStatusPublishingCalss(JOB_STATUS.JOB_STOP); 
           }
       }
    }

}
