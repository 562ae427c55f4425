/*
 * Provides the shared base for wizard page view models, along with two small pages built on it.
 * ViewModelBase holds the main-window button state: the Next label and enablement, and the Back
 * visibility and label. It raises change notifications through CCTPropertyNotifier and routes
 * Dispose to the overridable OnDispose. Pages can stop the move forward by overriding
 * GoheadNextState. GenericErrorMsg shows only a close button, and InputSource reports which source
 * type was picked.
 */
using System;
using System.Windows;
using CCTNextGen.Model;
using CCTNextGen.DataAccess.QBDT;
using CCTNextGen.DataAccess.Peachtree;
using CCTNextGen.ValidationRuleLib;
using CCTNextGen.QBDTConversionToolLib;
using CommonInterfacelib;
using CommonInterfacelib.ProgressbarMesgEventLib;
using CCTNextGen.View;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Threading;


namespace CCTNextGen.ViewModel
{
    class ViewModelBase : CCTPropertyNotifier, IDisposable
    {
        protected string _nextButtonContent;
        private bool _backbutton;
        protected bool _enable = true;
        private bool _nextbu = true;
        private string _backButtonContent = "Back";

        private string _visibality = "Visible";
        protected ViewModelBase()
        {
            // Every page starts with the Next label; derived constructors such as
            // ProgressBarManager's replace it afterwards.
            MW_NextConvert_BuName = MainWindow.Button_Next;
        }

        public void Dispose()
        {
            OnDispose();
        }


        /// <summary>
        /// If derived class has unmanaged resouce that need to be disposed, it can over this method 
        /// </summary>
        protected virtual void OnDispose()
        {
        }


        /// <summary>
        /// Enable and MW_NextConvert_BuName raise no change notification, so their changes reach
        /// bindings only through other notifications or command requery.
        /// </summary>
        public bool Enable
        {
            get { return _enable; }
            protected set { _enable = value; }
        }

        public string MW_NextConvert_BuName
        {
            get { return _nextButtonContent; }
            protected set { _nextButtonContent = value; }
        }
        public bool NextState
        {
            get { return _nextbu; }
            protected set { _nextbu = value; OnPropertyChanged("NextState"); }
        }

        public bool BackButton
        {
            // Reading BackButton also syncs Visibality. When false, it sets Hidden on every read
            // and raises that change each time; when true, it sets Visible only if the value
            // differs.
            get
            {
                if (true == _backbutton)
                {
                    if (string.Compare(Visibality, "Visible") != 0)
                    {
                        Visibality = "Visible";
                    }
                }
                else
                {
                    Visibality = "Hidden";
                }
                return _backbutton;
            }
            set { _backbutton = value; OnPropertyChanged("BackButton"); }
        }
        public string MW_BackButton_Content
        {
            get { return _backButtonContent; }
            set { _backButtonContent = value; OnPropertyChanged("MW_BackButton_Content"); }
        }
        public string Visibality
        {
            get { return _visibality; }
            set { _visibality = value; OnPropertyChanged("Visibality"); }
        }

        /// <summary>
        /// The base always allows moving on; overrides return false to keep the user on the page.
        /// </summary>
        public virtual bool GoheadNextState()
        {
            return true;
        }
    }

    class GenericErrorMsg : ViewModelBase
    {
        public GenericErrorMsg()
        {
            BackButton = false;
            MW_NextConvert_BuName = MainWindow.Button_Close;
        }
    }

    class InputSource : ViewModelBase, ICompanyBasicInfo
    {
        private Model.InSource inputSource;

        /// <summary>
        /// Set only by the bool constructor; the parameterless constructor leaves it null.
        /// </summary>
        public InSource InputSourceInfo { get; private set; }


        public InputSource()
        {
            NextState = true;

        }
        public InputSource(bool isPt)
        {
            if (inputSource == null)
            {
                InputSourceInfo = new InSource(isPt);
            }

            BackButton = true;

        }
        #region ICompanyBasicInfo Members

        public string GetProductName()
        {
            return null;
        }

        public string GetCompanyInfo()
        {
            return null;
        }


        public SourceTypes GetSourceType()
        {
            // Matches the two recognised SelectedSource strings exactly and case-sensitively; any
            // other value, null included, yields NotSeleced.
            SourceTypes sType = SourceTypes.NotSeleced;
            if (InputSourceInfo.SelectedSource == "Peachtree")
            {
                sType = SourceTypes.Peachtree;
            }
            else if (InputSourceInfo.SelectedSource == "QBO") sType = SourceTypes.QBO;
            return sType;
        }

        #endregion
    }

}
