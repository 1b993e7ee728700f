// Stand-in for the Facebook SDK's internal handler bases (nothing here implements or calls them) and Facebook.MiniJSON.
namespace Facebook.Unity
{
    internal interface IFacebookCallbackHandler
    {
    }

    internal interface IFacebookResultHandler
    {
    }

    internal class ResultContainer
    {
    }
}

namespace Facebook.MiniJSON
{
}
