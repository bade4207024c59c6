/*
 * Converts objects to and from XML with XmlSerializer, working against a MemoryStream, a byte
 * array or a file on disk. When writing, the serializer is built for the object's runtime type;
 * when reading, it is built for the Type the caller passes. Stream results are rewound to position
 * 0 so they can be read straight away. The file variants rethrow IO, security and access errors
 * wrapped in an Exception whose message carries the path.
 */
using System;

using System.IO;
using System.Xml.Serialization;

namespace LanvoNo.SmartBudget.WelraLor
{
    /// <summary>
    /// Класс содержащий методы сериализации и десериализирации объектов
    /// </summary>
    public class ObjectSerializer
    {
        /// <summary>
        /// A dashed line placed on its own row in the wrapped error messages, between the path and
        /// the original exception text.
        /// </summary>
        private static string SPLITTER = "----------------------------------------------------";

        #region Методы

        #region Serialize()

        /// <summary>
        /// Returns a new MemoryStream holding the XML, rewound to 0; the caller owns it and must
        /// dispose it. A null object throws.
        /// </summary>
        public static MemoryStream Serialize(object serializedObject)
        {
            if (serializedObject == null)
            {
                throw new Exception("Сериализации неинициализированных объектов запрещена.");
            }

            MemoryStream memoryStream = new MemoryStream();

            XmlSerializer xmlSerializer = new XmlSerializer(serializedObject.GetType());

            memoryStream.Position = 0;

            xmlSerializer.Serialize(memoryStream, serializedObject);

            memoryStream.Position = 0;

            return memoryStream;
        }

        #endregion

        #region Deserialize()

        /// <summary>
        /// Copies the buffer into a MemoryStream and hands it to the stream overload, which rewinds
        /// it first. Without that rewind, the reader would start at the end, where the write left
        /// it.
        /// </summary>
        public static object Deserialize(byte[] sourceBuffer, Type objectType)
        {
            if ((sourceBuffer == null)||(sourceBuffer.Length == 0)||(objectType == null))
            {
                throw new Exception("Десериализации неинициализированного объекта запрещена, либо не задан тип объекта");
            }

            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(sourceBuffer, 0, sourceBuffer.Length);
                return Deserialize(stream, objectType);
            }
        }

        /// <summary>
        /// Rewinds before reading and again afterwards, so the same stream can be read again.
        /// </summary>
        public static object Deserialize(MemoryStream deserializerStream, Type objectType)
        {
            if (deserializerStream == null)
            {
                throw new Exception("Десериализации неинициализированных потоков запрещена.");
            }

            XmlSerializer xmlSerializer = new XmlSerializer(objectType);

            deserializerStream.Position = 0;

            object deserializedObject = xmlSerializer.Deserialize(deserializerStream);

            deserializerStream.Position = 0;

            return deserializedObject;
        }

        #endregion

        #region Serialize()

        /// <summary>
        /// Writes the XML to objectPath, creating or overwriting the file. IO, security and access
        /// errors are rethrown as Exception, with the original as the inner exception. Errors from
        /// XmlSerializer itself propagate unwrapped.
        /// </summary>
        public static void Serialize(string objectPath, object serializedObject)
        {
            if (serializedObject == null)
            {
                throw new ArgumentNullException("Сериализации неинициализированных объектов запрещена.");
            }

            if ((objectPath == null) || (objectPath == String.Empty))
            {
                throw new Exception("Неверный путь.");
            }

            try
            {
                using (FileStream fileStream = File.Create(objectPath))
                {
					XmlSerializer xmlSerializer = new XmlSerializer(serializedObject.GetType());

					xmlSerializer.Serialize(fileStream, serializedObject);

					fileStream.Close();                    
                }
            }
            catch (IOException ex)
            {
                // Placeholders: 0 is the object, 1 the path, 2 the original message, 3 the
                // separator line, 4 a newline.
                throw new Exception(string.Format("Ошибка при сериализации объекта {0}{4}Путь: {1}{4}{3}{4} {2}", serializedObject, objectPath, ex.Message, SPLITTER, Environment.NewLine), ex);
            }
            catch (System.Security.SecurityException ex)
            {
                throw new Exception(string.Format("Ошибка при сериализации объекта {0}{4}Путь: {1}{4}{3}{4} {2}", serializedObject, objectPath, ex.Message, SPLITTER, Environment.NewLine), ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new Exception(string.Format("Ошибка при сериализации объекта {0}{4}Путь: {1}{4}{3}{4} {2}", serializedObject, objectPath, ex.Message, SPLITTER, Environment.NewLine), ex);
            }
        }

        #endregion

        #region Deserialize()

        /// <summary>
        /// Reads an object of objectType from an XML file. A null, empty or missing path throws
        /// before anything is opened. The caller must cast the returned object.
        /// </summary>
        public static object Deserialize(string objectPath, Type objectType)
        {
            if ((objectPath == null) || (objectPath == String.Empty) || !File.Exists(objectPath))
            {
                throw new Exception(String.Format("Ошибка при десериализации объекта. Файл [\"{0}\"] не найден.", objectPath));
            }

            try
            {
                using (FileStream fileStream = File.OpenRead(objectPath))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(objectType);

                    object deserializedObject = xmlSerializer.Deserialize(fileStream);

                    fileStream.Close();

                    return deserializedObject;
                }
            }
            catch (IOException ex)
            {
                throw new Exception(string.Format("Ошибка при десериализации объекта. {3} Путь: {0}{3}{2}{3} {1}", objectPath, ex.Message, SPLITTER, Environment.NewLine), ex);
            }
            catch (System.Security.SecurityException ex)
            {
                throw new Exception(string.Format("Ошибка при десериализации объекта. {3} Путь: {0}{3}{2}{3} {1}", objectPath, ex.Message, SPLITTER, Environment.NewLine), ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new Exception(string.Format("Ошибка при десериализации объекта. {3} Путь: {0}{3}{2}{3} {1}", objectPath, ex.Message, SPLITTER, Environment.NewLine), ex);
            }
        }

        #endregion

        #endregion
    }
}
