/*
 * Static helpers over the application's isolated store: they check whether a named file exists and
 * write a byte array to a named file.
 */
using System.IO.IsolatedStorage;

namespace HVS.Framework.Persistance
{
    public static class IsolatedStorageHelper
    {
        public static bool FileExists(string name)
        {
            return IsolatedStorageFile.GetUserStoreForApplication().FileExists(name);
        }

        public static void SaveFile(string name, byte[] bytes)
        {
            // Disposing the stream closes the file even when Write throws.
            using (var stream = CreateNewFileStream(name))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        public static IsolatedStorageFileStream CreateNewFileStream(string name)
        {
            // CreateFile replaces an existing file, so SaveFile overwrites earlier content rather
            // than appending to it.
            return IsolatedStorageFile.GetUserStoreForApplication().CreateFile(name);
        }
    }
}
