/*
 * Creates the player profile UI once: Awake instantiates the prefab from Resources, parents it
 * under this singleton, and keeps both alive across scene loads.
 */
using UnityEngine;

public class PlayerProfileOnDemand : MonoSingletonSelfGenerating<PlayerProfileOnDemand> 
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        var resource = (Resources.Load("prefabs/UIRoot_2D_PlayerProfile"));
        GameObject playerProfilePanels = Instantiate(resource) as GameObject;
        playerProfilePanels.name = "Player Profile (instanced)";
        playerProfilePanels.transform.parent = transform;
        DontDestroyOnLoad(playerProfilePanels);
    }
}
