/*
 * Sets up the attached ParticleSystem in Start for the configured currency theme. It chooses a 2D
 * material or a 3D mesh and material, and can also set gravity by currency type. The file also
 * declares ObjectTransformPair, the serializable transform-to-pose pair that AlternativeDisplay
 * reads.
 */
using UnityEngine;

public class VariableGameBasedParticle : MonoBehaviour
{
	public enum E_PARTICLE_TYPE
	{
		_2D,
		_3D
	}
	public E_PARTICLE_TYPE particleType;
	public bool affectParticleGravity;
	public float coinGravity;
	public float cashGravity;

	private void Start()
	{
		ParticleSystem part = transform.GetComponent<ParticleSystem>();
		switch(particleType)
		{
			case E_PARTICLE_TYPE._2D:
				part.GetComponent<Renderer>().sharedMaterial = App.Configuration.storeConfig.CurrencyTheme.GetParticleMaterial2D();
				break;
			case E_PARTICLE_TYPE._3D:
				ParticleSystemRenderer partRenderer = transform.GetComponent<ParticleSystemRenderer>();
				// Mesh mode is needed for the theme mesh to be rendered for each particle.
				partRenderer.renderMode = ParticleSystemRenderMode.Mesh;
				partRenderer.mesh = App.Configuration.storeConfig.CurrencyTheme.GetParticleMesh();
				part.GetComponent<Renderer>().sharedMaterial = App.Configuration.storeConfig.CurrencyTheme.GetParticleMaterial3D();
				break;
		}
		
		if (affectParticleGravity)
		{
			// Credits, Coins, Chips and GoldChips use coinGravity and Cash uses cashGravity; any
			// other type leaves the gravity modifier as it was.
			switch (App.Configuration.storeConfig.CurrencyTheme.mainCurrencyType)
			{
				case StoreCurrencySprites.Credits:
				case StoreCurrencySprites.Coins:
				case StoreCurrencySprites.Chips:
				case StoreCurrencySprites.GoldChips:
					part.gravityModifier = coinGravity;
					break;
				case StoreCurrencySprites.Cash:
					part.gravityModifier = cashGravity;
					break;
			}
		}
	}
}

[System.Serializable]
public class ObjectTransformPair : SerializableKeyValuePair<Transform, TransformSetting> {}
