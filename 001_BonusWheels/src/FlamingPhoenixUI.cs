/*
 * Drives the phoenix fire effect from the winnings multiplier at each spin start on a phoenix
 * machine. SetMultiplier turns a rise in the multiplier into a higher rankIndex and any drop into
 * a reset to -1. ModifyEffect then maps that rank to flame strength, one of five ball sprites and
 * a colour blend. rankIndex and cachedMulti persist between spins.
 */
using UnityEngine;

public class FlamingPhoenixUI : MonoBehaviour
{
	[SerializeField]
	
	private GameObject ballSprite;

	[SerializeField]
	
	private GameObject ballSprite2;

	[SerializeField]
	
	private GameObject ballSprite3;

	[SerializeField]
	
	private GameObject ballSprite5;

	[SerializeField]
	
	private GameObject ballSprite8;

	[SerializeField]
	
	private GameObject fireTextureGrp;

	[SerializeField]
	
	private UITexture fireTexture;

	public UILabel multiplierLabel;

	public ParticleSystem flameBody;
	public ParticleSystem flameTail;
	public ParticleSystem flameDetail;
	public ParticleSystem flameBlast;

	public ParticleSystem firePillarL;
	public ParticleSystem firePillarR;

	public Color startColor = Color.yellow;
	public Color maxColor = Color.red;
	public Color textStartColor = Color.blue;
	public Color textMaxColor = Color.cyan;

	public TweenAlpha[] fireFade = new TweenAlpha[2];

	/// <summary>
	/// Divisor for both the stage and the colour blend.
	/// </summary>
	private float totalRank = 4.0f;
	private decimal cachedMulti = new decimal(1);
	private int rankIndex = -1;

	//Default emission values
	private float bodyEmission = 15;
	private float tailEmission = 70;
	private float detailEmission = 10;
	private float tailSpeed = .87f;

	private void Awake()
	{
		Initialize();
	}

	private void Initialize()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
	}

	private void OnSpinStarted()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		if (machine.type == SlotMachine.MachineType.FlamingPhoenix || machine.type == SlotMachine.MachineType.PhoenixDeluxe)
		{
			SetMultiplier(machine.creditWinningsMult);
		}
	}

	private void SetMultiplier(decimal mult)
	{
		// The label always refreshes, even when the multiplier is unchanged and the effect is left
		// as it is.
		multiplierLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.creditWinningsMult.ToString() + "X";

		if (cachedMulti == mult)
		{
			return;
		}

		if (cachedMulti < mult)
		{
			rankIndex++;
		}
		else
		{
			rankIndex = -1;
		}

		cachedMulti = mult;

		// stage falls as the rank rises. rankIndex -1 gives 5, which is clamped to 0 (flames off);
		// 0 gives 4; 3 gives 1; 4 gives 0 again.
		float stage = totalRank - rankIndex;
		if (stage > totalRank)
		{
			stage = 0f;
		}

		ModifyEffect(stage, rankIndex + 1);
	}

	private void ModifyEffect(float stage, float index)
	{
		if (stage > 0f)
		{
			// Dividing by stage makes emission grow with rank: stage 4 gives body 3.75 and tail
			// 17.5, while stage 1 gives the full 15 and 70.
			flameBody.emissionRate = bodyEmission / stage;
			flameTail.emissionRate = tailEmission / stage;
			flameTail.startSpeed = tailSpeed / stage;
			flameDetail.emissionRate = detailEmission / stage;
			fireTextureGrp.SetActive(true);
			flameBody.Play(true);
			flameBlast.Play(true);
			// Only stage 1 adds the side pillars and fades in the fire overlay.
			if (stage == 1f)
			{
				firePillarL.Play(true);
				firePillarR.Play(true);
				TweenFireFade(true);
			}
			PlaySound();
		}
		else
		{
			flameBody.Stop(true);
			firePillarL.Stop(true);
			firePillarR.Stop(true);
			TweenFireFade(false);
			fireTextureGrp.SetActive(false);
		}

		// Exactly one ball sprite is shown: ranks 0 to 3 pick ballSprite2, 3, 5 and 8, and any
		// other rank shows ballSprite.
		switch (rankIndex)
		{
			case 0:
				ballSprite2.SetActive(true);
				ballSprite.SetActive(false);
				ballSprite3.SetActive(false);
				ballSprite5.SetActive(false);
				ballSprite8.SetActive(false);
				break;
			case 1:
				ballSprite3.SetActive(true);
				ballSprite.SetActive(false);
				ballSprite2.SetActive(false);
				ballSprite5.SetActive(false);
				ballSprite8.SetActive(false);
				break;
			case 2:
				ballSprite5.SetActive(true);
				ballSprite.SetActive(false);
				ballSprite2.SetActive(false);
				ballSprite3.SetActive(false);
				ballSprite8.SetActive(false);
				break;
			case 3:
				ballSprite8.SetActive(true);
				ballSprite.SetActive(false);
				ballSprite2.SetActive(false);
				ballSprite3.SetActive(false);
				ballSprite5.SetActive(false);
				break;
			default:
				ballSprite.SetActive(true);
				ballSprite2.SetActive(false);
				ballSprite3.SetActive(false);
				ballSprite5.SetActive(false);
				ballSprite8.SetActive(false);
				break;
		}

		// index is rankIndex + 1, so rank 0 blends a quarter of the way and rank 3 reaches the max
		// colour; Color.Lerp clamps larger values.
		fireTexture.color = Color.Lerp(startColor, maxColor, index / totalRank);
		multiplierLabel.color = Color.Lerp(textStartColor, textMaxColor, index / totalRank);
	}

	private void TweenFireFade(bool direction)
	{
		for (int i = 0; i < fireFade.Length; i++)
		{
			fireFade[i].Play(direction);
		}
	}

	private void PlaySound()
	{
		// Plays only when the level has a sound set with a respin clip.
		if (LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.respin)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.respin, "UI", false);
		}
	}
}
