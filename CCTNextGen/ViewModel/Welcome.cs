/*
 * Welcome step view model that starts with NextState true and BackButton false.
 */
namespace CCTNextGen.ViewModel
{
    class Welcome: ViewModelBase
    {
        public Welcome()
        {
            NextState = true;
            BackButton = false;
        }
    }
}
