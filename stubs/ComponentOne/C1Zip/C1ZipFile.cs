// Stands in for ComponentOne's C1ZipFile / C1ZipEntry (C1.C1Zip): reads a zip archive through System.IO.Compression.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip
{
    public class C1ZipFile
    {
        private readonly string mFileName;

        public C1ZipFile(string fileName)
        {
            mFileName = fileName;
            var list = new List<C1ZipEntry>();
            using (ZipArchive archive = ZipFile.OpenRead(fileName))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    list.Add(new C1ZipEntry(this, entry.FullName));
                }
            }
            Entries = new C1ZipEntryCollection(list);
        }

        internal string FileName { get { return mFileName; } }

        public C1ZipEntryCollection Entries { get; private set; }
    }

    public class C1ZipEntryCollection : System.Collections.ObjectModel.ReadOnlyCollection<C1ZipEntry>
    {
        internal C1ZipEntryCollection(IList<C1ZipEntry> list) : base(list) { }
    }

    public class C1ZipEntry
    {
        private readonly C1ZipFile mOwner;

        internal C1ZipEntry(C1ZipFile owner, string fileName)
        {
            mOwner = owner;
            FileName = fileName;
        }

        public string FileName { get; private set; }

        public void Extract(string destFileName)
        {
            using (ZipArchive archive = ZipFile.OpenRead(mOwner.FileName))
            {
                archive.GetEntry(FileName).ExtractToFile(destFileName, true);
            }
        }
    }
}
