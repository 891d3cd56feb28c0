/*
 * Turns keyboard presses, polled each frame, and collider input events into press and release
 * calls on per-key objects. Each key keeps a queue of notes and works on the first one. Whether a
 * press catches something decides between raising KeyPressedCorrectly and playing a wrong sound,
 * resetting the multiplier and raising KeyPressedIncorrectly. Start must run Initialize before
 * FillNoteStaticFields, because that hands the static instance and key colliders to note classes
 * through static fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class Piano : MonoBehaviour
{
    private static Piano instance = null;       // only one instance of piano allowed
    private bool initialized;

    public static Piano Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The first caller becomes the static instance; any later Piano returns early and stays
    /// uninitialized.
    /// </summary>
    public void Initialize()
    {
        if (initialized) return;
        if (Instance != null) return;
        instance = this;
        if (instance != null)
        {
            initialized = true;
        }
	}

    public static SoundEffects soundEffectsInstance;
    public static ScoreEmitter scoreEmitterInstance;
    public static NoteEmitter noteEmitterInstance;
    public static Animate animateInstance;

    public delegate void KeyPressedCorrectlyEventHandler();
    public static event KeyPressedCorrectlyEventHandler KeyPressedCorrectly;
    public delegate void KeyPressedIncorrectlyEventHandler();
    public static event KeyPressedIncorrectlyEventHandler KeyPressedIncorrectly;

    [System.Serializable]
    public class Key
    {
        public int id;
        public int keyNr;
        public KeyCode keyCode;
        public BroadcastCollider brodcastCollider;
        public Animation animation;
        public MeshRenderer mesh;
        public SpriteText letter;

        private bool pressed = false;
        private bool eventOn = false;

        /// <summary>
        /// Notes queued for this key; index 0 is the note that Press, Release and MarkRelease act
        /// on.
        /// </summary>
        private List<Note> notes = new List<Note>();
        private static readonly string keyPressAnimation = "Press";

        public void AddNote(Note note)
        {
            if (notes.Contains(note))
            {
                Debug.LogWarning("Piano key duplicated");
            }
            else
            {
                notes.Add(note);
            }
        }

        public bool RemoveNote(Note note)
        {
            if (notes.Contains(note))
            {
                notes.Remove(note);

                return true;
            }

            return false;
        }

        public bool IsPressed
        {
            get { return pressed; }
        }

        /// <summary>
        /// Returns true when the press counts as correct. The shake animation starts before the
        /// note logic; its flag is true only for a first note that is long or combo.
        /// </summary>
        public bool Press()
        {
            pressed = true;

            animation[keyPressAnimation].speed = 1f;
            animation.Play(keyPressAnimation);

            if (notes.Count > 0)
            {
                if (notes[0] is LongNote || notes[0] is ComboNote)
                {
                    noteEmitterInstance.PlayPathShakeAnimation(keyNr, true);
                }
                else
                {
                    noteEmitterInstance.PlayPathShakeAnimation(keyNr, false);
                }  
            }
            else if (SlideNote.Moving)
            {
                noteEmitterInstance.PlayPathShakeAnimation(keyNr, false);
            }

            // With no event on, the result is whatever the first note's Catch returns after it
            // learns which key pressed it.
            if (notes.Count > 0 && !eventOn)
            {
                notes[0].SetPressedKey(keyNr);
                if (notes[0].Catch())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (notes.Count > 0 && eventOn)
            {
                // With an event on, the Catch result is ignored, the event is switched off, and
                // the press always counts.
                notes[0].Catch();
                SwitchEventOff();
                return true;                    
            }
            else if (notes.Count > 0 && SlideNote.Moving)
            {
                notes[0].Catch();
                return true;
            }
            else if (SlideNote.Moving)
            {
                // With an empty queue, a moving slide note still makes the press count, and an
                // active event is consumed as a hit.
                return true;
            }
            else if (eventOn)
            {
                SwitchEventOff();
                return true;
            }

            // Reached only with no queued note, no moving slide note and no event, so the press is
            // a miss.
            noteEmitterInstance.PlayPathShakeAnimation(keyNr, false);

            return false;          
        }

        /// <summary>
        /// Playing "Press" at speed -1 runs the animation backwards to lift the key. A combo note
        /// at the front stays queued; any other first note is released and dropped, but only if the
        /// key was pressed.
        /// </summary>
        public void Release()
        {
            animation[keyPressAnimation].speed = -1f;
            animation.Play(keyPressAnimation);

            if (pressed)
            {
                if (notes.Count > 0)
                {
                    if (!(notes[0] is ComboNote))
                    {
                        notes[0].Release();
                        RemoveNote(notes[0]);
                    }
                }
            }

            pressed = false;
        }

        /// <summary>
        /// Unlike Release, this plays no animation and drops the first note whatever its type.
        /// </summary>
        public void MarkRelease()
        {
            pressed = false;
            if (notes.Count > 0)
            {
                RemoveNote(notes[0]);
                noteEmitterInstance.StopPathShakeAnimation(keyNr);
            }
        }

        /// <summary>
        /// On and off must alternate; a repeated call throws. The key mesh stays hidden while an
        /// event is on.
        /// </summary>
        public void SwitchEventOn()
        {
            if (eventOn) throw new UnityException("Piano.Key.eventOn");
            
            eventOn = true;
            mesh.enabled = false;
        }

        public void SwitchEventOff()
        {
            if (!eventOn) throw new UnityException("!Piano.Key.eventOn");

            eventOn = false;            
            mesh.enabled = true;
        }

        public bool EventOn
        {
            get { return eventOn; }
        }
    }

    public Key[] keys;


    // Use this for initialization
    private void Awake()
    {
        // The events are static and outlive a Piano, so handlers from earlier subscribers are
        // cleared here.
        KeyPressedCorrectly = null;
        KeyPressedIncorrectly = null;
    }

    void Start()
    {
        Initialize();
        // AddKeys also gives each key its array index as keyNr, which later calls use.
        AddKeys();
        FillNoteStaticFields();

        animateInstance = Animate.Instance;

        AssignKeyCodeToPianoKey();
        ConnectChars(true);
    }

    void AssignKeyCodeToPianoKey()
    {
        // The list needs at least keys.Length entries, and entry i goes to key i. The label is the
        // value cast to a char, so 97 gives "a", shown as "A".
        List<int> keyCodes = ProgressManager.Instance.KeyCodes;

        for (int i = 0; i < keys.Length; i++)
        {
            keys[i].keyCode = (KeyCode)(keyCodes[i]);
            keys[i].letter.Text = ((char)keyCodes[i]).ToString().ToUpper();
        }
    }

    void ConnectChars(bool state = true)
    {
        for (int k = 0; k < keys.Length; k++)
        {
            keys[k].letter.gameObject.SetActive(state);
        }
    }

    void FillNoteStaticFields()
    {
        Note.pianoInstance = instance;
        
        // Both maps are rebuilt on every Start; Add throws if two keys share one collider.
        SlideNote.pianoKeysBrodcastColliderDict = new Dictionary<BroadcastCollider, int>();
        SlideNote.pianoKeysPositionDict = new Dictionary<BroadcastCollider, Vector3>();
        for (int i = 0; i < keys.Length; i++)
        {
            SlideNote.pianoKeysBrodcastColliderDict.Add(keys[i].brodcastCollider, i);
            SlideNote.pianoKeysPositionDict.Add(keys[i].brodcastCollider, keys[i].brodcastCollider.transform.position);
        }
    }

    void AddKeys()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i].brodcastCollider.Input += Piano_Input;
            keys[i].keyNr = i;
        }
    }

    /// <summary>
    /// Looks up the key by its collider and handles only the first match; input from an unknown
    /// collider is ignored.
    /// </summary>
    private void Piano_Input(InputPhase inputPhase, BroadcastCollider brodcastCollider)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i].brodcastCollider.Equals(brodcastCollider))
            {
                Piano_Action(inputPhase, i);
                break;
            }
        }
    }

    /// <summary>
    /// Presses are ignored outside the Game state. Releases always stop the shake and call Release,
    /// even outside that state.
    /// </summary>
    public void Piano_Action(InputPhase inputPhase, int keyNr)
    {
        switch (inputPhase)
        {
            case InputPhase.InputBegan:
            case InputPhase.InputFocusOn:
                if (NoteEmitter.gameUIInstance.gameState != GameState.Game) return;
                if (keys[keyNr].Press())
                {
                    if (KeyPressedCorrectly != null) KeyPressedCorrectly();
                }
                else
                {
                    soundEffectsInstance.PlayFakeSound(keyNr);
                    scoreEmitterInstance.ResetMultiplier();
                    if (KeyPressedIncorrectly != null) KeyPressedIncorrectly();
                }
                break;
            case InputPhase.InputEnded:
            case InputPhase.InputFocusOff:
                noteEmitterInstance.StopPathShakeAnimation(keyNr);
                keys[keyNr].Release();
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            // A key already held, for example by touch, is not pressed again.
            if (Input.GetKeyDown(keys[i].keyCode) && !keys[i].IsPressed)
            {                
                // Outside play the press is skipped; the other keys are still checked.
                if (NoteEmitter.gameUIInstance.gameState != GameState.Game) continue;
                if (keys[i].Press())
                {
                    if (KeyPressedCorrectly != null) KeyPressedCorrectly();
                }
                else
                {
                    soundEffectsInstance.PlayFakeSound(i);
                    scoreEmitterInstance.ResetMultiplier();
                    if (KeyPressedIncorrectly != null) KeyPressedIncorrectly();
                }
            }
            else if (Input.GetKeyUp(keys[i].keyCode))
            {
                noteEmitterInstance.StopPathShakeAnimation(i);
                keys[i].Release();
            }
        }
    }
}
