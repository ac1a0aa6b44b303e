using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Intermediate;

namespace CardCreator
{
    /// <summary>
    /// Handles saving and loading of data as XML.
    /// </summary>
    public static class XnaSerializer
    {
        /// <summary>
        /// Serialize the data to a filename.
        /// </summary>
        /// <typeparam name="T">The Type to serialize to.</typeparam>
        /// <param name="filename">The filename to write to.</param>
        /// <param name="data">The data to serialize.</param>
        public static void Serialize<T>(string filename, T data)
        {
            // Indented output keeps the saved XML readable and easy to diff by hand.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(filename, settings))
            {
                // The null reference path means no relative paths are resolved against the file's
                // location.
                IntermediateSerializer.Serialize(writer, data, null);
            }
        }

        /// <summary>
        /// Deserialize the data from a filename.
        /// </summary>
        /// <typeparam name="T">The Type to deserialize to.</typeparam>
        /// <param name="filename">The filename to read from.</param>
        /// <returns>The deserialized data.</returns>
        public static T Deserialize<T>(string filename)
        {
            T data;
            // FileMode.Open throws if the file is missing; no empty default is returned.
            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            using (XmlReader reader = XmlReader.Create(stream))
                data = IntermediateSerializer.Deserialize<T>(reader, null);

            // The reader and stream are disposed before returning, so the file is not held open
            // afterwards.
            return data;
        }
    }
}
