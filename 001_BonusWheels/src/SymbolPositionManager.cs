/*
 * Records where each reel cell sits, both in the reels camera's world space and mapped into the
 * game camera's world space through a shared screen position. Init must size both grids before
 * SetItem fills them cell by cell. IsReady turns true once the last cell has a non-zero game
 * position. Callers pick a space through GetPosition. GetWinboxCameraSpace and
 * RecursivelyChangeLayer decide which camera draws win boxes for the running game.
 */
using System.Collections.Generic;
using UnityEngine;

public class SymbolPositionManager : MonoSingleton<SymbolPositionManager>
{
	public enum E_CAMERA_SPACE
	{
		REELS = 0,
		GAME = 1
	}

	public Camera reelsCamera;

	public Camera gameCamera;

	[Header("Winbox Render Option")]
	[SerializeField]
	[Tooltip("Games in this list will render under the Reels Camera otherwise they render under the Game Camera")]
	private List<GlobalGameNames.GameNames> relocateWinboxesToReelsCamera = new List<GlobalGameNames.GameNames>
	{
		GlobalGameNames.GameNames.GoldenDragon,
		GlobalGameNames.GameNames.ElectricTwins,
		GlobalGameNames.GameNames.ObjectionScene,
		GlobalGameNames.GameNames.FaultyWitch,
		GlobalGameNames.GameNames.GeishaWilds
	};

	/// <summary>
	/// Indexed [column, row], like gamePositions.
	/// </summary>
	private Vector3[,] reelPositions;

	private Vector3[,] gamePositions;

	public bool IsReady
	{
		get;
		private set;
	}

	public E_CAMERA_SPACE GetWinboxCameraSpace()
	{
		if (relocateWinboxesToReelsCamera.Contains(SlotsApp.game))
		{
			return E_CAMERA_SPACE.REELS;
		}
		return E_CAMERA_SPACE.GAME;
	}

	public void Init(int length1, int length2)
	{
		reelPositions = new Vector3[length1, length2];
		gamePositions = new Vector3[length1, length2];
	}

	public void SetItem(int column, int row, Vector3 worldPosition)
	{
		reelPositions[column, row] = worldPosition;
		// The reels camera projects the point to screen pixels and the game camera unprojects
		// them, so both views line up on the same pixel.
		Vector3 screenPosition = CalculateWorldToScreenSpace(reelsCamera, gameCamera, worldPosition);
		gamePositions[column, row] = screenPosition;
		// Each cell also gets a child marker with a GizmoPoint at the mapped position.
		GameObject gameObject = NGUITools.AddChild(base.gameObject);
		gameObject.name = "point";
		gameObject.AddComponent<GizmoPoint>();
		gameObject.transform.position = screenPosition;
		// Readiness looks only at the last cell, for example [4,2] on a 5x3 grid. Filling that
		// cell first sets IsReady early, and a cell that maps exactly to the origin leaves it
		// false.
		if (gamePositions[gamePositions.GetLength(0) - 1, gamePositions.GetLength(1) - 1] != Vector3.zero)
		{
			IsReady = true;
		}
	}

	public Vector3 GetPosition(E_CAMERA_SPACE cameraSpace, int column, int row)
	{
		switch (cameraSpace)
		{
		// Any value other than GAME, including REELS, reads the reels grid.
		default:
			return reelPositions[column, row];
		case E_CAMERA_SPACE.GAME:
			return gamePositions[column, row];
		}
	}

	public Vector3 GetLinePosition(int column, int row, float extendLineDistance = 2f)
	{
		Vector3 lhs = new Vector3(extendLineDistance, 0f, 0f);
		Vector3 vector = Vector3.zero;
		// Columns left of the grid clamp to 0 and shift left by extendLineDistance. Columns past
		// the last reel clamp to it and shift right. With 5 reels and the default 2, column 5
		// gives reelPositions[4,row] plus (2,0,0). Rows are not clamped.
		if (column < 0)
		{
			column = 0;
			vector = lhs * -1f;
		}
		else if (column >= MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels)
		{
			column = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels - 1;
			vector = lhs;
		}
		return reelPositions[column, row] + vector;
	}

	private Vector3 CalculateWorldToScreenSpace(Camera world, Camera screen, Vector3 worldPoint)
	{
		Vector3 position = world.WorldToScreenPoint(worldPoint);
		return screen.ScreenToWorldPoint(position);
	}

	public void RecursivelyChangeLayer(E_CAMERA_SPACE cameraSpace, Transform t)
	{
		if (cameraSpace == E_CAMERA_SPACE.REELS)
		{
			t.gameObject.layer = LayerMask.NameToLayer("NGUI2D_Reels");
		}
		else
		{
			t.gameObject.layer = LayerMask.NameToLayer("NGUI2D");
		}
		if (t.childCount <= 0)
		{
			return;
		}
		// Sets the layer on every descendant, depth first.
		foreach (Transform item in t)
		{
			RecursivelyChangeLayer(cameraSpace, item);
		}
	}
}
