/*
 * Reads an HTML response for the enhancement. ExtractPaths lists the distinct tag paths of object
 * elements, and Process gathers the cleaned text of every object element whose path matches each
 * requested output pattern. Both walk the parse through the shared _htmlIterator, read its
 * TagStack path at each element, and give up after 10000 elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WEB.Markup.ML.Elements;
using WelmeLio.Core.WEB.Markup.HTML.Elements;
using WelmeLio.Core.WEB.Markup.HTML.Parsing;
using WelmeLio.Core.WEB.Markup.HTML.Common;
using WelmeLio.Core.WEB.Markup.HTML.Helper;

namespace DataEdit.Engine.DataEnhancement.Player
{
    internal class PlayerHTML : PlayerBase, Contract.IPlayer
    {
        public string ContentType
        {
            get
            {
                return @"text/html";
            }
        }

        public Func<string, string> ContentEncoder
        {
            get
            {
                return HTMLText.HtmlEncode;
            }
        }

        /// <summary>
        /// The 10000 limit counts every element visited, not only objects, so paths after that
        /// point in a long page are not listed. The array order is whatever the HashSet yields.
        /// </summary>
        public string[] ExtractPaths(TextReader streamSource)
        {
            int safeMax = 0;
            HashSet<string> pathSet = new HashSet<string>();
            string path;

            foreach (HTMLElement element in _htmlIterator.ProcessSource(streamSource))
            {
                if (element?.Structure == StructureType.Object)
                {
                    path = _htmlIterator.TagStack.Path;

                    if (!string.IsNullOrEmpty(path))
                    {
                        pathSet.Add(path);
                    }
                }

                ++safeMax;
                if (safeMax > 10000)
                {
                    break;
                }
            }

            return pathSet.ToArray();
        }

        public string[] Process(TextReader streamSource, string[] outputPaths)
        {
            int safeMax = 0;
            CheckBuffer(outputPaths.Length);

            int outputIndex;
            string path;
            foreach (HTMLElement element in _htmlIterator.ProcessSource(streamSource))
            {
                if (element?.Structure == StructureType.Object)
                {
                    path = _htmlIterator.TagStack.Path;

                    // Each output pattern is tested separately, so one element can feed several
                    // outputs. One output can also gather many elements, joined by line breaks in
                    // PlayerBase.
                    for (outputIndex = 0; outputIndex < outputPaths.Length; outputIndex++)
                    {
                        if (path.IsWildcardMatch(outputPaths[outputIndex], true))
                        {
                            AppendValue(outputIndex, _textCleaner.CleanText(element.Content));
                        }
                    }
                }            

                ++safeMax;
                if (safeMax > 10000)
                {
                    break;
                }
            }

            // Index i holds the matches for outputPaths[i], or an empty string when nothing
            // matched.
            return MakeReturn(outputPaths.Length);
        }

        public string FormatResult(string result)
        {
            return HTMLOutput.HTMLFormat(result);
        }

        private readonly HTMLIterator _htmlIterator = new HTMLIterator();
        private readonly TextCleaner _textCleaner = new TextCleaner();

    }
}
