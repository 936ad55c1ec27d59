using UnityEngine;

// Orders two children of a grid: negative puts a first, positive puts b first.
public delegate int CustomUIGridSortingFunction(Transform a, Transform b);
