// Where a toast joins the toast queue: Ordered keeps it in turn, behind the first-priority ones.
public static class QueueOrdering
{
	public const int Ordered = ToastNotificationManager.PRIORITY_MIDDLE;
}
