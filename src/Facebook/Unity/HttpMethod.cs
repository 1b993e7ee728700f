/*
 * Lists three HTTP verbs, numbered zero through two.
 */
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET = 0,
        POST = 1,
        DELETE = 2,
    }
}
