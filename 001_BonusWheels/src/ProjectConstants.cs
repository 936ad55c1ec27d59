/// <summary>
/// Holds the engine number and root branch name as compile-time string constants.
/// </summary>
public class ProjectConstants
{
    public const string GameEngine = "20";
    public const string RootBranch = "Engine20";
}
