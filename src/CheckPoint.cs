/*
 * Saves and restores a checkpoint, stored as GameManager's model in checkpoint.dat under the
 * persistent data path, and puts reloading behind a rewarded ad. Reload shows the ad, and
 * UnityRewardPlayer loads the checkpoint only when the ad finished. Loading reloads the current
 * scene, applies the saved model, hides the configured objects and unpauses.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.SceneManagement;

public class CheckPoint : SingletonTemplate<CheckPoint>
{
    // Start is called before the first frame update
    void Start()
    {

    }

    bool rewardPlayer;
    [SerializeField]
    private GameObject[] objectsToDisable;

    // Update is called once per frame
    void Update()
    {

    }

    public void SaveCheckpoint()
    {
        string savePath = System.IO.Path.Combine(Application.persistentDataPath, "checkpoint.dat");
        SaveLoadManager.Save(savePath, GameManager.Instance.SaveModel());
    }

    public void LoadCheckpoint()
    {
        string loadPath = System.IO.Path.Combine(Application.persistentDataPath, "checkpoint.dat");

        // Reloads the active scene by build index, then applies the saved model.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        GameManager.Instance.LoadModel(SaveLoadManager.Load<GameManager.GameModel>(loadPath));
        foreach (GameObject go in objectsToDisable)
        {
            go.SetActive(false);
        }
        GameManager.Instance.UnPause();
        rewardPlayer = false;
    }

    public void Reload()
    {
        UnityAdvertisements.Instance.ShowRewardedAd(UnityRewardPlayer);
    }

    //handle reward player
    public void RewardPlayer(object sender, Reward args)
    {
        // Handler for a Google Mobile Ads reward; it only raises rewardPlayer, which
        // LoadCheckpoint clears.
        rewardPlayer = true;
    }

    public void UnityRewardPlayer(ShowResult result)
    {
        // Skipped or failed ads leave the game as it is.
        if(result == ShowResult.Finished)
        {
            LoadCheckpoint();
        }
    }
}
