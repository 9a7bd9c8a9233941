/*
 * Handles the main menu buttons. Each button starts one transition that waits a second, plays the
 * transition animation until it reaches its "Done" state, fades out and then loads the target
 * scene. The transitioning flag lets only the first press in this scene take effect. Play and
 * Continue also stop the menu music, while the Credits path keeps it playing.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneButtonControl : MonoBehaviour
{
    private IEnumerator coroutine;
    [SerializeField]
    private GameObject fade;
    [SerializeField]
    private LoadingScene loading;

    [SerializeField]
    private GameObject btn_continue;
    [SerializeField]
    private GameObject btn_credits;
    [SerializeField]
    private Animator transitionAnim;
    private bool transitioning;

    private SoundObject mainmenu;

    private void Awake()
    {
        // Continue hides if there is no save.
        string path = Path.Combine(Application.persistentDataPath, "save.dat");
        // This is the save file GameManager reads in the "LoadGame" scene; ResetSave hides the
        // button the same way.
        if (!File.Exists(path))
        {
            btn_continue.SetActive(false);
        }

        //fade all scenes in when player touches play
        fade.SetActive(true);
        fade.GetComponent<Fader>().FadeIn();
        
    }

    private void Start()
    {
        mainmenu = AudioManager.Instance.PlayBGM("mainmenu", 3f);
    }

    #region SceneTransition
    private IEnumerator SceneTransition(string sceneName)
    {
        yield return new WaitForSeconds(1);
        transitionAnim.gameObject.SetActive(true);
        AudioManager.Instance.PlaySFX("ui_select_main");
        // Polls once per frame, so an animator that never enters "Done" keeps the transition
        // waiting.
        while (!transitionAnim.GetCurrentAnimatorStateInfo(0).IsName("Done")) {
            yield return new WaitForEndOfFrame();
        }
        fade.SetActive(true);
        fade.GetComponent<Fader>().FadeOut();

        yield return new WaitForSeconds(fade.GetComponent<Fader>().fadeTime + 0.8f);
        // Play and Continue go through the loading screen; Credits loads directly.
        loading.LoadScene(sceneName);
    }

    private IEnumerator CreditTransition(string sceneName)
    {
        yield return new WaitForSeconds(1);
        transitionAnim.gameObject.SetActive(true);
        AudioManager.Instance.PlaySFX("ui_select_main");
        while (!transitionAnim.GetCurrentAnimatorStateInfo(0).IsName("Done"))
        {
            yield return new WaitForEndOfFrame();
        }
        fade.SetActive(true);
        fade.GetComponent<Fader>().FadeOut();

        yield return new WaitForSeconds(fade.GetComponent<Fader>().fadeTime + 0.8f);
        SceneManager.LoadScene(sceneName);
    }

    #endregion

    public void GoToMainMenu()
    {
        if (transitioning)
            return;
        transitioning = true;
        coroutine = SceneTransition("MainMenu");
        StartCoroutine(coroutine);
    }
    public void GoToCredits()
    {
        if (transitioning)
            return;
        transitioning = true;
        coroutine = CreditTransition("Credits");
        StartCoroutine(coroutine);
    }

    // To be attached to 'Play' Button
    public void GoToGamePlay()
    {
        if (transitioning)
            return;
        AudioManager.Instance.StopBGM(mainmenu, 3);
        transitioning = true;
        // "NewGame" starts fresh, whereas "LoadGame" makes GameManager restore the save.
        coroutine = SceneTransition("NewGame");
        StartCoroutine(coroutine);
    }

    public void GoToContinue()
    {
        if (transitioning)
            return;
        AudioManager.Instance.StopBGM(mainmenu, 3);
        transitioning = true;
        coroutine = SceneTransition("LoadGame");
        StartCoroutine(coroutine);
    }

    public void ResetSave()
    {
        // Clears every PlayerPrefs key, not only save-related ones.
        PlayerPrefs.DeleteAll();
        // File.Delete does not throw when the file is already gone.
        File.Delete(Path.Combine(Application.persistentDataPath, "save.dat"));
        btn_continue.SetActive(false);
    }
}
