/*
 * View model for the page that chooses the target company file and the installed product version.
 * The constructor loads the data from QBDTCompanyInfo and blocks Next with an error message if no
 * version is installed. The browse command fills the path through a save dialog. GoheadNextState
 * then normalises the path, confirms overwriting an existing file, and repeats an edition check
 * until it passes or the user gives up. GetSelectQBInstInfo maps the selected product name back to
 * its installation record.
 */
using System;
using System.Linq;
using System.Windows.Input;
using CCTNextGen.DataAccess.QBDT;
using CCTNextGen.Model;
using System.Windows;
using CCTNextGen.View;
using CommonInterfacelib;
using CommonInterfacelib.ProgressbarMesgEventLib;

namespace CCTNextGen.ViewModel.QBDTVM
{
    class QBDTInfo : ViewModelBase, ICompanyBasicInfo
    {
        private QBDTCompanyInfo _QBDTCompany;
        private RelayCommand _buttonCommand;

        public QBCompanyInfo QBDTCompany { get; private set; }

        public QBDTInfo()
        {

            if (_QBDTCompany == null)
            {
                _QBDTCompany = new QBDTCompanyInfo();
            }
            QBDTCompany = _QBDTCompany.GetQBCompanyInfo();
            // A null or empty QBVersion list means no installed version was found; Next stays off,
            // and GoheadNextState also refuses while the list is empty.
            if (QBDTCompany.QBVersion == null || QBDTCompany.QBVersion.Count < 1)
            {
                NextState = false;
                CCTNextGenMessageBox msg = new CCTNextGenMessageBox();
                msg.UpdateErrorMessage("FenriVex Desktop not found. \n You must have FenriVex Desktop 2012 or greater versions of FenriVex to use this tool", "Missing FenriVex Desktop", ENUM_MSG_BUTTON_ICON.OK_ERROR, false);
                msg.ShowDialog();
            }
            else
            {
                NextState = true;
            }
            BackButton = true;

        }
        protected override void OnDispose()
        {
        }

        public ICommand QNDTBrowseButtonCommand
        {

            get
            {
                if (_buttonCommand == null)
                {
                    _buttonCommand = new RelayCommand(param => this.SaveButtonClick(), param => this.Enable);
                }
                return _buttonCommand;
            }
        }


        public void SaveButtonClick()
        {
            // Overwrite prompting is off because GoheadNextState asks its own confirmation; the
            // dialog opens in the Documents folder with the current path as the proposed name.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = QBDTCompany.QBCompanyFilePath;
            dlg.Filter = "QB Company File (*.QBW) | *.QBW";
            dlg.OverwritePrompt = false;
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results 
            if (result == true)
            {
                // Raising a change for the whole QBDTCompany object refreshes any binding to its
                // path.
                QBDTCompany.QBCompanyFilePath = dlg.FileName;
                OnPropertyChanged("QBDTCompany");
            }
        }

        public QBDTInstationInfoCalss GetSelectQBInstInfo()
        {
            QBDTInstationInfoCalss selectedInstInfo = null;
            // Uses an exact, case-sensitive name match, and the first match wins; returns null
            // when nothing is selected or no installation has that name.
            if (QBDTCompany.SelectedQBProductName != null)
            {
                foreach (QBDTInstationInfoCalss QBinst in _QBDTCompany.GetQBInfoUtility.GetQBDTProductInfo)
                {

                    if (string.Compare(QBDTCompany.SelectedQBProductName, QBinst.QBProductName) == 0)
                    {
                        selectedInstInfo = QBinst;
                        break;
                    }
                }
            }

            return selectedInstInfo;
        }
       
            
        #region ICompanyBasicInfo Members

        public string GetProductName()
        {
            return QBDTCompany.SelectedQBProductName;
        }

        public string GetCompanyInfo()
        {
            return QBDTCompany.QBCompanyFilePath;
        }


        public SourceTypes GetSourceType()
        {
            return SourceTypes.QBDT;
        }

        #endregion

