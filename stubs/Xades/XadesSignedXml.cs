// Stands in for the XAdES helper class XadesSignedXml (the SignedXml subclass from the public ZATCA/XAdES signing
// samples) that web/Ubl/ubl_xml.cs uses in SignDocument2/AddXAdESProperties. It holds what that class does for
// ubl_xml.cs: a reference such as "#xadesSignedProperties" points at an element (xades:SignedProperties) inside a
// DataObject added with AddObject, which the plain SignedXml cannot find, so GetIdElement also looks there.
using System.Security.Cryptography.Xml;
using System.Xml;

public class XadesSignedXml : SignedXml
{
    public XadesSignedXml(XmlDocument document) : base(document)
    {
    }

    public override XmlElement GetIdElement(XmlDocument document, string idValue)
    {
        if (string.IsNullOrEmpty(idValue))
            return null;

        XmlElement element = base.GetIdElement(document, idValue);
        if (element != null)
            return element;

        // elements with that Id inside the added ds:Object(s), e.g. <xades:SignedProperties Id="xadesSignedProperties">
        foreach (DataObject dataObject in Signature.ObjectList)
        {
            XmlElement objectXml = dataObject.GetXml();
            foreach (XmlNode node in objectXml.SelectNodes("descendant-or-self::*[@Id]"))
            {
                var candidate = (XmlElement)node;
                if (candidate.GetAttribute("Id") == idValue)
                    return candidate;
            }
        }
        return null;
    }
}
