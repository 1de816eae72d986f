/*
 * Names the platforms the code can tell apart, one value each.
 */
namespace PM
{
    public enum Platform { iOS, tvOS, Android, Amazon, Windows, Webplayer }
}
