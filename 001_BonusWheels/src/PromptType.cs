// The buttons of a store notification.
public enum PromptType
{
	OK
}
