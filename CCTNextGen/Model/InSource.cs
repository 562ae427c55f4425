/*
 * Plain data holders for the source choice, a conversion summary, and a QBO export's file and
 * company name.
 */
namespace CCTNextGen.Model
{
    public class InSource
    {
        public InSource(bool isPt)
        {
            // When isPt is false, SelectedSource stays null.
            if (isPt) SelectedSource = "Peachtree";
        }

        // "Peachtree" or "QBO"
        public string SelectedSource { get; set; }
    }

    public class ConverstionInfo
    {
        public string SourceName { get; set; }
        public string SourceCompanyName { get; set; }
        public string Target { get; set; }
        public string TragetPath { get; set; }
    }

    public class QBOInfo
    {
        public string QBOFileName { get; set; }
        public string QBOCompanyName { get; set; }
    }
}
