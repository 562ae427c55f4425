/*
 * Writes request and response text into per-section .ini files inside one directory, and gzips
 * those files on request. The constructor stores the directory and the write flag in static fields
 * shared by every instance. When writing is on, it also recreates the directory empty. The static
 * WriteSection then appends to that directory and moves on to numbered files once one passes the
 * size limit. ArchiveLogDir compresses each file there into a .gz beside the original.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Utilities
{
    /// <summary>
    /// Summary description for Responsewriter.
    /// </summary>
    public class Responsewriter
    {
        /// <summary>
        /// Because these fields are static, constructing a second instance redirects every later
        /// WriteSection call.
        /// </summary>
        private static string _resPonseIniFileName = "";
        private static bool _write = false;

        public Responsewriter(string inifileNmae, bool write)
        {
            _resPonseIniFileName = inifileNmae;
            _write = write;

            try
            {
                if (_write)
                {
                    // Deletes the whole directory tree with its old files, then waits 500 ms
                    // before recreating the directory.
                    if (Directory.Exists(_resPonseIniFileName))
                    {
                        Directory.Delete(_resPonseIniFileName, true);
                        System.Threading.Thread.Sleep(500);
                    }

                    Directory.CreateDirectory(_resPonseIniFileName);
                }
            }
            catch (Exception exception)
            {
            }
        }


        // WriteSection adds a new section.  kind of like the
        // WritePrivateProfileSection function in the Apis.
        public static void WriteSection(string sectionname, string key, string keyvalue)
        {
            if (_write)
            {
                // Recreates the directory if it was removed after construction.
                if (!Directory.Exists(_resPonseIniFileName))
                    Directory.CreateDirectory(_resPonseIniFileName);

                string writeFile = _resPonseIniFileName + "\\" + sectionname + ".ini";
                int index = 1;
                // Picks the first file not over the limit. If Accounts.ini is too large it tries
                // Accounts1.ini, then Accounts2.ini, and so on. A missing file counts as not
                // large, so it is then created.
                while (isFileBigerSize(writeFile))
                {
                    writeFile = _resPonseIniFileName + "\\" + sectionname + index + ".ini";
                    index++;
                }

                // sectionname parameter names the ini file
                // key parameter is written as the section header
                // keyvalue parameter is written below it
                try
                {
                    // The file is opened in append mode, and the using block closes it after every
                    // call.
                    using (StreamWriter stWriter = new StreamWriter(writeFile, true))
                    {

                        // WriteLine adds a newline after the embedded one, so entries are
                        // separated by blank lines. A null key or value is simply skipped.
                        if (key != null)
                        { stWriter.WriteLine("[" + key + "]\n"); }

                        if (keyvalue != null)
                        { stWriter.WriteLine(keyvalue + "\n"); }
                    }
                }
                catch (Exception exceptObj)
                {
                    // nothing to do...
                }
            }
        }

        /// <summary>
        /// Determines whether the file has beyond 20Mb size
        /// </summary>
        /// <param name="fname">File name</param>
        /// <returns>Whether the file has beyond 20Mb size</returns>
        private static bool isFileBigerSize(string fname)
        {
            bool isLarge = false;
            try
            {
                if (File.Exists(fname))
                {
                    FileInfo finfo = new FileInfo(fname);
                    if (finfo != null)
                    {
                        // Size is counted in whole kilobytes, so the limit is 20,000 KB. A file of
                        // 20,480,000 bytes is exactly 20,000 KB and still counts as not large. A
                        // missing file, or any error, gives false.
                        if ((finfo.Length / 1024) > 20 * 1000)
                        {
                            isLarge = true;
                        }
                    }
                }
            }
            catch (Exception exptObj)
            {
            }
            return isLarge;
        }
        /// <summary>
        /// This function used for make zip file of Logs.
        /// </summary>
        public void ArchiveLogDir()
        {
            try
            {
                DirectoryInfo directorySelected = new DirectoryInfo(_resPonseIniFileName);
                Compress(directorySelected);
            }
            catch (Exception exptObj)
            {
            }
        }

        /// <summary>
        /// Compress method for log files
        /// </summary>
        /// <param name="directorySelected"></param>
        public static void Compress(DirectoryInfo directorySelected)
        {
            foreach (FileInfo fileToCompress in directorySelected.GetFiles())
            {
                using (FileStream originalFileStream = fileToCompress.OpenRead())
                {
                    // Hidden files and files already ending in .gz are skipped, so a rerun does
                    // not compress a .gz again. Note that File.Create overwrites an existing .gz
                    // of the same name.
                    if ((File.GetAttributes(fileToCompress.FullName) &
                       FileAttributes.Hidden) != FileAttributes.Hidden & fileToCompress.Extension != ".gz")
                    {
                        using (FileStream compressedFileStream = File.Create(fileToCompress.FullName + ".gz"))
                        {
                            using (GZipStream compressionStream = new
                GZipStream(compressedFileStream, CompressionMode.Compress))
                            {
                                originalFileStream.CopyTo(compressionStream);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unzip gzip files
        /// </summary>
        /// <param name="fileToDecompress"></param>
        public static void Decompress(FileInfo fileToDecompress)
        {
            using (FileStream originalFileStream = fileToDecompress.OpenRead())
            {
                string currentFileName = fileToDecompress.FullName;
                // Removes only the last extension, so log.ini.gz becomes log.ini, which
                // File.Create overwrites if it already exists.
                string newFileName =
                    currentFileName.Remove(currentFileName.Length - fileToDecompress.Extension.Length);

                using (FileStream decompressedFileStream = File.Create(newFileName))
                {
                    using (GZipStream decompressionStream =
                        new GZipStream(originalFileStream, CompressionMode.Decompress))
                    {
                        decompressionStream.CopyTo(decompressedFileStream);
                        Console.WriteLine("Decompressed: {0}", fileToDecompress.Name);
                    }
                }
            }
        }
    }
}
