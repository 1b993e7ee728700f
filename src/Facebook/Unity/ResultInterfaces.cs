using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Represents a login result.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// Gets the access token.
        /// </summary>
        AccessToken AccessToken { get; }
    }

    /// <summary>
    /// Represents an share result.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the post Id.
        /// </summary>
        /// <value>The post identifier.</value>
        string PostId { get; }
    }

    /// <summary>
    /// Represents a app request result.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the app request Id.
        /// </summary>
        /// <value>The I.</value>
        string RequestID { get; }

        /// <summary>
        /// Gets the list of people the app request was sent to.
        /// </summary>
        /// <value>The list of people the app request was sent to.</value>
        IEnumerable<string> To { get; }
    }

    /// <summary>
    /// Represents a graph request result.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the results list.
        /// </summary>
        /// <value>The results list.</value>
        IList<object> ResultList { get; }

        /// <summary>
        /// Gets a texture.
        /// </summary>
        /// <value>The texture.</value>
        Texture2D Texture { get; }
    }

    /// <summary>
    /// Represents a pay result.
    /// </summary>
    public interface IPayResult : IResult
    {
        /// <summary>
        /// Gets the status code.
        /// <see cref="https://developer.mozilla.org/en-US/docs/Web/HTTP/Response_codes"/>
        /// </summary>
        /// <value>The status code.</value>
        long ErrorCode { get; }
    }

    /// <summary>
    /// Represents an access token refresh result.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        /// <summary>
        /// Gets the access token.
        /// </summary>
        /// <value>The access token.</value>
        AccessToken AccessToken { get; }
    }

    /// <summary>
    /// Represents a group creation result.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets a group Id.
        /// </summary>
        /// <value>The group identifier.</value>
        string GroupId { get; }
    }

    /// <summary>
    /// Represents a applink result.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the url where user came from.
        /// </summary>
        /// <value>The deep link url.</value>
        string Url { get; }

        /// <summary>
        /// Gets the url where user is trying to get to.
        /// </summary>
        /// <value>The target url.</value>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the referer data associated with the deep link if the applink is from facebook.
        /// Note: App Link urls can be sent from anywhere and may not have refer data.
        /// </summary>
        /// <value>The referer data.</value>
        string Ref { get; }

        /// <summary>
        /// And extras. Available only if the link is one for Facebook. The facebook AppLink 
        /// payload supports a map of app specific payloads that are put in by the
        /// social plugin from the app.  Some of these values may be control parameters 
        /// (e.g. "target_url").
        /// </summary>
        /// <value>The extras.</value>
        IDictionary<string, object> Extras { get; }
    }
}
