/*
 * Writes a certificate's bytes into a storage folder, after first moving every file already at
 * that folder's top level into an "archives" subfolder, so only the newest certificate stays
 * there. Any failure along the way is rethrown as PersistCertificateException, with the original
 * exception as its inner exception.
 */
using System;
using System.IO;

namespace Ixdalin.CertMakerComponent.CustomControl.Model
{
    public class CertificateFilePersister : ICertificatePersister
    {
        private readonly string _storageFolder;

        public CertificateFilePersister(string storageFolder)
        {
            _storageFolder = storageFolder;
        }

        public void SaveCertificate(byte[] certBytes, string name)
        {
            try
            {
                var archivesFolder = Path.Combine(_storageFolder,"archives");
                if (!Directory.Exists(_storageFolder))
                {
                    Directory.CreateDirectory(_storageFolder);
                }
              
                if (!Directory.Exists(archivesFolder))
                {
                    Directory.CreateDirectory(archivesFolder);
                }
                
                // GetFiles lists files only, not subfolders, so the archives folder itself is
                // never moved.
                var files = Directory.GetFiles(_storageFolder);
               
                foreach (var file in files)
                {
                    var info = new FileInfo(file);
                    var archiveFileName = Path.Combine(archivesFolder, info.Name);
                    // Overwrite is true, so an archived file with the same name is replaced. The
                    // copy followed by a delete acts as a move that does not fail when the target
                    // already exists.
                    File.Copy(file, archiveFileName, true);
                    File.Delete(file);
                }
              
                // The file name is the given name plus the "brmcrt" extension; for example, name
                // "A_B_Cloud" gives "A_B_Cloud.brmcrt".
                File.WriteAllBytes(Path.Combine(_storageFolder, string.Format("{0}.{1}", name, "brmcrt")), certBytes);
            }
            catch (Exception e)
            {
                throw new PersistCertificateException("Error Saving Certifcate", e);
            }
        }
    }
}
