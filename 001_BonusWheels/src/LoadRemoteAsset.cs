using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadRemoteAsset : MonoBehaviour
{
    private const string ver_pref_key = "dlc_current_version";

    /// <summary>
    /// Static, so loaded bundles outlive this component; entries are only added or replaced, never
    /// removed.
    /// </summary>
    private static Dictionary<string, AssetBundle> loadedMachines = new Dictionary<string, AssetBundle>();
    private static string fileExtension = ".unity3d";

    [SerializeField]
    private string assetToLoad = "AdamEve";
    [SerializeField]
    private string urlToLoad = "The URL";
    [SerializeField]
    private int assetVersion = 1;

    /// <summary>
    /// True from the start of a real download until the queue is empty. While it is set,
    /// DownloadBundle queues instead of starting, and AssetLoaded skips its cache check.
    /// </summary>
    [SerializeField]
    private bool executing = false;

    /// <summary>
    /// Each request is a dictionary holding "asset" and "assetVersion"; the version is stored as
    /// text and parsed back in Dequeue.
    /// </summary>
    List<Dictionary<string, string>> RequestsQueue = new List<Dictionary<string, string>>();
    #region Singleton
    private static LoadRemoteAsset instance;
    public static LoadRemoteAsset Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject {name = "LoadRemoteAsset GameObject"};
                instance = go.AddComponent<LoadRemoteAsset>();

                // The URL is filled with the resources data path and the DLC version, so each DLC
                // version reads from its own folder; bundle file names are appended to it.
                string newCdnUrl = App.Configuration.appConfig.GetCdnURL() + "{0}/v{1}/";
                instance.urlToLoad = string.Format(newCdnUrl, App.Configuration.appConfig.ResourcesDataPath,
                                       LevelManager.Instance.DLC_Version);
            }

            return instance;
        }

    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // remove cache if DLC version is newer than latest version
        UpdateCurrentVersion();
    }

    // if versions differ, then clean cache
    void UpdateCurrentVersion()
    {
        // A missing preference defaults to the current version, so a first run never clears the
        // cache. A stored 3 with a current 4 clears it; either way the current version is then
        // written.
        int curVersion = PlayerPrefs.GetInt(ver_pref_key, LevelManager.Instance.DLC_Version);
        if (curVersion < LevelManager.Instance.DLC_Version)
        {
            Caching.CleanCache();
        }
        PlayerPrefs.SetInt(ver_pref_key, LevelManager.Instance.DLC_Version);
        PlayerPrefs.Save();
    }

    #endregion

    /// <summary>
    /// The assetToLoad and assetVersion fields carry the request into Execute, which is why a busy
    /// loader must queue instead of overwriting them.
    /// </summary>
    public void DownloadBundle(string bundleName, int bundleVersion)
    {
        if (executing)
        {
            EnqueueRequest(bundleName, bundleVersion);
        }
        else
        {
            assetToLoad = bundleName;
            assetVersion = bundleVersion;
            StartCoroutine(Execute());
        }
    }

    /// <summary>
    /// Returns machines that has been already loaded.
    /// To check whether machine has been loaded, check for null.
    /// </summary>
    /// <param name="bundleName">Bundle name</param>
    /// <returns>Loaded machine bundle, unless machine has not been loaded</returns>
    public AssetBundle GetBundle(string bundleName)
    {
        if (loadedMachines.ContainsKey(bundleName)) return loadedMachines[bundleName];
        return null;
    }

    /// <summary>
    /// A version below zero skips the cache check, so a bundle that is not yet loaded then reports
    /// false. For a cached version the bundle is opened on the spot, or by LoadFromCache once a
    /// request still running is done, and the method reports true unless the request already shows
    /// an error.
    /// </summary>
    public bool AssetLoaded(string bundleName, int version = -1)
    {
        if (loadedMachines.ContainsKey(bundleName))
        {
            return true;
        }

        if (executing)
        {
            return false;
        }

        if (version >= 0 && Caching.IsVersionCached(urlToLoad + bundleName.ToLower() + fileExtension, version))
        {
            WWW loadingClass = WWW.LoadFromCacheOrDownload(urlToLoad + bundleName.ToLower() + fileExtension, version);
            if (loadingClass != null)
            {
                if (loadingClass.error != null)
                {
                    loadingClass.Dispose();
                    return false;
                }

                //Add the machine to the list of machine loaded
                if (!loadedMachines.ContainsKey(bundleName))
                {
                    if (loadingClass.isDone)
                    {
                        loadedMachines.Add(bundleName, loadingClass.assetBundle);
                    }
                    else
                    {
                        StartCoroutine(LoadFromCache(urlToLoad + bundleName.ToLower() + fileExtension, bundleName, version));
                    }
                }
                loadingClass.Dispose();
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Waits for the request, stores its bundle under bundleName (replacing any earlier entry), and
    /// disposes the request.
    /// </summary>
    IEnumerator LoadFromCache(string fullPath, string bundleName, int bundleVersion)
    {
        var loadingClass = WWW.LoadFromCacheOrDownload(fullPath, bundleVersion);
        yield return loadingClass;
        if (loadingClass.isDone)
        {
            loadedMachines[bundleName] = loadingClass.assetBundle;
        }
        loadingClass.Dispose();
    }

    #region Queue
    /// <summary>
    /// Duplicates are dropped by name alone, so a later request for the same bundle with another
    /// version keeps the first version.
    /// </summary>
    void EnqueueRequest(string assetToLoad, int assetVersion)
    {
        if (AlreadyQueued(assetToLoad))
        {
            return;
        }
        RequestsQueue.Add(new Dictionary<string, string>() { { "asset", assetToLoad }, { "assetVersion", assetVersion.ToString() } });
    }

    bool AlreadyQueued(string assetToLoad)
    {
        foreach (Dictionary<string, string> req in RequestsQueue)
        {
            if (req["asset"] == assetToLoad)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Reads the version into a local before anything yields. An already loaded bundle only
    /// triggers the downloaded notice and leaves executing untouched. Otherwise progress is posted
    /// every frame until done. An error records dlc_error in PlayerPrefs, posts the error and shows
    /// the no-connection popup; success adds the bundle if new and notifies. Cleanup and Dequeue
    /// always follow, in that order, because Dequeue refills the fields that Cleanup clears.
    /// </summary>
    IEnumerator Execute()
    {
        int desiredVersion = this.assetVersion;

        if (loadedMachines.ContainsKey(assetToLoad))
        {
            NotifyAssetDownloaded();
        }
        else
        {
            executing = true;

            WWW loadingClass = WWW.LoadFromCacheOrDownload(urlToLoad + assetToLoad.ToLower() + fileExtension, desiredVersion);
            while (!loadingClass.isDone)
            {
                //send notification so DownloadingScreen can pick up and update UI
                Hashtable data = new Hashtable();
                data.Add("machineName", assetToLoad);
                data.Add("progress", loadingClass.progress);
                NotificationCenter.DefaultCenter.PostNotification(this, "AssetLoadingProgress", data);
                yield return null;
            }
            if (loadingClass.error != null)
            {
                Debug.LogWarning("LoadRemoteAssets :: Error loading: " + assetToLoad + ": " + loadingClass.error);
                PlayerPrefs.SetString("dlc_error", assetToLoad + ": " + loadingClass.error);

                //send notification so DownloadingScreen can pick up and update UI
                Hashtable data = new Hashtable();
                data.Add("machineName", assetToLoad);
                data.Add("error", loadingClass.error);
                NotificationCenter.DefaultCenter.PostNotification(this, "AssetLoadingProgress", data);

                NoConnectionPopup.ShowPopup("machine:" + assetToLoad,
                    Localization.Localize("no_internet", "No Internet Connection"));
            }
            else
            {
                //Add the machine to the list of machine loaded
                if (!loadedMachines.ContainsKey(assetToLoad))
                {
                    loadedMachines.Add(assetToLoad, loadingClass.assetBundle);
                    //send notification so DownloadingScreen can pick up and update UI
                    Hashtable data = new Hashtable();
                    data.Add("machineName", assetToLoad);
                    data.Add("completed", "and added");
                    NotificationCenter.DefaultCenter.PostNotification(this, "AssetLoadingProgress", data);
                }

                // Reached whether or not the bundle was new, so listeners hear of a ready bundle
                // even when another path had already stored it.
                NotifyAssetDownloaded();
            }
            loadingClass.Dispose();
        }

        Cleanup();
        Dequeue();
    }

    /// <summary>
    /// An empty string means the bundle is not loaded; null from the other overload means it is
    /// loaded but has no DLC_Info text asset.
    /// </summary>
    public string GetMetaInfo(string machineName)
    {
        if (!loadedMachines.ContainsKey(machineName))
        {
            return string.Empty;
        }
        return GetMetaInfo(loadedMachines[machineName]);
    }

    public string GetMetaInfo(AssetBundle bundle)
    {
        TextAsset data = bundle.LoadAsset("DLC_Info") as TextAsset;
        if (data != null)
            return data.text;

        return null;
    }

    private void NotifyAssetDownloaded()
    {
        // Reads assetToLoad, so it must run before Cleanup clears it.
        if (MachineStateManager_03.Instance != null)
        {
            MachineStateManager_03.Instance.NotifyMachineDownloaded(assetToLoad);
        }
    }

    private void Cleanup()
    {
        assetVersion = 0;
        assetToLoad = null;
    }

    private void Dequeue()
    {
        // The next Execute starts while executing is still true, so queued work keeps running
        // without DownloadBundle starting a parallel download.
        if (RequestsQueue.Count > 0)
        {
            Dictionary<string, string> req = RequestsQueue[0];
            RequestsQueue.RemoveAt(0);
            assetToLoad = req["asset"];
            assetVersion = int.Parse(req["assetVersion"]);
            StartCoroutine(Execute());
        }
        else
        {
            executing = false;
        }
    }
}
