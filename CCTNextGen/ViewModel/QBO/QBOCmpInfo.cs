/*
 * Drives the QBO source step. The user picks an XML company file, either through the browse dialog
 * or by setting FilePath. Either way, isValidCompanyFile reads a company name from the file into
 * the shared QBOInfo, and the outcome sets NextState. The ICompanyBasicInfo members then pass the
 * "QBO" tag and that company name to UserControlWindowManger, which copies them into the
 * conversion summary.
 */
using System;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System.Windows;

using CCTNextGen.Model;
using CCTNextGen.DataAccess.QBO;

namespace CCTNextGen.ViewModel.QBO
{
     class QBOCmpInfo : ViewModelBase, ICompanyBasicInfo
     {
         RelayCommand _buttonCommand;
         /// <summary>
         /// Created in the constructor and read by every member, so it is never null once an
         /// instance exists. Each validation call overwrites its company name.
         /// </summary>
         public QBOInfo QBOCompanyInfo { get; private set; }

         // Unified property between FenriVex and QBO file
         public string FilePath
         {
             get
             {
                  return QBOCompanyInfo.QBOFileName;
             }
             set
             {
                 QBOCompanyInfo.QBOFileName = value;
                
                 // The name is stored before it is checked, so an invalid path still stays in
                 // QBOFileName. The checks short-circuit left to right, so the file read and error
                 // box happen only for an existing path containing ".xml" after its first
                 // character. For example, "C:\a.xml.bak" passes, because IndexOf only searches
                 // for the substring.
                 if (!String.IsNullOrEmpty(QBOCompanyInfo.QBOFileName) &&
                    QBOCompanyInfo.QBOFileName.IndexOf(".xml") > 0 && 
                   System.IO.File.Exists(QBOCompanyInfo.QBOFileName) && 
                   isValidCompanyFile(QBOCompanyInfo.QBOFileName))
                 {
                     NextState = true;
                 }
                 else
                 {
                     NextState = false;
                 }
             }
         }
  
         public QBOCmpInfo()
         {
             if (QBOCompanyInfo == null)
             {
                 QBOCompanyInfo = new QBOInfo();
             }
             base.BackButton = true;
             NextState = false;
         }
         #region MyCommands
         public ICommand QNDTBrowseButtonCommand
         {
             get
             {
                 
                 // Built once and cached. Its can-execute test reads Enable each time it is
                 // queried.
                 if (_buttonCommand == null)
                 {
                     _buttonCommand = new RelayCommand(
                          param => this.BrowseButtonClick(),
                          param => this.Enable
                      );
                 
                 }
                 return _buttonCommand;
             }
         }
         #endregion
         #region MyEvents
         public void BrowseButtonClick()
         {
             // Cancelling the dialog skips everything below, so NextState, the file name and the
             // notification are left as they were.
             Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
             dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
             dlg.DefaultExt = ".xml"; // Default file extension
             dlg.Filter = "QBO xml files (*.xml) | *.xml"; // Filter files by extension
             dlg.FilterIndex = 2; //This point to which filter is default        
             dlg.Multiselect = false; // Don't allow select multiple files
             dlg.RestoreDirectory = true;              
             // Show open file dialog box
             Nullable<bool> result = dlg.ShowDialog();
             // Process open file dialog box results
             if (result == true && result != null)
             {
                 // Unlike FilePath, the name is stored only when the file validates. On failure
                 // the old name stays, but its company name has already been replaced by the
                 // failed lookup.
                 if (isValidCompanyFile(dlg.FileName))
                 {
                     NextState = true;
                     QBOCompanyInfo.QBOFileName = dlg.FileName;
                 }
                 else
                 {
                     NextState = false;
                 }
                 //This will notify xaml that source has change, then  xaml will change its behavior
                 base.OnPropertyChanged("QBOCompanyInfo");             
                
             }
         }
         /// <summary>
         /// Returns true when Company().GetCompanyName yields a non-empty name. It always stores
         /// that result and shows a modal error box when the result is empty.
         /// </summary>
         private bool isValidCompanyFile(string filename)
         {
             bool sccess = false;
             QBOCompanyInfo.QBOCompanyName = new Company().GetCompanyName(filename);
             if (String.IsNullOrEmpty(QBOCompanyInfo.QBOCompanyName))
             {
                 MessageBox.Show(String.Format("Invalid QBO company file : {0}", filename), "Error", MessageBoxButton.OK);                 
             }
             else
             {
                 sccess = true;
             }
             return sccess;
         }
         #endregion

         #region ICompanyBasicInfo Members

         public string GetProductName()
         {
            return "QBO";
         }

         public string GetCompanyInfo()
         {
             return QBOCompanyInfo.QBOCompanyName;
         }

         public CommonInterfacelib.SourceTypes GetSourceType()
         {
             return CommonInterfacelib.SourceTypes.SELCT_QB_COMPANY;
         }

         #endregion

         public override bool GoheadNextState()
         {
             bool isMoveToNextStep = false;
             // Only a non-blank stored name is required here. A name set through FilePath that
             // failed validation still passes.
             if (!String.IsNullOrEmpty(QBOCompanyInfo.QBOFileName) &&  !String.IsNullOrWhiteSpace(QBOCompanyInfo.QBOFileName))
             {
                 isMoveToNextStep = true;
             }
             return isMoveToNextStep;
         }
     }
}
