// Stand-in for Org.Xml.Sax.IXMLReader (Mono.Android, no Android workload here): the parser handed to an HTML tag handler.
namespace Org.Xml.Sax;

public interface IXMLReader
{
}
