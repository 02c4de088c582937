/*
 * Gathers the text a player finds for each requested output path, one StringBuilder per path, and
 * turns it into the result array. Players call CheckBuffer, then AppendValue for each match, then
 * MakeReturn. The builders stay on the instance and are reused from row to row.
 */
using System.Linq;
using System.Text;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WEB.Markup.HTML;
using WelmeLio.Core.WEB.Markup.HTML.Common;

namespace DataEdit.Engine.DataEnhancement.Player
{
    internal abstract class PlayerBase
    {
        // Maintain the buffers across reading swathes of data, just to avoid re-initialisation.
        private StringBuilder[] _rowBuffer;

        /// <summary>
        /// Grows the buffer only when it is too small. Otherwise every existing builder, including
        /// any beyond requestLength, is emptied for reuse.
        /// </summary>
        protected void CheckBuffer(int requestLength)
        {
            int outputIndex = 0;
            if (_rowBuffer == null || _rowBuffer.Length < requestLength)
            {
                _rowBuffer = new StringBuilder[requestLength];
                for (; outputIndex < _rowBuffer.Length; outputIndex++)
                {
                    _rowBuffer[outputIndex] = new StringBuilder();
                }
            }
            else
            {
                for (; outputIndex < _rowBuffer.Length; outputIndex++)
                {
                    _rowBuffer[outputIndex].Length = 0;
                }
            }
        }

        /// <summary>
        /// Null or empty values are dropped. Later values for the same path are joined with a line
        /// break, so the matches a then b give a, a new line, then b.
        /// </summary>
        protected void AppendValue(int outputIndex, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            StringBuilder sb = _rowBuffer[outputIndex];
            if (sb.Length > 0)
            {
                sb.AppendLine();
            }
            sb.Append(value);
        }

        /// <summary>
        /// Returns exactly requestLength strings in output-path order and empties each builder it
        /// reads.
        /// </summary>
        protected string[] MakeReturn(int requestLength)
        {
            string[] returnData = new string[requestLength];
            int outputIndex = 0;
            for (; outputIndex < _rowBuffer.Length && outputIndex < requestLength; outputIndex++)
            {
                returnData[outputIndex] = _rowBuffer[outputIndex].ToString();
                _rowBuffer[outputIndex].Length = 0;
            }
            for (; outputIndex < returnData.Length; outputIndex++)
            {
                // We haven't returned data for every desired row so force the rest to Empty.
                returnData[outputIndex] = string.Empty;
            }
            return returnData;
        }

    }
}
