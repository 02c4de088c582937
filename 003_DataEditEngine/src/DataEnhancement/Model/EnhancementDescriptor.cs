/*
 * Holds the settings for one enhancement run: the HTTP verb, the URL and payload templates, the
 * request headers, the exchange dialect, whether rows with filled output are skipped, and the map
 * from result paths to target columns. Headers and result map live in dictionaries owned by the
 * instance. Only UpdateHeaders and UpdateMap refill them, and these drop blank header values and
 * null columns. Clone builds a descriptor with its own dictionaries, so a caller can keep editing
 * the original while a run uses the copy. The Column objects themselves are shared between the
 * two.
 */
using System;
using System.Collections.Generic;

using DataEdit.Engine.DataEnhancement.Constant;
using DataEdit.Engine.DataEnhancement.EndPoint;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.DataEnhancement.Model
{
    public class EnhancementDescriptor : ICloneable
    {
        public EnhancementDescriptor()
        { }

        /// <summary>
        /// Copy constructor behind Clone. Going through UpdateHeaders and UpdateMap fills this
        /// instance's own dictionaries instead of sharing the source's.
        /// </summary>
        private EnhancementDescriptor(EnhancementDescriptor enhancementDescriptor)
        {
            _requestVerb = enhancementDescriptor._requestVerb;
            _requestUrlTemplate = enhancementDescriptor._requestUrlTemplate;
            UpdateHeaders(enhancementDescriptor._requestHeaders);
            _requestPayloadTemplate = enhancementDescriptor._requestPayloadTemplate;
            _exchangeDialect = enhancementDescriptor._exchangeDialect;
            _skipFilled = enhancementDescriptor._skipFilled;
            UpdateMap(enhancementDescriptor._resultMap);
        }

        public string RequestVerb
        {
            get
            {
                return _requestVerb;
            }
            set
            {
                // The stored verb is whatever EndPointHTTP.CleanRequestVerb returns for the value
                // set, not the raw value.
                _requestVerb = EndPointHTTP.CleanRequestVerb(value);
            }
        }

        public string RequestUrlTemplate
        {
            get
            {
                return _requestUrlTemplate;
            }
            set
            {
                _requestUrlTemplate = value;
            }
        }

        public Dictionary<string, string> RequestHeaders
        {
            get
            {
                return _requestHeaders;
            }
        }

        public string RequestPayloadTemplate
        {
            get
            {
                return _requestPayloadTemplate;
            }
            set
            {
                _requestPayloadTemplate = value;
            }
        }

        public Dialect ExchangeDialect
        {
            get
            {
                return _exchangeDialect;
            }
            set
            {
                _exchangeDialect = value;
            }
        }

        public bool SkipFilled
        {
            get
            {
                return _skipFilled;
            }
            set
            {
                _skipFilled = value;
            }
        }

        public Dictionary<string, Column> ResultMap
        {
            get
            {
                return _resultMap;
            }
        }

        /// <summary>
        /// Replaces every header. An entry whose value is null or empty is left out, so setting a
        /// header to empty removes it.
        /// </summary>
        public void UpdateHeaders(IDictionary<string, string> requestHeaders)
        {
            _requestHeaders.Clear();
            foreach (KeyValuePair<string, string> kvpItem in requestHeaders)
            {
                if (!string.IsNullOrEmpty(kvpItem.Value))
                {
                    _requestHeaders.Add(kvpItem.Key, kvpItem.Value);
                }
            }
        }

        /// <summary>
        /// Replaces the whole map. Entries whose column is null are dropped, so a result path with
        /// no target column never reaches the orchestrator's output map.
        /// </summary>
        public void UpdateMap(IDictionary<string, Column> resultMap)
        {
            _resultMap.Clear();
            foreach (KeyValuePair<string, Column> kvpItem in resultMap)
            {
                if (kvpItem.Value != null)
                {
                    _resultMap.Add(kvpItem.Key, kvpItem.Value);
                }
            }
        }

        public object Clone()
        {
            return new EnhancementDescriptor(this);
        }

        private string _requestVerb = string.Empty;
        private string _requestUrlTemplate = string.Empty;
        private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
        private string _requestPayloadTemplate = string.Empty;

        private Dialect _exchangeDialect;
        private bool _skipFilled;

        private readonly Dictionary<string, Column> _resultMap = new Dictionary<string, Column>();
    }
}
