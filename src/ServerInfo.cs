/*
 * Estimates the server clock as local time plus a stored offset, which is zero until set.
 */
using System;

public class ServerInfo
{
	public string Version;
	public DateTime ServerTime {
		get {
			return DateTime.Now + ServerTimeDiff;
		}
		}
	
	public TimeSpan ServerTimeDiff = TimeSpan.Zero;
	
}
