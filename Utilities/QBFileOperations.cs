/*
 * Deletes a company file together with the companion files that share its base name. It clears the
 * read-only attribute first so that deletion is not refused. Errors for each file, and for the
 * operation as a whole, are swallowed, so the caller cannot tell which files were left behind.
 */
using System;
using System.IO;

namespace Utilities
{
    /// <summary>
    /// Utility to perform quickbook files related operations
    /// </summary>
    public class QBFileOperations 
    {
        
        /// <summary>
        /// Clears everyting if there is 
        /// read only file attribute
        /// </summary>
        /// <param name="filepath">File path</param>
        private void ClearReadOnly(string filepath)
        {
            // The attribute rewrite happens only when ReadOnly is set.
            FileAttributes attr = File.GetAttributes(filepath);
            if ((attr & FileAttributes.ReadOnly) != 0)
            {
                // The named flags include every listed attribute except ReadOnly, so ANDing with
                // this mask drops that bit and keeps the others.
                FileAttributes mask = FileAttributes.Hidden
                                       | FileAttributes.System
                                       | FileAttributes.Directory
                                       | FileAttributes.Archive
                                       | FileAttributes.Device
                                       | FileAttributes.Normal
                                       | FileAttributes.Temporary
                                       | FileAttributes.SparseFile
                                       | FileAttributes.ReparsePoint
                                       | FileAttributes.Compressed
                                       | FileAttributes.Offline
                                       | FileAttributes.NotContentIndexed
                                       | FileAttributes.Encrypted;

                mask = mask | (FileAttributes)8;

                attr = attr & mask;

                File.SetAttributes(filepath, attr);
            }
        }

        /// <summary>
        /// Deleting all the quicbooks files related to the companies
        /// </summary>
        public void DeleteExitingQBDTCompany(string companyfile)
        {
            string[] ext = { ".QBW", ".lgb", ".QBW.ND", ".QBW.TLG" };
            try
            {
                // Cuts the name at the last dot, so C:\Co\Shop.QBW gives C:\Co\Shop, and each of
                // the four extensions is appended to that. A name with no dot makes LastIndexOf
                // return -1, Substring throws, and the outer catch ends the method with nothing
                // deleted.
                string firxedCompanyFile = companyfile.Substring(0, companyfile.LastIndexOf("."));
                foreach (string ex in ext)
                {
                    // Each file is tried separately, so one locked file does not stop deletion of
                    // the others.
                    try
                    {
                        if (File.Exists(firxedCompanyFile + ex))
                        {
                            ClearReadOnly(firxedCompanyFile + ex);
                            File.Delete(firxedCompanyFile + ex);
                        }
                    }
                    catch (Exception ex1)
                    {
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
       
    }
}
