// Stand-in for TinyXmlReader (a small third-party XML tag reader): reads with System.Xml.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Walks the element tags of an XML string one at a time, in document order. Each call to Read()
/// moves to the next opening or closing tag and sets tagName, isOpeningTag and content. A
/// self-closing element such as &lt;A/&gt; gives an opening tag with content "" followed by its
/// closing tag, so it looks the same as &lt;A&gt;&lt;/A&gt;.
///
/// The whole string is read with System.Xml.XmlReader in the constructor, so malformed XML throws
/// XmlException there. Text is taken as the XML gives it: entities are decoded and nothing is
/// trimmed. Comments, processing instructions and the XML declaration are skipped.
/// </summary>
public class TinyXmlReader
{
    /// <summary>Name of the current tag, for example "resources".</summary>
    public string tagName = "";

    /// <summary>True for an opening tag (or a self-closing one), false for a closing tag.</summary>
    public bool isOpeningTag;

    /// <summary>
    /// For an opening tag, all text inside the element (the text of nested elements included, in
    /// order), so for a leaf element it is its inner text. "" for an empty element. For a closing
    /// tag it repeats the content of the element being closed.
    /// </summary>
    public string content = "";

    private struct Tag
    {
        public string Name;
        public bool Opening;
        public string Content;
    }

    private readonly List<Tag> tags = new List<Tag>();
    private int next;

    public TinyXmlReader(string xml)
    {
        if (string.IsNullOrEmpty(xml))
        {
            return;
        }

        XmlReaderSettings settings = new XmlReaderSettings
        {
            DtdProcessing = DtdProcessing.Ignore,
            XmlResolver = null,
            IgnoreComments = true,
            IgnoreProcessingInstructions = true,
            IgnoreWhitespace = false,
        };

        // Open elements: index of their opening tag in tags, and the text gathered inside them.
        Stack<int> openIndex = new Stack<int>();
        Stack<StringBuilder> openText = new Stack<StringBuilder>();

        using (StringReader sr = new StringReader(xml))
        using (XmlReader reader = XmlReader.Create(sr, settings))
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.IsEmptyElement)
                        {
                            tags.Add(new Tag { Name = reader.Name, Opening = true, Content = "" });
                            tags.Add(new Tag { Name = reader.Name, Opening = false, Content = "" });
                        }
                        else
                        {
                            openIndex.Push(tags.Count);
                            openText.Push(new StringBuilder());
                            tags.Add(new Tag { Name = reader.Name, Opening = true, Content = "" });
                        }
                        break;

                    case XmlNodeType.EndElement:
                    {
                        int index = openIndex.Pop();
                        string text = openText.Pop().ToString();
                        Tag opening = tags[index];
                        opening.Content = text;
                        tags[index] = opening;
                        tags.Add(new Tag { Name = reader.Name, Opening = false, Content = text });
                        break;
                    }

                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        // Text counts towards every element it sits in.
                        foreach (StringBuilder sb in openText)
                        {
                            sb.Append(reader.Value);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Moves to the next opening or closing tag. Returns false, leaving the fields as they were,
    /// once there are no more tags.
    /// </summary>
    public bool Read()
    {
        if (next >= tags.Count)
        {
            return false;
        }
        Tag tag = tags[next++];
        tagName = tag.Name;
        isOpeningTag = tag.Opening;
        content = tag.Content;
        return true;
    }

    /// <summary>
    /// Like Read(), but returns false when the tag reached is the closing tag of endingTag (the
    /// fields then describe that closing tag) or when there are no more tags.
    /// </summary>
    public bool Read(string endingTag)
    {
        if (!Read())
        {
            return false;
        }
        return isOpeningTag || tagName != endingTag;
    }
}
