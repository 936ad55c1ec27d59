/*
 * The rows are rebuilt from scratch on enable and on each profile update notification: old rows
 * destroyed, a label pair added per post, then the grid repositioned.
 */
using UnityEngine;

// The profile's wall: a row for each post on the shown profile's wall, with the poster's name and the message.
public class WallPostsPage : MonoBehaviour
{
	[SerializeField] private UIGrid grid;
	[SerializeField] private UILabel emptyLabel;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, UIPlayerProfileHandler.OnPlayerProfileUpdate);
	}

	void OnEnable()
	{
		OnPlayerProfileUpdate();
	}

	private void OnPlayerProfileUpdate()
	{
		// Going from the last child down keeps the indices valid even when a destroyed child
		// leaves the hierarchy at once.
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			NGUITools.Destroy(grid.transform.GetChild(i).gameObject);
		}
		PlayerProfile profile = MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile;
		int count = profile == null ? 0 : profile.WallPosts.Count;
		// The empty label shows when there is no profile or it has no posts.
		NGUITools.SetActive(emptyLabel.gameObject, count == 0);
		for (int i = 0; i < count; i++)
		{
			GameObject row = NGUITools.AddChild(grid.gameObject);
			row.name = "Post" + (i + 1);
			AddLabel(row, "posterLabel", profile.WallPosts[i].name);
			AddLabel(row, "messageLabel", profile.WallPosts[i].message);
		}
		grid.Reposition();
	}

	private static void AddLabel(GameObject row, string name, string text)
	{
		GameObject go = NGUITools.AddChild(row);
		go.name = name;
		go.AddComponent<UILabel>().text = text;
	}
}
