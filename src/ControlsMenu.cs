/*
 * Lets the player remap the on-screen piano keys to letter keys. Tapping a key presses it and
 * stops the other keys from reacting while Update waits for typed input. A letter typed next is
 * taken from any other key that held it and given to the pressed key. Escape, CancelInput or going
 * back instead restores the pressed key's old label. Key codes go to ProgressManager in the order
 * of the keys array, and LoadInput reads them back in that same order.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlsMenu : Menu 
{
	public Key[] keys;
	public bool waitingForInput;
	public GameObject menuPiano;
	public Transform text;
	public Transform pianoText;

	//3D stuff
	public Transform corner;
	public Camera cam3d; //NGUI front ortho cam set to zTop


	[System.Serializable]
	public class Key
	{
		/// <summary>
		/// At most one key is pressed at a time, because Piano_Input disconnects every key's events
		/// as soon as one is pressed.
		/// </summary>
		bool pressed;


		public bool IsPressed
		{
			get
			{
				return pressed;
			}
		}

		//keyboard stuff
		public KeyCode keyCode;
		public SpriteText charText;
		public BroadcastCollider BroadcastCollider;
		public Animation animation;
		public Animation blurAnimation;

		public bool EqualsKeyCode(int charNr)
		{
			// A pressed key never matches here, so it keeps its old code until SetKeyCode replaces
			// it.
			if (pressed) return false;

			if ((int)keyCode == charNr) 
			{
				charText.Text = string.Empty;
				keyCode = KeyCode.None;
				return true;
			}
			return false;
		}

		public bool SetKeyCode(int charNr, bool force)
		{
            // Without force, only the pressed key accepts the new code. This picks the target
            // among all keys in Update.
            if (!force && !pressed)
                return false;

			keyCode = (KeyCode)charNr;
            // A typed 'q' (113) becomes KeyCode.Q and shows "Q", because Unity's letter KeyCodes
            // equal the lowercase character codes.
            charText.Text = ((char)charNr).ToString().ToUpper();
            return true;
		}

		public bool Revert( )
		{
			if (!pressed) return false;
			// A key whose code was cleared to None keeps an empty label.
			if (keyCode != KeyCode.None) charText.Text = keyCode.ToString();
			return true;
		}

		//press animations
		static readonly string keyPressAnimation = "Press";
		static readonly string keyBlurOnAnimation = "BlurOn";
		static readonly string keyBlurOffAnimation = "BlurOff";

		public void Press()
		{
			if (pressed) return;
            
			pressed = true;
			charText.Text = string.Empty;

			animation[keyPressAnimation].speed = 1;
			animation.Play(keyPressAnimation);
			blurAnimation.Play(keyBlurOnAnimation);
		}

		public void Release()
		{
			if (!pressed) return;
			pressed = false;
            
			// Playing the press clip at speed -1 runs it backwards, lifting the key back up.
			animation[keyPressAnimation].speed = -1;
			animation.Play(keyPressAnimation);
			blurAnimation.Play(keyBlurOffAnimation);
		}

	}

	void Awake()
	{
		//match NGUI font size to 3D pianoline size
		Vector3 pos = cam3d.WorldToScreenPoint(corner.position);
		pos = Camera.main.ScreenToWorldPoint(pos);

		Vector3 pos2 = text.position;
		pos2.x = pos.x;
		text.position = pos2;

		pos2.y += 5.12f; //for onscreen keyz
		pianoText.position = pos2;

		ConnectKeysEvents();
		LoadInput();
	}

	void ConnectKeysEvents()
	{
		for (int i = 0; i < keys.Length; i++)
		{
			keys[i].BroadcastCollider.Input += Piano_Input;
		}
	}
	
	void DisconnectKeysEvents()
	{
		for (int i = 0; i < keys.Length; i++)
		{
			keys[i].BroadcastCollider.Input -= Piano_Input;
		}
	}

	void Piano_Input(InputPhase inputPhase, BroadcastCollider BroadcastCollider)
	{
		// Only the start of a touch or click counts. Other phases of the same gesture are ignored.
		if (inputPhase != InputPhase.InputBegan) return;

		for (int i = 0; i < keys.Length; i++)
		{
			if (keys[i].BroadcastCollider.Equals(BroadcastCollider))
			{
				DisconnectKeysEvents();
				keys[i].Press();
				waitingForInput = true;
				return;
			}
		}
	}


	public void SaveInput()
	{
		List<int> keyCodes = new List<int>();
		for (int i = 0; i < keys.Length; i++)
		{
			keyCodes.Add((int)keys[i].keyCode);
		}
		ProgressManager.Instance.KeyCodes = keyCodes;
        BonusNote.InitKeyCodes();
	}

	public void LoadInput()
	{
		List<int> keyCodes = ProgressManager.Instance.KeyCodes;
		for (int i = 0; i < keys.Length; i++)
		{
			// Forced, because no key is pressed at load time. The saved list must hold at least
			// keys.Length entries.
			keys[i].SetKeyCode(keyCodes[i], true);
		}
        BonusNote.InitKeyCodes();
	}

	void Update()
	{
		if (!waitingForInput)return;
		
		// Only a single lowercase letter is accepted. Any other single character is ignored, and
		// the menu keeps waiting.
		if (Input.inputString.Length == 1) 
		{
			if (Input.inputString[0] >= 'a' && Input.inputString[0] <= 'z') 
			{
				//valid input received		
				waitingForInput = false;
				
				//give priority to non duplicated buttons
				for (int i = 0; i < keys.Length; i++)
				{
					// Stops at the first other key holding this letter and clears it, so the
					// letter ends up on just one key. For example, if key 5 holds 'q' and key 2 is
					// pressed, key 5 is cleared to None with an empty label, and key 2 then takes
					// 'q'.
					if (keys[i].EqualsKeyCode(Input.inputString[0]))
					{
						break;
					}
				}
				
				
				
				// Finds the pressed key, which is the only one SetKeyCode accepts without force,
				// then releases it and turns key input back on.
				for (int i = 0; i < keys.Length; i++)
				{
					if (keys[i].SetKeyCode(Input.inputString[0], false))
					{
						keys[i].Release();
						ConnectKeysEvents();
						return;
					}
				}
				
				//otherwise canceled
			}
		}
		else if (Input.GetKey(KeyCode.Escape))
		{
			waitingForInput = false;
			for (int i = 0; i < keys.Length; i++)
			{
				if (keys[i].Revert())
				{
					keys[i].Release();
					ConnectKeysEvents();
					return;
				}
			}
		}
	}

	public void CancelInput()
	{
		waitingForInput = false;
		for (int i = 0; i < keys.Length; i++)
		{
			if (keys[i].Revert())
			{
				keys[i].Release();
				ConnectKeysEvents();
				return;
			}
		}
	}



	public override void OnEnable()
	{
		base.OnEnable();
		menuPiano.transform.localScale = Vector3.one * 0.82f;
		text.localScale = Vector3.one;
		Show(menuPiano, 0.05f);
		Show(text.gameObject, 0.1f);
	}

	protected override void GoBack(BaseButton btn)
	{
		// Releases the pressed key and reconnects key events before the codes are saved.
		if (waitingForInput) CancelInput();

		SaveInput();
		base.GoBack(btn);
	}
}
