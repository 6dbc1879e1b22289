/*
 * A prefix and URI pair that XmlSerialize.Save can write into the root element.
 */
namespace garviNo.Helpers
{
    public class XmlNamespace
    {
        public string Prefix { get; set; }
        public string Namespace { get; set; }
        public XmlNamespace() { }
    }
}
