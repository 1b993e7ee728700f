// Stand-in for the Facebook SDK's result classes: one plain result for sign-in, graph, share and invite answers.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    internal class FacebookResult : ILoginResult, IGraphResult, IShareResult, IAppInviteResult
    {
        private Dictionary<string, object> resultDictionary = new Dictionary<string, object>();

        public string Error { get; internal set; }
        public IDictionary<string, object> ResultDictionary { get { return resultDictionary; } }
        public string RawResult { get { return string.Empty; } }
        public bool Cancelled { get; internal set; }
        public AccessToken AccessToken { get; internal set; }
        public IList<object> ResultList { get { return new List<object>(); } }
        public Texture2D Texture { get { return null; } }
        public string PostId { get { return string.Empty; } }
    }
}
