/*
 * Reads and writes any type to an XML file through XmlSerializer. Failures are reported as a false
 * return value and are not thrown.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace garviNo.Helpers
{
    public class XmlSerialize<TType>
    {
        /// <summary>
        /// If the file is missing or empty, or if opening the file throws, classObject is left as
        /// it was. If reading the XML fails, it is set to default.
        /// </summary>
        public static bool Load(string fileName, ref TType classObject)
        {
            var file = new FileInfo(fileName);
            if (!file.Exists || file.Length == 0) return false;

            try
            {
                var serializer = new XmlSerializer(typeof(TType));
                bool result;
                TType cobject;

                // FileShare.ReadWrite lets the file be read even while another handle has it open
                // for writing.
                using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    try
                    {
                        cobject = (TType)serializer.Deserialize(fs);
                        result = true;
                    }
                    catch
                    {
                        cobject = default(TType);
                        result = false;
                    }
                    finally
                    {
                        fs.Close();
                    }
				}

                classObject = cobject;
                return result;
            }
            catch
            {
            }
            return false;
        }

        public static bool Save(string fileName, TType classObject)
        {
            // A null namespace makes the serializer write its default namespace declarations.
            return Save(fileName, classObject, null);
        }

        public static bool Save(string fileName, TType classObject, XmlNamespace nameSpace)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(TType));
                XmlSerializerNamespaces ns = null;
                if (nameSpace != null)
                {
                    ns = new XmlSerializerNamespaces();
                    ns.Add(nameSpace.Prefix, nameSpace.Namespace);
                }

                bool result;

                // FileMode.Create empties the file before writing, so a failed Serialize can leave
                // a partial or empty file behind.
                using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    try
                    {
                        using (TextWriter textWriter = new StreamWriter(fs, Encoding.UTF8))
                        {
                            if (ns != null) serializer.Serialize(textWriter, classObject, ns);
                            else serializer.Serialize(textWriter, classObject);
                            result = true;
                        }
                    }
                    catch
                    {
                        result = false;
                    }
                    finally
                    {
                        fs.Close();
                    }
				}
				return result;
            }
            catch
            {
            }

            return false;
        }
    }
}
