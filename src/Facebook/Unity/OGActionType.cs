/*
 * Lists three action kinds, numbered zero through two.
 */
namespace Facebook.Unity
{
    public enum OGActionType
    {
        SEND = 0,
        ASKFOR = 1,
        TURN = 2,
    }
}
