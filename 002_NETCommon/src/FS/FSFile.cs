using System;
using NETCommon.Shell;
using System.Xml;
using System.IO;

namespace NETCommon.FS
{
    /// <summary>
    /// Represents a file.
    /// </summary>
    public class FSFile : XmlDataObject, IEquatable<FSFile>
    {
        private int hash1 = 0;
        private int hash2 = 0;
        private int hash3 = 0;

        private string filePath = "";
        private string root = "";
        private string folderPath = "";

        private object data = null;


        /// <summary>
        /// Creates a new instance of the type FSFile.
        /// </summary>
        public FSFile()
        {
        }

        //--------------------------------------------------
        // xml 
        /// <summary>
        /// Gets the data from the element.
        /// </summary>
        /// <param name="el"></param>
        public override void ReadFromXml(System.Xml.XmlElement el)
        {
            ElementRW rw = new ElementRW(el);
            FilePath = rw.GetString("FilePath");
            RootFolderPath = rw.GetString("RootFolderPath");
            FolderPath = rw.GetString("FolderPath");
        }

        /// <summary>
        /// Writes the object to the xml writer.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="writeElement"></param>
        public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
        {
            using (ElementRW rw = new ElementRW(writer, writeElement ? "FSFile" : null))
            {
                rw.WriteString("FilePath", filePath);
                rw.WriteString("RootFolderPath", root);
                rw.WriteString("FolderPath", folderPath);
            }
        }

        /// <summary>
        /// Gets or sets the actual file path.
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set {
                filePath = value;
                hash1 = filePath.GetHashCode();
            }
        }

        /// <summary>
        /// Gets or sets the base directory.
        /// </summary>
        public string RootFolderPath
        {
            get { return root; }
            set { 
                root = value;
                hash2 = root.GetHashCode();
            }
        }

        /// <summary>
        /// Gets or sets the path of the actual folder.
        /// </summary>
        public string FolderPath
        {
            get { return folderPath; }
            set
            {
                folderPath = value;
                hash3 = folderPath.GetHashCode();
            }
        }

        /// <summary>
        /// Gets or sets the associated object.
        /// </summary>
        public object Tag
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Gets whether the file is readable - current users is allowed to open for writting.
        /// </summary>
        /// <returns></returns>
        internal bool IsWritable()
        {
            try
            {
                if (!string.IsNullOrEmpty(filePath) && FileName.SafeFileExists(filePath))
                {
                    using (FileStream str = File.OpenWrite(filePath))
                    {
                        str.Close();
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                IfDebug("fileopen: " + ex.Message);
                return false;
            }
        }

        //--------------------------------------------------
        private void IfDebug(string message)
        {
        }

        //--------------------------------------------------
        #region Equatable
        /// <summary>
        /// Gets whether the other file has the same file path.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(FSFile other)
        {
            if (other == null)
                return false;

            return filePath == other.filePath;
        }
        #endregion
    }
}