        public override bool GoheadNextState()
        {
            bool result = false;
            if (!string.IsNullOrEmpty(QBDTCompany.QBCompanyFilePath) && !string.IsNullOrWhiteSpace(QBDTCompany.QBCompanyFilePath))
            {
                try
                {
                    // A bare name with no backslash is placed in the Documents folder. Then .QBW
                    // is appended unless it already occurs anywhere, ignoring case. For example,
                    // Books becomes Documents\Books.QBW, while C:\Data\Books.qbw is kept as is.
                    int lastindex = QBDTCompany.QBCompanyFilePath.LastIndexOf("\\");
                    if (lastindex == -1)
                    {                        
                        QBDTCompany.QBCompanyFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\" + QBDTCompany.QBCompanyFilePath;
                    }
                    
                    if (QBDTCompany.QBCompanyFilePath.LastIndexOf(".QBW", StringComparison.OrdinalIgnoreCase) == -1)
                    {                        
                        QBDTCompany.QBCompanyFilePath = QBDTCompany.QBCompanyFilePath + ".QBW";
                    }

                    // An existing file passes only if the user confirms in the yes/no box
                    // (OverwriteFlag); any exception in these steps leaves result false without a
                    // message.
                    if (System.IO.File.Exists(QBDTCompany.QBCompanyFilePath))
                    {
                        CCTNextGenMessageBox msg = new CCTNextGenMessageBox();
                        msg.UpdateErrorMessage(string.Format("{0} already exists. \n Do you want to replace it?",
                                QBDTCompany.QBCompanyFilePath), "Confirm Overwrite", ENUM_MSG_BUTTON_ICON.YES_NO_WARRNING, false);
                        msg.ShowDialog();
                        if (msg.OverwriteFlag) result = true;
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                MessageBox.Show("Please specify the FenriVex Desktop company file location",
                        "Error",
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand
                        );
            }
            // With no installed version the result is false, whatever the path checks decided.
            if (QBDTCompany.QBVersion == null || QBDTCompany.QBVersion.Count == 0)
            {
                result = false;
            }

            if (result == true)
            {
                bool recheck = true;
                CCTNextGen.DataAccess.QBDT.Utilities QBUtil = new CCTNextGen.DataAccess.QBDT.Utilities();
                // Next is off while the edition loop runs and is turned back on only when the loop
                // ends normally; giving up returns with Next still off.
                NextState = false;
                do
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    int ret = 0;
                    // A positive result from isEnterpriseEdition shows the switch-edition message
                    // and keeps the loop going; zero or less ends it.
                    if ((ret = QBUtil.isEnterpriseEdition(GetSelectQBInstInfo())) > 0)
                    {
                        
                            string product = "";
                            // Both enterprise codes get the enterprise product text and every
                            // other code gets the premier text. The menu path depends on whether
                            // the code is a plain or PP variant, and stays empty for codes outside
                            // those four.
                            switch (ret)
                            {
                                case (int)QBEditions.EnterSolution:
                                case (int)QBEditions.EnterSolutionPP:
                                    product = "Enterprise Solution General Business";
                                    break;
                                default:
                                    product = "Premier Edition (General Business)"; 
                                    break;
                            }
                            string menu = "";
                            switch (ret)
                            {
                                case (int)QBEditions.EnterSolution:
                                case (int)QBEditions.PremierEdition:
                                    menu = "Help > Manage My License > Change to a Different Industry Edition >";
                                    break;
                                case (int)QBEditions.EnterSolutionPP:
                                case (int)QBEditions.PremierEditionPP:
                                    menu = "File > Toggle to Another Edition >";
                                    break;

                            }

                            CCTNextGenMessageBox msg = new CCTNextGenMessageBox();
                            msg.UpdateErrorMessage(string.Format("You’ll need to temporarily switch to the General Business edition of FenriVex Desktop.\n\nGo to {0} {1}. \n\nThis doesn’t change your accounts. You can go back to your specific industry edition once you’re done converting to FenriVex Desktop.",                            
                                menu,product),
                                "Temporarily Change FenriVex Desktop Industry Edition", ENUM_MSG_BUTTON_ICON.RETRY_EXIT_MSG, false);
                            // The wait cursor is reset before the modal box so that the user has a
                            // normal pointer while deciding.
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                            }));

                            msg.ShowDialog();
                            // OverwriteFlag true means retry, so the loop runs the check again;
                            // otherwise a JobStatusPublishingCalss with JOB_STOP is created and
                            // false is returned.
                            if (!msg.OverwriteFlag)
                            {
                                JobStatusPublishingCalss test = new JobStatusPublishingCalss(JOB_STATUS.JOB_STOP); 
                                // No more stay at this page.
                                return false;
                            }                        

                    }
                    else
                    {
                        recheck = false;
                    }
                } while (recheck == true);
                // Resets the cursor through the dispatcher, as inside the loop.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }));
                NextState = true;
            }
            return result;
        }

    }
}
