// Stand-in for the Facebook SDK's IAppInviteResult.
namespace Facebook.Unity
{
    public interface IAppInviteResult : IResult
    {
    }
}
