/*
 * Names the two ways a crash handling can end: canceled or completed.
 */
namespace CrashHandling
{
    public enum CrashHandlingResult { CrashHandlingCanceled, CrashHandlingCompleted }
}
