/*
 * Extends IResult with a callback identifier string that is visible only inside the assembly.
 */
namespace Facebook.Unity
{
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }
}
