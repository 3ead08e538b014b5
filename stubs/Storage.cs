// Stands in for XNA 4.0's Microsoft.Xna.Framework.Storage.StorageDevice, which MonoGame lacks.
// Here a device is a folder on this machine: the TALNONO_SAVE_DIR environment setting names it,
// else <LocalApplicationData>/TalnoNo. The folder is made when something is first saved.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        internal StorageDevice(string folder)
        {
            Folder = folder;
        }

        /// <summary>The folder this device's files are read from and written to.</summary>
        public string Folder { get; private set; }

        /// <summary>A folder on this machine never goes away.</summary>
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>The folder a newly chosen device stands for, read at each choice.</summary>
        internal static string ChosenFolder()
        {
            string folder = Environment.GetEnvironmentVariable("TALNONO_SAVE_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
                    "TalnoNo");
            return folder;
        }
    }
}
