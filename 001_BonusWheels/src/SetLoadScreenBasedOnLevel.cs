/*
 * On enable, sets the attached texture to the current level's load screen. Bundled levels use
 * their own texture; download-only levels load a texture named after the level with an _LS suffix
 * from the level's downloaded bundle.
 */
using UnityEngine;

public class SetLoadScreenBasedOnLevel : MonoBehaviour {

    public void OnEnable()
    {
        UITexture uitexture = gameObject.GetComponent<UITexture>();

        if (uitexture != null)
        {
            Texture t = null;
            if (LevelManager.CurrentLevel.downloadOnly == false)
            {
                t = LevelManager.CurrentLevel.loadScreen;
            }
            else
            {
                string machineName = LevelManager.CurrentLevel.levelName + "_LS";
                t = LevelAtlasLoader.Instance.LoadTextureFromBundle(LevelManager.currentLevelName, machineName, isDownloadable: LevelManager.CurrentLevel.downloadOnly);
            }

            // Unity object comparison treats a missing or destroyed texture as false, so the
            // TransitionUI fallback is used when it has one.
            if (t == false)
            {
                // If the texture is not found in the LevelManager or the downloaded atlas try to fallback to the streaming asset default
                if (MonoSingleton<TransitionUI>.Instance.fallbackLoadScreen)
                {
                    t = MonoSingleton<TransitionUI>.Instance.fallbackLoadScreen;
                }
            }

            if (t != null)
            {
                uitexture.mainTexture = t;
            }
            else
            {
                // With neither a level texture nor a fallback, the texture is left as it was and
                // only a log line is written.
                Debug.Log(LevelManager.CurrentLevel.levelName + "_LS was not loaded, and no fallback texture defined in TransitionUI");
            }
        }
    }
}
