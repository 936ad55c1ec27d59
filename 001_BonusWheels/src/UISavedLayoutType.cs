// The screen layouts that a saved layout keeps a transform for.
public enum UISavedLayoutType
{
	Landscape,
	Portrait
}
