/*
 * View model for the page that sets up an ODBC data source for the company database and collects
 * its password. DSNButtonCommand runs CreateDSN, which either checks that the engine exists or
 * removes an earlier data source. It then has DSNSetupClass create the data source with the main
 * window as owner and refreshes PervasiveDSN and the Next state. The DBPassword setter also drives
 * NextState, and GoheadNextState validates credentials only after the name or password changed.
 * Disposing the page removes the data source.
 */
using System;
using System.Windows.Input;
using CCTNextGen.DataAccess.Peachtree;
using CCTNextGen.Model;
using CCTNextGen.View;
using CommonInterfacelib;
using System.Windows.Interop;
using System.Windows;

namespace CCTNextGen.ViewModel.Peachtree
{
    class DSNCreator : ViewModelBase, ICompanyBasicInfo
    {

        private DSNSetupClass _dsnInit;
        private RelayCommand _buttonCommand;
        /// <summary>
        /// passwChanged and DBNameChanged mark that validation is due; GoheadNextState checks them
        /// and then clears both.
        /// </summary>
        private bool passwChanged;
        private bool DBNameChanged;




        public DataBaseInfo PervasiveDSN { get; private set; }
        public bool IsEnabled
        {
            // Reading this clears DBPassword when PervasiveVersion is 10 or less, so every reader,
            // CreateDSN included, discards the password for those versions. For example, version
            // 10 gives false and an empty password, while version 11 gives true and keeps it.
            get
            {
                if (PervasiveDSN.PervasiveVersion > 10)
                {
                    return true;
                }
                else
                {
                    PervasiveDSN.DBPassword = "";
                }
                return false;
            }
        }

        public String DBPassword
        {
            get { return PervasiveDSN.DBPassword; }
            // A blank or whitespace password turns Next off. A non-blank one turns Next on and
            // marks the password changed, but only when a database name is selected, meaning
            // non-empty and not the placeholder prompt text.
            set
            {
                PervasiveDSN.DBPassword = value;
                if (string.IsNullOrEmpty(PervasiveDSN.DBPassword) || String.IsNullOrWhiteSpace(PervasiveDSN.DBPassword))
                {
                    if (NextState == true) NextState = false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(PervasiveDSN.DBName) && string.Compare(PervasiveDSN.DBName, "Please select a Sage company") != 0)
                    {
                        if (NextState == false)
                        {
                            NextState = true;
                        }
                        passwChanged = true;
                    }
                }
            }
        }




        public DSNCreator()
        {
            if (_dsnInit == null)
            {
                _dsnInit = new DSNSetupClass();

            }
            BackButton = false;
            NextState = false;
            PervasiveDSN = _dsnInit.GetDSNInfo();


        }

        protected override void OnDispose()
        {
            DeleteDataSource();
        }

        public void CreateDSN()
        {
            if (_dsnInit != null)
            {
                bool isValidPervasiveServer = true;
                // Delete the exist DSN if it is there, and the user selected another company file at last.
                if (string.IsNullOrEmpty(PervasiveDSN.DBName) || string.Compare(PervasiveDSN.DBName, "Please select a Sage company") == 0)
                {
                    // The engine is checked only when no database is selected yet; when one is
                    // selected, the earlier data source is removed and isValidPervasiveServer
                    // stays true.
                    isValidPervasiveServer = _dsnInit.isPervasieEngineExist();
                }
                else
                {
                    DeleteDataSource();
                }


                if (!isValidPervasiveServer)
                {
                    CCTNextGenMessageBox msh = new CCTNextGenMessageBox();
                    msh.UpdateErrorMessage(PervasiveDSN.DBErrorStatus, "Missing Sage/Peachtree", ENUM_MSG_BUTTON_ICON.OK_ERROR, false);
                    msh.ShowDialog();
                    // Disabling makes the command's CanExecute false, so the button becomes
                    // unavailable on the next requery.
                    Enable = false;
                    return;
                }
                // The main window's native handle becomes the owner for any dialog shown during
                // creation.
                WindowInteropHelper helper = new WindowInteropHelper(Application.Current.MainWindow);
                IntPtr windowHandlePtr = helper.Handle;
                if (!_dsnInit.CreateDataSource(windowHandlePtr))
                {
                    //If failed to create company file, to reset the UI. 
                    CCTNextGenMessageBox msg = new CCTNextGenMessageBox();
                    msg.UpdateErrorMessage(PervasiveDSN.DBErrorStatus, "Can't Create Company File", ENUM_MSG_BUTTON_ICON.OK_ERROR, true);
                    msg.ShowDialog();
                    return;
                }
                PervasiveDSN.DBName = _dsnInit.GetDSNInfo().DBName;
                // Next becomes available at once when the version needs no password (IsEnabled
                // false) or a non-blank password was already typed; otherwise the DBPassword
                // setter enables it later.
                bool notSetUserID = IsEnabled;
                if (!notSetUserID || (!String.IsNullOrEmpty(PervasiveDSN.DBPassword) && !String.IsNullOrWhiteSpace(PervasiveDSN.DBPassword)))
                {
                    NextState = true;
                }
                OnPropertyChanged("PervasiveDSN");
                // Makes the next GoheadNextState validate the newly selected database.
                DBNameChanged = true;
            }

        }


        /// <summary>
        /// Asks DSNSetupClass to remove its data source; any exception, including one from a
        /// missing main window, is swallowed.
        /// </summary>
        public void DeleteDataSource()
        {
            try
            {
                WindowInteropHelper helper = new WindowInteropHelper(Application.Current.MainWindow);
                IntPtr windowHandlePtr = helper.Handle;
                _dsnInit.RemoveDSN(windowHandlePtr);
            }
            catch
            {
            }
        }

        public ICommand DSNButtonCommand
        {

            get
            {
                if (_buttonCommand == null)
                {
                    _buttonCommand = new RelayCommand(param => this.CreateDSN(), param => this.Enable);
                }
                return _buttonCommand;
            }
        }

        public override bool GoheadNextState()
        {
            bool ret = true;
            // Validation runs only after a change since the last call, and a failure shows a
            // warning and returns false. Both flags are cleared either way, so the next call
            // validates only if something changes again.
            if (DBNameChanged == true || passwChanged == true)
            {
                if (!_dsnInit.ValidateAndGetCompanyName())
                {
                    CCTNextGenMessageBox msg = new CCTNextGenMessageBox();
                    msg.UpdateErrorMessage(PervasiveDSN.DBErrorStatus, "Incorrect User Name or Password", ENUM_MSG_BUTTON_ICON.OK_WARRNING, false);
                    msg.ShowDialog();
                    ret = false;
                }
            }
            DBNameChanged = false;
            passwChanged = false;
            return ret;

        }


        #region ICompanyBasicInfo Members

        public string GetProductName()
        {
            return PervasiveDSN.DBUserName;
        }

        public string GetCompanyInfo()
        {
            return PervasiveDSN.ComanyName;
        }


        public SourceTypes GetSourceType()
        {

            return SourceTypes.Peachtree;
        }

        #endregion
    }


}
