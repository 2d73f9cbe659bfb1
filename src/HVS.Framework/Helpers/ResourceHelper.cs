/*
 * Reads an application resource by uri, either as a stream, which is null where
 * Application.GetResourceStream finds none, or as its full text, after which the reader disposes
 * the stream.
 */
using System;
using System.IO;
using System.Windows;

namespace HVS.Framework.Helpers
{
    public class ResourceHelper
    {
        public string GetAppResourceText(Uri uri)
        {
            using (var reader = new StreamReader(GetResourceStream(uri)))
            {
                return reader.ReadToEnd();
            }
        }

        public Stream GetResourceStream(Uri uri)
        {
            var info = Application.GetResourceStream(uri);
            return info == null ? null : info.Stream;
        }
    }
}
