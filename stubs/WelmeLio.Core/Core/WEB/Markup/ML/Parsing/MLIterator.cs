// Replacement for the framework's markup reader (WelmeLio.Core.WEB.Markup.ML.Parsing); called members only.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using HtmlAgilityPack;
using WelmeLio.Core.WEB.Markup.ML.Elements;

namespace WelmeLio.Core.WEB.Markup.ML.Parsing
{
    /// <summary>
    /// Walks markup element by element: HTML through HtmlAgilityPack (tag names in lower case,
    /// void and unclosed elements as it closes them), XML through System.Xml. An opening tag is
    /// given as Open; when an element ends, an Object element is given with its inner markup as
    /// Content while TagStack still names the element. Comments are skipped.
    /// </summary>
    public abstract class MLIterator<TElement> where TElement : MLElement, new()
    {
        public TagStack TagStack { get; } = new TagStack();

        /// <summary>True to read HTML, false to read XML.</summary>
        protected abstract bool IsHTML { get; }

        public IEnumerable<TElement> ProcessSource(TextReader streamSource)
        {
            TagStack.Clear();
            if (IsHTML)
            {
                HtmlDocument document = new HtmlDocument();
                document.Load(streamSource);
                return WalkHTML(document.DocumentNode, document.Text);
            }
            XmlDocument xmlDocument = new XmlDocument { PreserveWhitespace = true };
            xmlDocument.Load(XmlReader.Create(streamSource, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }));
            return WalkXML(xmlDocument);
        }

        private IEnumerable<TElement> WalkHTML(HtmlNode parent, string text)
        {
            foreach (HtmlNode node in parent.ChildNodes)
            {
                if (node is HtmlTextNode textNode)
                {
                    yield return new TElement() { Structure = StructureType.Text, Content = textNode.Text };
                }
                else if (node is HtmlCommentNode comment)
                {
                    // "<!DOCTYPE ...>" is read as a comment too; it is given as Other.
                    if (!comment.Comment.StartsWith("<!--"))
                    {
                        yield return new TElement() { Structure = StructureType.Other, Content = comment.Comment.Trim('<', '>') };
                    }
                }
                else if (node.NodeType == HtmlNodeType.Element)
                {
                    TagStack.Push(node.Name);
                    if (node.EndNode != node)
                    {
                        // An element left open at the end has no inner start: its tag ends where its first child (or the text) begins.
                        int innerStart = node.EndNode == null ? node.FirstChild?.OuterStartIndex ?? text.Length : node.InnerStartIndex;
                        yield return new TElement() { Structure = StructureType.Open, Name = node.Name, Content = text.Substring(node.OuterStartIndex + 1, innerStart - node.OuterStartIndex - 2).Trim() };
                        foreach (TElement element in WalkHTML(node, text))
                        {
                            yield return element;
                        }
                    }
                    yield return new TElement() { Structure = StructureType.Object, Name = node.Name, Content = node.InnerHtml };
                    TagStack.Pop();
                }
            }
        }

        private IEnumerable<TElement> WalkXML(XmlNode parent)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                switch (node)
                {
                    case XmlElement element:
                        TagStack.Push(element.Name);
                        if (!element.IsEmpty)
                        {
                            yield return new TElement() { Structure = StructureType.Open, Name = element.Name, Content = string.Join(" ", new[] { element.Name }.Concat(element.Attributes.Cast<XmlAttribute>().Select(attribute => attribute.OuterXml))) };
                            foreach (TElement inner in WalkXML(element))
                            {
                                yield return inner;
                            }
                        }
                        yield return new TElement() { Structure = StructureType.Object, Name = element.Name, Content = element.InnerXml };
                        TagStack.Pop();
                        break;
                    case XmlCharacterData characters when !(node is XmlComment):
                        yield return new TElement() { Structure = StructureType.Text, Content = characters.OuterXml };
                        break;
                    case XmlDeclaration _:
                    case XmlProcessingInstruction _:
                        yield return new TElement() { Structure = StructureType.Other, Content = node.OuterXml.Trim('<', '>') };
                        break;
                }
            }
        }
    }
}
