using UnityEngine;
using System.IO;
using System.Xml;

/*
 * A specialized serialization class for Xml.
 */
public class XmlFileSerializer
{
    public XmlFileSerializer()
    {

    }

    // writes the serialized data to xml
    public void Write(ISerializer writer, string file)
    {
        // setup writer settings
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        settings.NewLineChars = "\n";
        settings.NewLineHandling = NewLineHandling.Replace;
        // the root node's children are all written at the top level
        settings.ConformanceLevel = ConformanceLevel.Fragment;

        // make a new file, or open one up
        // setup the xml writer
        XmlWriter xml = XmlWriter.Create(file, settings);

        // start with the root node
        ISerializerNode rootNode = writer.GetRootNode();

        // start the writing document
        xml.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

        // write all the child nodes
        foreach (var child in rootNode.Children)
        {
            // Children are written before root values. Both end up as top-level elements, which is
            // allowed only because of fragment conformance.
            WriteObject(child.Value, xml);
        }

        // write all the key-value attributes
        foreach (var val in rootNode.Values)
        {
            xml.WriteStartElement(val.Key);
            xml.WriteString(val.Value.ToString());
            xml.WriteEndElement();
        }

        // close the xml document
        xml.Close();
    }

    // deserializes data from an XML file
    public void Read(ISerializer reader, string file)
    {
        // open and read in the xml file
        FileStream fs = new FileStream(file, FileMode.Open);

        if (fs == null) {
           return; 
        }

        // xml reader object
        XmlReaderSettings settings = new XmlReaderSettings();
        // With no resolver, external DTDs and entities are not fetched.
        settings.XmlResolver = null;
        // Fragment mode accepts the several top-level elements that Write produces.
        settings.ConformanceLevel = ConformanceLevel.Fragment;
        XmlReader xml = XmlReader.Create(fs, settings);

        if (xml == null) {
           return; 
        }

        // start reading the data
        ReadObject(reader, xml);

        xml.Close();
        fs.Close();
    }

    private void WriteObject(ISerializerNode node, XmlWriter xml)
    {
        if (node == null)
            return;

        // for every object write its nested elements
        xml.WriteStartElement(node.Name);

        foreach (var val in node.Values)
        {
            // Values of nested objects become attributes. Read turns them back into string values
            // whatever their original type.
            xml.WriteAttributeString(val.Key, val.Value.ToString());
        }

        foreach (var child in node.Children)
        {
            WriteObject(child.Value, xml);
        }

        xml.WriteEndElement();
    }

    private void ReadObject(ISerializer reader, XmlReader xml)
    {
        // Only element and end-element nodes change state. The declaration, text and whitespace
        // are ignored.
        while (xml.Read())
        {
            // skip non-element nodes
            if (xml.NodeType == XmlNodeType.Element)
            {
                // A repeated sibling element name throws through Children.Add.
                reader.StartObject(xml.Name);

                // save empty element state before 
                // moving to the attributes element
                bool isEmpty = xml.IsEmptyElement;

                // read all the name-value pair nodes
                int attributes = xml.AttributeCount;
                for (int i = 0; i < attributes; ++i)
                {
                    xml.MoveToAttribute(i);
                    reader.AddValue<string>(xml.Name, xml.Value);
                }

                // typical setting for the empty state based on the writer
                if( isEmpty ) {
                    // A self-closing element produces no EndElement node, so its object is closed
                    // here or the nesting would drift one level deeper.
                    reader.EndObject();
                }
            }
            else if (xml.NodeType == XmlNodeType.EndElement)
            {
                // Each end tag pops one level, pairing with the StartObject of its start tag.
                reader.EndObject();
            }
        }
    }
}
