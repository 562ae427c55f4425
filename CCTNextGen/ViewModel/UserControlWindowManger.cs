/*
 * Keeps one view and view model pair per wizard window type in a static dictionary and hands them
 * out on demand. GetDisplayWindow builds the pair the first time a type is asked for, makes its
 * view model the main window's DataContext and returns the view. Later steps read earlier ones:
 * the QBDT view model is seeded from the Peachtree or QBO source, and the conversion summary reads
 * the source and QBDT view models through ICompanyBasicInfo. Those windows therefore have to be
 * requested in that order. CleanUp disposes the stored view models.
 */
using System.Collections.Generic;

using System.Windows.Controls;
using CCTNextGen.View;
using CCTNextGen.ViewModel.Peachtree;
using CCTNextGen.ViewModel.QBDTVM;
using CCTNextGen.ViewModel.QBO;
using CommonUtilities.GlobalSettings;


namespace CCTNextGen.ViewModel
{
     public static class UserControlWindowManger
     {
         /// <summary>
         /// Passed unchanged to the InputSource constructor for the source selection window.
         /// </summary>
         public const bool isPt = true;
         /// <summary>
         /// Created lazily by GetDisplayWindow, so GetDataContext, isUSControlWindowTypeExist and
         /// CleanUp must not run before the first GetDisplayWindow call. Entries stay until
         /// DeleteUserControl removes them, so each window type keeps one view and one view model.
         /// </summary>
         static Dictionary<USERCONTROL_WINDOW_TYPE, DataContextManager> _uWindowDist; 
         /// <summary>
         /// This is a logical class 
         /// this class hold usercontrol (view) and datContext (viewModel) togather
         /// Once model recive (getUserConbtrol) we need to set this model to main window DataContext with matching usercontrol
         /// </summary>
        
