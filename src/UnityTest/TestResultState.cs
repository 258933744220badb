/*
 * Outcome states for a test result, from Inconclusive at 0 to Cancelled.
 */
namespace UnityTest
{
    public enum TestResultState
    {
        Inconclusive,
        NotRunnable,
        Skipped,
        Ignored,
        Success,
        Failure,
        Error,
        Cancelled
    }
}
