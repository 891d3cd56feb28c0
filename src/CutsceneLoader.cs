/*
 * Runs a cutscene over a live level in one coroutine. It switches off the level's cameras,
 * destroys the whole hierarchy holding the SpecialCamera object, hides the scene, 3D graphics and
 * GUI, and loads the cutscene scene additively. It then calls PlayMovie and waits for the
 * controller's Done. Afterwards it destroys the takes, subtitles and controller, and restores the
 * hidden objects, the listener and the cameras. Done becomes true only after all of this.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CutsceneLoader : MonoBehaviour {
    void Start() {

    }

    void Update() {
    }

    public void LoadMovie() {
        StartCoroutine(LoadMovieCoroutine());
    }

    bool done = false;
    public bool Done { get { return done; } }
    private IEnumerator LoadMovieCoroutine() {
        done = false;

        //disable all active cameras
        List<Camera> cams = new List<Camera>(Camera.allCameras);
        GameObject specialCam = GameObject.FindGameObjectWithTag("SpecialCamera");
        for (int i = 0; i < cams.Count; i++) {
            // Cameras that are already off or carry the Loading, CleanCamera or MovieUI tag are
            // dropped from the list, so only cameras switched off here are re-enabled later.
            if (cams[i] == specialCam || cams[i].enabled == false || cams[i].CompareTag("Loading") || cams[i].CompareTag("CleanCamera") || cams[i].CompareTag("MovieUI")) {
                cams.RemoveAt(i);
                i--;
                continue;
            }
            cams[i].enabled = false; //disable other cameras
        }

        // Found before the cutscene scene loads; it is disabled while the movie plays and enabled
        // again afterwards.
        AudioListener al = FindObjectOfType<AudioListener>();

        Transform tr = specialCam.transform;
        Transform trParent = tr.parent;
        // Walks to the top of the hierarchy so that the destroy removes the special camera's whole
        // root.
        while (trParent != null) //destroy all parents
        {
            tr = trParent;
            trParent = tr.parent;
        }
        specialCam = null;
        DestroyImmediate(tr.gameObject);

        GameObject sceneObj = FindObjectOfType<Scene>().gameObject;
        GameObject g3d = GameObject.Find("Graphics3D");
        GameObject gui = GameGUI.Instance.gameObject;
        sceneObj.SetActive(false);
        g3d.SetActive(false);
        gui.SetActive(false);

        ProgressManager.Instance.ShowLoadingIndicator();

        yield return Resources.UnloadUnusedAssets();

        // The stage is set first because the scene name to load is read from ProgressManager.
        ProgressManager.Instance.SetLevelStage(LevelStage.Finisher);
        if (DebuggerLog.Cutscene) Debug.Log("...LOADING " + ProgressManager.Instance.GetSceneName());
        
        yield return Application.LoadLevelAdditiveAsync(ProgressManager.Instance.GetSceneName());
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
        yield return new WaitForSeconds(0.2f);

        al.enabled = false;
        ProgressManager.Instance.HideLoadingIndicator();
        // Waits one frame before looking up the loaded scene's controller.
        yield return 0;
        if (DebuggerLog.Cutscene)
            Debug.Log("PLAY MOVIE");

        CutsceneController ctrl = FindObjectOfType<CutsceneController>();
        ctrl.PlayMovie();
        while (!ctrl.Done) yield return 0;

        if (DebuggerLog.Cutscene)
            Debug.Log("END MOVIE");
        ctrl.DestroyTakes();
        if (ctrl.subtitles != null) {
            DestroyImmediate(ctrl.subtitles.gameObject);
            if (DebuggerLog.Cutscene)
                Debug.LogWarning("SUBS DESTROYED");
        }
        else if (DebuggerLog.Cutscene)
            Debug.LogWarning("SUBS ARE NULL");
        Destroy(ctrl);

        // One frame passes after the destroys before the level is shown again.
        yield return 0;

        sceneObj.SetActive(true);
        g3d.SetActive(true);
        gui.SetActive(true);

        al.enabled = true;

        for (int i = 0; i < cams.Count; i++) {
            if (cams[i]) //camera may be destroyed when loading new scene
                cams[i].enabled = true;
        }

        done = true;
    }
}
