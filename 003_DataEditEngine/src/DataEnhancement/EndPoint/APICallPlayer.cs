/*
 * Connects the API call base class to an IPlayer that sets the content type and handles the
 * response. The constructors chain down to one that stores the player and the output paths.
 * ExecuteAPI sends a request and passes the response reader to the player's Process with those
 * paths, returning the extracted values; ExecuteRaw returns the response body as text. The
 * overloads taking tRequest write it as the request body.
 */
using DataEdit.Engine.DataEnhancement.Constant;
using DataEdit.Engine.DataEnhancement.Contract;
using DataEdit.Engine.DataEnhancement.Player;
using WelmeLio.Core.WEB.Direct.API;
using WelmeLio.Core.WEB.Direct.API.Interface;
using WelmeLio.Core.WEB.Model;

namespace DataEdit.Engine.DataEnhancement.EndPoint
{
    public class APICallPlayer : APICallBase
    {
        #region Construction

        private readonly IPlayer _player;
        /// <summary>
        /// Paths handed to the player when ExecuteAPI processes a response; callers that only use
        /// ExecuteRaw pass null.
        /// </summary>
        private readonly string[] _outputPaths;
        internal APICallPlayer(int nTimeOut, IPlayer player, string[] outputPaths)
            : this(nTimeOut, null, null, player, outputPaths)
        { }

        internal APICallPlayer(int nTimeOut, IAPIErrorProcessor errorProcessor, IPlayer player, string[] outputPaths)
            : this(nTimeOut, errorProcessor, null, player, outputPaths)
        { }

        internal APICallPlayer(int nTimeOut, IAPIErrorProcessor errorProcessor, ProxyConfig proxyConfig, IPlayer player, string[] outputPaths)
            : base(nTimeOut, errorProcessor, proxyConfig)
        {
            this._player = player;
            this._outputPaths = outputPaths;
        }
        #endregion

        #region Public Properties

        internal IPlayer Player => _player;

        /// <summary>
        /// Only an HTML player makes this a page request.
        /// </summary>
        public override bool IsPageRequest
        {
            get
            {
                return _player is PlayerHTML;
            }
        }

        protected override string RequestContentType => _player.ContentType;

        /// <summary>
        /// The accepted type is the same as the request type.
        /// </summary>
        protected override string AcceptContentType => RequestContentType;

        #endregion

        #region Internal Methods
        internal string[] ExecuteAPI(string strVerb, string strURL)
        {
            string[] tRet = null;
            
            // The result is set inside the response callback, so it stays null if the callback is
            // never invoked.
            ExecuteText(strVerb, strURL, null, (reader) => tRet = _player.Process(reader, _outputPaths));

            return tRet;
        }

        internal string ExecuteRaw(string strVerb, string strURL)
        {
            string tRet = null;

            ExecuteText(strVerb, strURL, null, (reader) => tRet = reader.ReadToEnd());

            return tRet;
        }

        internal string[] ExecuteAPI(string strVerb, string strURL, string tRequest)
        {
            string[] tRet = null;
            
            ExecuteText(strVerb,strURL, (writer) => writer.Write(tRequest), (reader) => tRet = _player.Process(reader, _outputPaths));

            return tRet;
        }

        internal string ExecuteRaw(string strVerb, string strURL, string tRequest)
        {
            string tRet = null;

            // Example: ExecuteRaw("POST", url, "{}") writes "{}" as the body and returns the whole
            // response text.
            ExecuteText(strVerb, strURL, (writer) => writer.Write(tRequest), (reader) => tRet = reader.ReadToEnd());

            return tRet;
        }

        #endregion
    }
}
