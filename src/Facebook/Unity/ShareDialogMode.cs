/*
 * Lists four share dialog modes; AUTOMATIC has value zero, so it is the type's default.
 */
namespace Facebook.Unity
{
    public enum ShareDialogMode
    {
        AUTOMATIC = 0,
        NATIVE = 1,
        WEB = 2,
        FEED = 3,
    }
}
