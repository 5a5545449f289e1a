using System.Xml.Linq;
using System.Xml;

namespace DRAVEVIO.Robotics.Paint.Resources
{
  public static class DocumentExtensions
  {
    /// <summary>
    /// Converts one document from one type to the other, i.e. XmlDocument->XDocument
    /// </summary>
    /// <param name="xmlDocument">XmlDocument to be converted</param>
    /// <returns>XDocument</returns>
    public static XDocument ToXDocument(this XmlDocument xmlDocument)
    {
      using (XmlNodeReader nodeReader = new XmlNodeReader(xmlDocument))
      {
        // Positions the reader on the root element so XDocument.Load starts there and not at the
        // declaration.
        nodeReader.MoveToContent();
        return XDocument.Load(nodeReader);
      }
    }
    
    /// <summary>
    /// Converts one document from one type to the other, i.e. XDocument->XmlDocument
    /// </summary>
    /// <param name="xDocument">XDocument to be converted</param>
    /// <returns>XmlDocument</returns>
    public static XmlDocument ToXmlDocument(this XDocument xDocument)
    {
      XmlDocument xmlDocument = new XmlDocument();
      using (XmlReader xmlReader = xDocument.CreateReader())
      {
        xmlDocument.Load(xmlReader);
      }
      return xmlDocument;
    }
  }
  
  public static class XElementExtensions
  {
    /// <summary>
    /// Extension method to XElement to convert it to and XmlElement
    /// </summary>
    /// <param name="el">The element to convert</param>
    /// <returns>The converted element as and XmlElement</returns>
    public static XmlElement ToXmlElement(this XElement el)
    {
      XmlDocument doc = new XmlDocument();
      // Copies the element into a new document; the result belongs to that document and not to the
      // source tree.
      doc.Load(el.CreateReader());
      return doc.DocumentElement;
    }
  }
}
