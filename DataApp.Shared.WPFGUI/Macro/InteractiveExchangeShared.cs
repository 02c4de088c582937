using System;
using System.IO;
using System.Text;
using System.Windows;
using WelmeLio.Core.Text.SerialObject.SerialJSON;

namespace DataApp.Shared.WPFGUI.Macro
{
    /// <summary>
    /// Reads items a program put on the clipboard as JSON (UTF-8 bytes) under its own exchange
    /// format.
    /// </summary>
    public static class InteractiveExchangeShared
    {
        /// <summary>
        /// The items held under the format, or null when the data holds none (or they cannot be
        /// read).
        /// </summary>
        public static T[] StartExchange<T>(IDataObject dataObject, string format)
        {
            string json = ReadExchangeText(dataObject, format);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            try
            {
                return JSON.Decode<T[]>(json);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool HasExchangeData(IDataObject dataObject, string format)
        {
            return dataObject != null && dataObject.GetDataPresent(format);
        }

        private static string ReadExchangeText(IDataObject dataObject, string format)
        {
            if (!HasExchangeData(dataObject, format))
            {
                return null;
            }

            switch (dataObject.GetData(format))
            {
                case byte[] bytes:
                    return Encoding.UTF8.GetString(bytes);

                case Stream stream:
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }

                case string text:
                    return text;

                default:
                    return null;
            }
        }
    }
}
