// The last error and its stack trace, which the debug backend shows.
public static class ErrorReporter
{
	public static string LastError = string.Empty;
	public static string LastStackTrace = string.Empty;
}
