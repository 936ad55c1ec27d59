/*
 * Scrolls a material's texture offset in proportion to how far a target transform has rotated
 * since its last change. Start picks the material and records the starting rotation. Each Update
 * that sees the target changed measures the rotation step, scales it by offsetSpeed on each axis,
 * adds it to the current offset and optionally wraps it.
 */
using UnityEngine;

public class TextureOffsetBasedOnRotation : MonoBehaviour
{
	[Tooltip("Mesh Renderer to affect (texture offset occurs on this renderer's material)")]
	public MeshRenderer meshRenderer;

	[Tooltip("Transform to read (this object's rotation will drive the offset)")]
	public Transform transformTarget;

	public RotationAxis rotationAxis = RotationAxis.Y;

	public bool useSharedMaterial;

	private Material materialRef;

	public string textureProperty = "_MainTex";

	public Vector2 offsetSpeed = new Vector2(0.25f, 0f);

	public bool flipDirection;

	[Tooltip("Wrap the offset from -1 to 1, might be needed if your texture has wrapping turned off")]
	public bool wrapOffset;

	private Quaternion previousRotation;

	public enum RotationAxis
	{
		All,
		X,
		Y,
		Z
	}

	private void Start()
	{
		// The shared material changes every renderer that uses it; the instanced material affects
		// only this renderer.
		if (this.useSharedMaterial)
		{
			this.materialRef = this.meshRenderer.sharedMaterial;
		}
		else
		{
			this.materialRef = this.meshRenderer.material;
		}
		this.previousRotation = this.transformTarget.localRotation;
	}

	private void Update()
	{
		if (this.transformTarget.hasChanged)
		{
			float num = 0f;
			if (this.rotationAxis == RotationAxis.All)
			{
				num = Quaternion.Angle(this.transformTarget.localRotation, this.previousRotation);
			}
			else if (this.rotationAxis == RotationAxis.Y)
			{
				// This is the difference between raw quaternion y components, not an angle in
				// degrees.
				num = this.transformTarget.localRotation.y - this.previousRotation.y;
			}
			else
			{
				// X and Z leave the step at zero, so the offset stays where it is.
				Debug.Log("Rotation axis not implemented: " + this.rotationAxis.ToString());
			}
			if (this.flipDirection)
			{
				num *= -1f;
			}
			Vector2 textureOffset = this.materialRef.GetTextureOffset(this.textureProperty);
			Vector2 vector = new Vector2(textureOffset.x + num * this.offsetSpeed.x, textureOffset.y + num * this.offsetSpeed.y);
			if (this.wrapOffset)
			{
				vector = this.WrapOffset(vector);
			}
			this.materialRef.SetTextureOffset(this.textureProperty, vector);
			this.previousRotation = this.transformTarget.localRotation;
		}
	}

	private Vector2 WrapOffset(Vector2 input)
	{
		float x = input.x;
		float y = input.y;
		// A value past either end jumps to the opposite end instead of carrying the remainder, so
		// 1.05 becomes -1.
		if (x > 1f)
		{
			x = -1f;
		}
		else if (x < -1f)
		{
			x = 1f;
		}
		if (y > 1f)
		{
			y = -1f;
		}
		else if (y < -1f)
		{
			y = 1f;
		}
		return new Vector2(x, y);
	}
}
