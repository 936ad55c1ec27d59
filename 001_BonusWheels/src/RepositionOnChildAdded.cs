using UnityEngine;

// Repositions an NGUI grid when children are instantiated under it at runtime.
// this script needs to be added as a component to that game object where the child objects will be created at runtime.
public class RepositionOnChildAdded : FrameSkipper {
	private UIGrid gridToReposition;

	private int numChildren;

	private void Start() {
		// we need to get the grid that is present in this game object, that it's the one
		// that will be repositioned.
		gridToReposition = gameObject.GetComponent<UIGrid>();
		
		if (gridToReposition) {
			// it is always good to keep a reference to the current number of children of the 
			// game object.
			numChildren = gameObject.transform.childCount;
			framesToSkip = 7;
		}
		else {
			// we will end up in this situation if this component has been added to a game object that has no
			// grid component.
			Debug.LogError("No grid present");
		}
	}

	protected override void UpdateLogic() {
		// we check if we have a higher number of children than we had. If this is the situation,
		// it means we have added new children and we need to reposition the grid.
		if (gameObject.transform.childCount > numChildren) {
			numChildren = gameObject.transform.childCount;

			// this is the method that reposition the grid children
			gridToReposition.Reposition();
		}
	}
}
