/*
 * Plays a movie as a chain of takes. Only the current take's root is active, except during a
 * blend, when the next take plays underneath while the current take's materials fade out. Each
 * take's TakeEventReceiver calls OnBeginBlend, OnUpdateBlend and OnTakeEnded, which advance
 * currentTake and add to globalTime, the movie position used to seek the music. Subtitles follow
 * the music's playback time. Passing the last take fades out, deactivates everything and, with
 * autoStart, moves to the next stage; otherwise a caller waits on Done.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutsceneController : MonoBehaviour
{
    private bool subsEnabled;

    public Take[] takes;
    public int startTake;
    public string subtitleFileName;
    public Subtitles subtitles;
    
    /// <summary>
    /// -1 means no movie is playing; Update then only listens for F1.
    /// </summary>
    [System.NonSerialized]
    public int currentTake = -1;
    [System.NonSerialized]
    public float globalTime;

    public bool autoStart = true;
    private AudioSource musicAudio;

    //UI
    public bool enableMovieUI = true;
    public float blendMargin = 0.2f;
    public bool subtitlesVisible = true;
    protected int movieUIMode;

    /// <summary>
    /// Progress, language and subtitles are set up here so they are ready before Start or a loader
    /// plays the movie.
    /// </summary>
    void Awake() {
        ProgressManager.Instance.Initialize();
        ProgressManager.Instance.AutoHideInterval = 2f;

        Localization.Instance.ChangeLanguage(ProgressManager.Instance.LanguageID);

        if (subtitles != null) subtitles.Initialize();
    }

	// Use this for initialization
	void Start ()
    {
        SetupTakeCameras();
        DuplicateMaterials();

        // takes must not be empty, or this index is -1 and throws.
        takes[takes.Length - 1].lastTake = true;
        
        DeactivateAll();
        if (autoStart) PlayMovie();
    }

    private void SetupTakeCameras() {
        for (int i = 0; i < takes.Length; i++)
            SetupTakeCamera(takes[i].cam);
    }

    /// <summary>
    /// Letterboxes cameras narrower than 16:9. Example: a 4:3 aspect (1.333) scales the rect height
    /// by 1.333/1.778 = 0.75 and sets y to 0.125, which centres the band.
    /// </summary>
    private void SetupTakeCamera(Camera cam) {
        //keep 16:9
        if (cam.aspect < 16.0f / 9.0f) {
            float currentAspect = cam.aspect;
            float targetAspect = 16.0f / 9.0f;
            Rect rect = cam.rect;
            rect.height = rect.height * (currentAspect / targetAspect);
            rect.y = 0.5f * (1.0f - rect.height);
            cam.rect = rect;
        }
    }

    private void DuplicateMaterials() {
        for (int i = 0; i < takes.Length; i++)
            DuplicateTakeMaterials(takes[i]);

        if (!autoStart)
            TextureLoader.Instance.EndTextureLoading();
    }

    /// <summary>
    /// Gives the take its own copies of its listed materials and points every renderer under its
    /// root at them, so fading one take's alpha leaves the source materials and other takes
    /// untouched. Renderer materials not in the list keep the original, and take.materials ends up
    /// holding only the copies.
    /// </summary>
    private void DuplicateTakeMaterials(Take take) {
        Dictionary<Material, Material> dict = new Dictionary<Material, Material>();
        List<Material> mats = new List<Material>();
        
        for (int i = 0; i < take.materials.Length; i++) {
            // A material listed twice makes dict.Add throw.
            Material newMat = new Material(take.materials[i]);
            mats.Add(newMat);
            dict.Add(take.materials[i], newMat);
        }

        Renderer[] renderers = take.root.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renderers.Length; i++) {
            Material[] rendererMaterials = renderers[i].sharedMaterials;
            
            for (int j = 0; j < rendererMaterials.Length; j++) {
                Material m = null;
                if (dict.TryGetValue(rendererMaterials[j], out m))
                    rendererMaterials[j] = m;
                else if (DebuggerLog.Cutscene)
                    Debug.Log("Mat not found", renderers[i]);
            }

            renderers[i].materials = rendererMaterials;
        }

        take.materials = mats.ToArray();

        // Without autoStart, textures are loaded into the copied materials through TextureLoader.
        if (!autoStart) {
            foreach (var m in mats)
                TextureLoader.Instance.LoadTextureIntoMaterial(m);
        }
    }

    public void PlayMovie() {
        if (enableMovieUI) {
            if (Application.systemLanguage == SystemLanguage.English) movieUIMode = 0;
            else movieUIMode = 1;
        }
        else {
            movieUIMode = -1;
        }
        movieUIMode = 0;
        musicAudio = GetComponent<AudioSource>();
        musicAudio.Play();
        globalTime = 0f;
        // Starts one before startTake because NextTake increments before activating.
        currentTake = startTake - 1;
        if (subtitles != null) {
            subsEnabled = subtitles.LoadSubtitle(subtitleFileName);
            subtitles.SetSubtitlesVisible(ProgressManager.Instance.SubtitlesVisible);
        }
        NextTake();        
        ProgressManager.Instance.FadeIn(onFadeFin, ProgressManager.FAST_FADE);

    }
    private void onFadeFin(){
        
    }

    private void DeactivateAll()
    {
        for (int i = 0; i < takes.Length; i++)
            takes[i].root.SetActive(false);
    }

    /// <summary>
    /// Resets the take's materials to opaque white, which undoes any fade left from an earlier
    /// blend.
    /// </summary>
    private void Activate(int take)
    {
        if (DebuggerLog.Cutscene) Debug.Log("Activate " + take);
        takes[take].root.SetActive(true);
        for (int i = 0; i < takes[take].materials.Length; i++) {
            takes[take].materials[i].color = Color.white;
        }
    }

    private void Deactivate(int take)
    {
        takes[take].root.SetActive(false);
    }

    /// <summary>
    /// Manual advance used by PlayMovie and the Tab key. Leaving a take adds its receiver length
    /// less 0.2 s to globalTime and seeks the music there; for example, a length of 5.2 moves
    /// globalTime on by 5.0. Going past the last take restarts the music from 0, calls EndMovie and
    /// reactivates take 0.
    /// </summary>
    public void NextTake()
    {
        if (currentTake >= 0) {
            globalTime += takes[currentTake].receiver.length - TakeEventReceiver.BLEND_LENGTH;
            Deactivate(currentTake);
            musicAudio.time = globalTime;
        }
        currentTake++;
        if (currentTake == takes.Length) {
            musicAudio.Stop();
            musicAudio.Play();
            globalTime = 0f;
            currentTake = 0;
            EndMovie();
        }

        Activate(currentTake);
        takes[currentTake].animatorObject.Play(takes[currentTake].animationHash);
    }

    /// <summary>
    /// Marks cutscenes as watched and starts the final fade, but only if that fade has not begun
    /// yet.
    /// </summary>
    void EndMovie() {
        if (!_finalFadeStarted) {
            ProgressManager.Instance.AnyCutsceneWatched = true;
            ProgressManager.Instance.AnyCutsceneWatchedEver = true;
            OnFinalFade();
        }
    }

	void Update () {
        if (currentTake < 0) {
            if (Input.GetKeyDown(KeyCode.F1)) PlayMovie();
            return;
        }
        
        totalTime += Time.deltaTime;

        // Subtitles follow the music time, so the seeks in NextTake move them along too.
        if (subsEnabled) {
            subtitles.UpdateSubtitle(musicAudio.time);
        }

        if (Input.GetKeyDown(KeyCode.Tab)) {
            if (DebuggerLog.Cutscene) Debug.Log("TAKE LEN: " + takes[currentTake].receiver.length);
            // Tab skips only takes whose receiver reports a positive length.
            if (takes[currentTake].receiver.length > 0)
                NextTake();
        }
    }

    bool wantTakeEnd = false;
    /// <summary>
    /// Called when a take finishes; makes the blended-in take current through _NextTake.
    /// </summary>
    public void OnTakeEnded(TakeEventReceiver takeEventReceiver)
    {
        if (DebuggerLog.Cutscene) Debug.Log("TAKE ENDED " + takeEventReceiver.transform.parent.name);
        wantTakeEnd = true;
        _NextTake();
        wantTakeEnd = false;
    }

    /// <summary>
    /// Plays the next take under the current one. The current camera gets depth 1 so it draws over
    /// the next camera at -1, and the current alphas are recorded for OnUpdateBlend to scale. A
    /// next index that wraps to 0 means the movie is ending, so nothing is activated.
    /// </summary>
    public void OnBeginBlend(TakeEventReceiver takeEventReceiver, float lastlen) {
        if (DebuggerLog.Cutscene) Debug.Log("BLEND BEGIN");
        nextTake = (currentTake + 1) % takes.Length;
        if (nextTake == 0) {
            EndMovie();
            return;
        }
        Activate(nextTake);
        lastStateLen = lastlen;
        takes[nextTake].animatorObject.Play(takes[nextTake].animationName);
        takes[currentTake].cam.depth = 1;
        takes[nextTake].cam.depth = -1;

        alfaValues = new List<float>(takes[currentTake].materials.Length);
        for (int i = 0; i < takes[currentTake].materials.Length; i++) {
            alfaValues.Add(takes[currentTake].materials[i].color.a);
        }
    }
    int nextTake;
    float lastStateLen;
    List<float> alfaValues = new List<float>();
    /// <summary>
    /// blend runs from 0 to 1, and each alpha becomes its recorded value times (1 - blend); for
    /// example, 0.8 at blend 0.25 gives 0.6. A missing or mismatched record skips the frame with a
    /// warning.
    /// </summary>
    public void OnUpdateBlend(TakeEventReceiver takeEventReceiver, float blend) {

        float value = (1.0f - blend);
        if (alfaValues == null || alfaValues.Count != takes[currentTake].materials.Length) {
            Debug.LogWarning("Invalid alfa values");
            return;
        }

        for (int i = 0; i < takes[currentTake].materials.Length; i++) {            
            Color c = takes[currentTake].materials[i].color;
            c.a = alfaValues[i] * value;
            takes[currentTake].materials[i].color = c;
        }       
    }

    public void BlendFinished() {
        if (DebuggerLog.Cutscene) Debug.Log("BLEND FINSIHED");
    }

    /// <summary>
    /// Hides the old take, makes nextTake current at full opacity and adds the length stored at
    /// blend start less the 0.2 s blend to globalTime, as NextTake does, since the next take began
    /// with the blend. Wrapping to take 0 resets both timers.
    /// </summary>
    void _NextTake() {
            Deactivate(currentTake);
            currentTake = nextTake;
            for (int i = 0; i < takes[currentTake].materials.Length; i++) {
                takes[currentTake].materials[i].color = Color.white;
            }
            
            globalTime += lastStateLen - TakeEventReceiver.BLEND_LENGTH;
            if (DebuggerLog.Cutscene) {
                Debug.Log("TOTAL " + totalTime + ", GLOBAL " + globalTime);
                Debug.Log("DIFF " + (globalTime - totalTime) + " SND " + (globalTime - musicAudio.time));
            }
        if (currentTake == 0) {
            globalTime = 0;
            totalTime = 0;
        }
    }

    /// <summary>
    /// Sum of frame times since playback, compared with globalTime only in debug logs.
    /// </summary>
    private float totalTime = 0;

    private bool _finalFadeStarted = false;
    /// <summary>
    /// Guarded so that skip, a blend wrap and a NextTake wrap together start the fade-out only
    /// once.
    /// </summary>
    private void OnFinalFade() {
        if (_finalFadeStarted) return;
        _finalFadeStarted = true;

        ProgressManager.Instance.FadeOut(onFinalFadeFin, ProgressManager.FAST_FADE);
    }
    private void onFinalFadeFin() {
        OnCutsceneEnded();
    }

    private bool done = false;
    public bool Done {get { return done; } }
    /// <summary>
    /// Disables trace input, hides the takes, the controller and the subtitles, and raises Done.
    /// With autoStart it also advances the level stage itself.
    /// </summary>
    private void OnCutsceneEnded() {
        if (!TraceCollider.Instance.IsDisabled()) TraceCollider.Instance.DisableInput();
        done = true;        
        DeactivateAll();        
        gameObject.SetActive(false);
        if (subtitles != null) subtitles.gameObject.SetActive(false);

        if (autoStart) {
            ProgressManager.Instance.SetLevelStageAfterCutscene();
            ProgressManager.Instance.LoadNextStage();
        }
    }

    void LateUpdate() {
        if (wantTakeEnd) {
            _NextTake();
            wantTakeEnd = false;
        }
    }

    public void DestroyTakes() {
        for (int i = 0; i < takes.Length; i++)
            Destroy(takes[i].root);
    }

    /// <summary>
    /// Skipping jumps straight to the final fade; the takes keep playing until it completes.
    /// </summary>
    public void Skip() {
        OnFinalFade();
    }
}
