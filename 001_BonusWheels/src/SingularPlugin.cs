// Singular attribution: a tracker that no title attaches.
public class SingularPlugin : Tracker
{
}
