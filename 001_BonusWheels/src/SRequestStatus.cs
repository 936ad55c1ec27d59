/// <summary>
/// Outcome of a request: Success, NoReachable or InvalidRequest.
/// </summary>
public enum SRequestStatus
{
	Success,
	NoReachable,
	InvalidRequest
}
