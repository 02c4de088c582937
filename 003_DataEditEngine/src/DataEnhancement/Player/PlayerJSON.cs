/*
 * Reads a JSON response. ExtractPaths lists the distinct node paths of value nodes, and Process
 * appends each value node's text to every output whose pattern matches its path. Each call builds
 * a new JSONIterator, and both methods stop after 10000 nodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.JSON;
using WelmeLio.Core.Text.Serialisation.JSON.Helper;
using WelmeLio.Core.Text.SerialObject.SerialJSON;

namespace DataEdit.Engine.DataEnhancement.Player
{
    internal class PlayerJSON : PlayerBase, Contract.IPlayer
    {
        public string ContentType
        {
            get
            {
                return @"application/json";
            }
        }

        public Func<string, string> ContentEncoder
        {
            get
            {
                return FormatterHelper.EncodeJSONString;
            }
        }

        public string[] ExtractPaths(TextReader streamSource)
        {
            JSONIterator jsonIterator = new JSONIterator(streamSource);
            int safeMax = 0;
            HashSet<string> pathSet = new HashSet<string>();
            while (jsonIterator.Read())
            {
                if (jsonIterator.Node.Type == NodeType.Value)
                {
                    string path = jsonIterator.NodeStack.Path;

                    if (!string.IsNullOrEmpty(path))
                    {
                        pathSet.Add(path);
                    }
                }
                // Every node read counts toward the limit, not only value nodes.
                ++safeMax;
                if (safeMax > 10000)
                {
                    break;
                }
            }
            return pathSet.ToArray();
        }

        /// <summary>
        /// Results follow outputPaths order. An output with no matching value comes back as an
        /// empty string, and several matches are joined with line breaks.
        /// </summary>
        public string[] Process(TextReader streamSource, string[] outputPaths)
        {
            JSONIterator jsonIterator = new JSONIterator(streamSource);
            int safeMax = 0;
            CheckBuffer(outputPaths.Length);
            while (jsonIterator.Read())
            {
                if (jsonIterator.Node.Type == NodeType.Value)
                {
                    string path = jsonIterator.NodeStack.Path;
                    for (int index = 0; index < outputPaths.Length; ++index)
                    {
                        if (path.IsWildcardMatch(outputPaths[index], true))
                        {
                            // The value goes in unchanged, unlike the HTML and XML players, which
                            // clean or decode element content first.
                            AppendValue(index, jsonIterator.Node.Value);
                        }
                    }
                }
                ++safeMax;
                if (safeMax > 10000)
                {
                    break;
                }
            }
            return MakeReturn(outputPaths.Length);
        }

        public string FormatResult(string result)
        {
            return JSON.Format(result);
        }
    }
}
