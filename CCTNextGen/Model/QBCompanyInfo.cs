/*
 * Holds the chosen QBDT company file with the product names found, and the database connection
 * details with the source company name. Only UpdatetCompanyName can set that name.
 */
using System.Collections.ObjectModel;

namespace CCTNextGen.Model
{
    public class QBCompanyInfo
    {
        public QBCompanyInfo(string productName, string path)
        {
            SelectedQBProductName = productName;
            QBCompanyFilePath = path;
            QBVersion = new ObservableCollection<string>();
        }

        public string QBCompanyFilePath { get; set; }
        public string SelectedQBProductName { get; set; }
        // The installed FenriVex products, by name
        public ObservableCollection<string> QBVersion { get; private set; }

        /// <summary>
        /// Example: with no product selected, adding "A" and then "B" gives the list [A, B] with A
        /// selected. A name passed to the constructor is kept. Duplicate names are added again.
        /// </summary>
        public void UpdateQBVersion(string productName)
        {
            QBVersion.Add(productName);
            // the first product found is the one offered
            if (SelectedQBProductName == null) SelectedQBProductName = productName;
        }
    }

    public class DataBaseInfo
    {
        public DataBaseInfo(string db, string user, string pwd, int pervasiveVersion)
        {
            DBName = db;
            DBUserName = user;
            DBPassword = pwd;
            PervasiveVersion = pervasiveVersion;
        }

        public string DBName { get; set; }
        public string DBUserName { get; set; }
        public string DBPassword { get; set; }
        public string DBErrorStatus { get; set; }
        public int PervasiveVersion { get; set; }
        public string ComanyName { get; private set; }

        public void UpdatetCompanyName(string name)
        {
            ComanyName = name;
        }
    }
}
