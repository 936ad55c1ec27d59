/*
 * Shows a how-to-play text one page at a time. Enabling the window returns to the first page, the
 * next button advances and wraps from the last page back to the first, and close deactivates the
 * window. Each page holds a localization key and the fallback text used for it.
 */
using UnityEngine;

// How clubs work, page by page.
public class ClubsHowToWindow : MonoBehaviour
{
	private static readonly string[][] pages =
	{
		new[] { "clubs_howto_1", "Join a club and play together with its members." },
		new[] { "clubs_howto_2", "Big wins and level ups earn club points for your club." },
		new[] { "clubs_howto_3", "Collect club rewards every day for your club's rank." }
	};

	[SerializeField] private UILabel pageLabel;
	[SerializeField] private GameObject nextButton;
	[SerializeField] private GameObject closeButton;

	private int page;

	void Awake()
	{
		UIEventListener.Get(nextButton).onClick += OnNext;
		UIEventListener.Get(closeButton).onClick += OnClose;
	}

	void OnEnable()
	{
		page = 0;
		ShowPage();
	}

	private void OnNext(GameObject sender)
	{
		page = (page + 1) % pages.Length;
		ShowPage();
	}

	private void ShowPage()
	{
		pageLabel.text = Localization.Localize(pages[page][0], pages[page][1]);
	}

	private void OnClose(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
