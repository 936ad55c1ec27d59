namespace Com.BehaviorTree
{
	// A part of a scene that takes a while to set up; the scene counts as loaded once every part is complete.
	public interface SceneInitComponent
	{
		bool IsComplete();
	}
}
