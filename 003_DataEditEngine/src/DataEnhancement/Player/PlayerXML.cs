/*
 * Reads an XML response the same way the HTML player reads HTML. ExtractPaths collects the
 * distinct tag paths of object elements, and Process fills one result per output pattern from the
 * matching elements. The shared _xmlIterator supplies both the elements and the current TagStack
 * path, and each walk stops after 10000 elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WEB.Common;
using WelmeLio.Core.WEB.Markup.HTML.Common;
using WelmeLio.Core.WEB.Markup.ML.Elements;
using WelmeLio.Core.WEB.Markup.XML.Elements;
using WelmeLio.Core.WEB.Markup.XML.Helper;
using WelmeLio.Core.WEB.Markup.XML.Parsing;

namespace DataEdit.Engine.DataEnhancement.Player
{
    internal class PlayerXML : PlayerBase, Contract.IPlayer
    {
        public string ContentType
        {
            get
            {
                return @"text/xml";
            }
        }

        public Func<string, string> ContentEncoder
        {
            get
            {
                return XmlSerialization.EncodeXmlString;
            }
        }

        public string[] ExtractPaths(TextReader streamSource)
        {
            int safeMax = 0;
            HashSet<string> pathSet = new HashSet<string>();
            string path;

            foreach (XMLElement element in _xmlIterator.ProcessSource(streamSource))
            {
                if (element?.Structure == StructureType.Object)
                {
                    path = _xmlIterator.TagStack.Path;

                    if (!string.IsNullOrEmpty(path))
                    {
                        pathSet.Add(path);
                    }
                }

                // The limit counts all elements visited, so paths after that point are not found.
                ++safeMax;
                if (safeMax > 10000)
                {
                    break;
                }
            }

            return pathSet.ToArray();
        }
        /// <summary>
        /// The buffers are sized and cleared first, so nothing from an earlier call carries over.
        /// </summary>
        public string[] Process(TextReader streamSource, string[] outputPaths)
        {
            int safeMax = 0;
            CheckBuffer(outputPaths.Length);

            int outputIndex;
            string path;
            foreach (XMLElement element in _xmlIterator.ProcessSource(streamSource))
            {
                if (element?.Structure == StructureType.Object)
                {
                    path = _xmlIterator.TagStack.Path;

                    for (outputIndex = 0; outputIndex < outputPaths.Length; outputIndex++)
                    {
                        if (path.IsWildcardMatch(outputPaths[outputIndex], true))
                        {
                            // Element content passes through HtmlDecode, so encoded content is
                            // decoded before it is stored in the table.
                            AppendValue(outputIndex, HTMLText.HtmlDecode(element.Content));
                        }
                    }
                }

                ++safeMax;
                if (safeMax > 10000)
                {
                    break;
                }
            }

            // Index i of the result holds the joined matches for outputPaths[i], or an empty
            // string.
            return MakeReturn(outputPaths.Length);
        }

        public string FormatResult(string result)
        {
            return XMLOutput.XMLFormat(result);
        }

        private readonly XMLIterator _xmlIterator = new XMLIterator();

    }
}
