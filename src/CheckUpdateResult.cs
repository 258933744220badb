/// <summary>
/// Delegate type for callbacks that take one OBRONEX.BundleManager.CheckResult and return nothing.
/// </summary>
public delegate void CheckUpdateResult(OBRONEX.BundleManager.CheckResult result);