         private class DataContextManager
         {
             public UserControl ucWindowObject;
             public ViewModelBase dataContext;

            
         }
        /// <summary>
        /// Create distinary object for user control/wondw
        /// edit this function id your are adding new windo
        /// </summary>
        /// <param name="type"></param>
         private static void CreateUsercontrolObject(USERCONTROL_WINDOW_TYPE type)
         {
             // Builds one pair and adds it under type. The cases that return add nothing, so
             // GetDisplayWindow then returns null for them. DESTNATION_SOURCE_SELECTION_END breaks
             // instead and stores a pair with both fields null.
             DataContextManager vm = new DataContextManager(); 
             switch (type)
             {
                
                 case USERCONTROL_WINDOW_TYPE.INIT_WINDOW:
                     vm.ucWindowObject = new welcome();
                     vm.dataContext = new Welcome();
                     break;
                 case USERCONTROL_WINDOW_TYPE.SOURCE_SELCTION_WINDOW:
                     vm.ucWindowObject = new selectToConvert();
                     vm.dataContext = new InputSource(isPt);
                     break;
                 case USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW:
                     vm.ucWindowObject = new CCTNextGen.View.PeachtreeView.PeachtreeUserControl();
                     vm.dataContext = new DSNCreator();

                     break;
                 case USERCONTROL_WINDOW_TYPE.QBDT_WINDOW:
                     vm.ucWindowObject = new QBDTProperty();
                      QBDTInfo qinfo = new QBDTInfo();
                     //fill the info for this company if exist
                     ICompanyBasicInfo info = null;
                     // Peachtree is checked first, so when both source windows exist the QBDT view
                     // model is seeded from Peachtree. If neither exists it stays unseeded. The
                     // cast requires the stored view model to implement ICompanyBasicInfo.
                     if (isUSControlWindowTypeExist(USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW))
                     {
                         info = (ICompanyBasicInfo)GetDataContext(USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW);
                     }
                     else if (isUSControlWindowTypeExist(USERCONTROL_WINDOW_TYPE.QBO_WINDOW))
                     {
                         info = (ICompanyBasicInfo)GetDataContext(USERCONTROL_WINDOW_TYPE.QBO_WINDOW);                        
                     }

                     if (info != null)
                     {
                         // Copies the source's GetCompanyInfo result into QBCompanyFilePath; for
                         // QBOCmpInfo that result is the company name.
                         qinfo.QBDTCompany.QBCompanyFilePath = info.GetCompanyInfo();                         
                     }

                     vm.dataContext = qinfo;
                     break;
                 case USERCONTROL_WINDOW_TYPE.QBO_WINDOW:
                     vm.ucWindowObject = new CCTNextGen.View.QBO.QBOwindow();
                     vm.dataContext = new QBO.QBOCmpInfo();
                     break;
                
                 case USERCONTROL_WINDOW_TYPE.CONVERSION_WINDOW:
                  
                     // Needs the source window and the QBDT window to exist already. The values
                     // are captured once and the pair is cached, so later changes to either step
                     // are not reflected unless DeleteUserControl removes this entry first.
                     ICompanyBasicInfo src = null;
                     if (isUSControlWindowTypeExist(USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW))
                     {
                         src = (ICompanyBasicInfo)GetDataContext(USERCONTROL_WINDOW_TYPE.PEACH_TREE_WINDOW);
                     }
                     else if(isUSControlWindowTypeExist(USERCONTROL_WINDOW_TYPE.QBO_WINDOW))
                     {
                         src = (ICompanyBasicInfo)GetDataContext(USERCONTROL_WINDOW_TYPE.QBO_WINDOW);
                     }
                 
                     ICompanyBasicInfo target = (ICompanyBasicInfo)GetDataContext(USERCONTROL_WINDOW_TYPE.QBDT_WINDOW);
                     ReadyToConvertVM readToConVM = new ReadyToConvertVM();
                     readToConVM.SetSourceInfo(src.GetProductName(), src.GetCompanyInfo());
                     readToConVM.SetTragetInfo(target.GetProductName(), target.GetCompanyInfo());

                     vm.ucWindowObject = new ReadyToConvert();
                     vm.dataContext = readToConVM;
                   break;

                 case USERCONTROL_WINDOW_TYPE.CONVERSION_PROGRESSBAR:
                     vm.ucWindowObject = new ProgrssBar();
                     vm.dataContext = new ProgressBarManager();
                     break;

                 case USERCONTROL_WINDOW_TYPE.GENERIC_ERROR_WINDOW:
                     vm.ucWindowObject = new GenericErrorMsgWindow();
                     vm.dataContext = new GenericErrorMsg();
                     break;
    
                 case USERCONTROL_WINDOW_TYPE.USERCONTROL_WINDOW_NONE:
                 case USERCONTROL_WINDOW_TYPE.SOURCE_WINDOW:
                 case USERCONTROL_WINDOW_TYPE.SOURCE_WINDOW_NONE:
                     return;

                 case USERCONTROL_WINDOW_TYPE.DESTNATION_SOURCE_SELECTION_END:
                     break;

                 default:
                     return;
             }

             // Reached only for a type not yet stored, because GetDisplayWindow checks ContainsKey
             // before calling here, so Add never meets a duplicate key.
             _uWindowDist.Add(type, vm);
         }
         /// <summary>
         /// Get display window that is pending
         /// caution: the caller of this function is not suppose to change dataContext to Main window
         /// this function will do that but return value. So caller have to just use it
         /// </summary>
         /// <param name="uWindowType"></param>
         /// <param name="dataContext"></param>
         /// <returns></returns>
         public static UserControl  GetDisplayWindow(USERCONTROL_WINDOW_TYPE uWindowType, bool dataContext = true)
         {
             if (_uWindowDist == null)
             {
                 _uWindowDist = new Dictionary<USERCONTROL_WINDOW_TYPE, DataContextManager>();
             }
             //check if this sindow already created if not create new one.             
             if (!_uWindowDist.ContainsKey(uWindowType))
             {
                 CreateUsercontrolObject(uWindowType);                
             }

             UserControl retUsControl = null;
             DataContextManager tmp = null;
          
             // The same cached control instance is returned on every call. With dataContext true,
             // the main window's DataContext is swapped to the paired view model. For the END
             // entry this sets it to null.
             if (_uWindowDist.TryGetValue(uWindowType,out tmp)  && tmp != null)
             {
                  if (dataContext)
                  {
                      //main win
                      ViewModelBase viewmodel = tmp.dataContext;
                      System.Windows.Application.Current.MainWindow.DataContext = viewmodel;
                  }
                 retUsControl = tmp.ucWindowObject;
             }

             return retUsControl;
         }
         /// <summary>
         /// GEt the DataContext 
         /// </summary>
         /// <param name="uWindowTyp"></param>
         /// <returns></returns>
         public static object GetDataContext(USERCONTROL_WINDOW_TYPE uWindowTyp )
         {
             // Returns null for a type never created or already deleted. Callers cast the result
             // to the interface they need.
             object retDataContext = null;
             if(_uWindowDist.ContainsKey(uWindowTyp)) 
             {
                 DataContextManager tmp;
                
                if( _uWindowDist.TryGetValue(uWindowTyp,out tmp))
                {
                     retDataContext =  tmp.dataContext;
                }
             }
             return retDataContext;
         }

         public static bool isUSControlWindowTypeExist(USERCONTROL_WINDOW_TYPE uWindowTyp)
         {
             return _uWindowDist.ContainsKey(uWindowTyp);               
         }
         //Don;t use until you confident
         public static void DeleteUserControl(USERCONTROL_WINDOW_TYPE uWindowTyp)
         {
             // Removes the pair without disposing its view model, so the next GetDisplayWindow for
             // this type builds fresh objects.
             if (_uWindowDist.ContainsKey(uWindowTyp))
             {
                 _uWindowDist.Remove(uWindowTyp);

             }
         }

         public static void CleanUp()
         {
             // Disposes every stored view model but leaves the entries in place, so later lookups
             // still return the disposed objects.
             foreach (KeyValuePair<USERCONTROL_WINDOW_TYPE, DataContextManager> item in _uWindowDist)
             {
                 if (item.Value.dataContext != null)
                 {
                     item.Value.dataContext.Dispose();                    
                 }
             }
         }
    }
}
