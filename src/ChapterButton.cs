/*
 * Shows a chapter tile that can be locked behind a cover. Clicking it records its level for the
 * difficulty menu, hides the parent chapter list and opens that menu.
 */
using UnityEngine;

public class ChapterButton : PushButton {

    public Level Level;
    public GameObject UnlockCover;
    public GameObject difficultyMenu;


    public BroadcastCollider Broadcast
    {
        // Looks up the BroadcastCollider on first access and reuses it afterwards.
        get
        {
            if (bcoll == null)
                bcoll = GetComponent<BroadcastCollider>();
            return bcoll;
        }
    }
    public bool Unlocked
    {
        set
        {
            // A locked tile shows its cover and turns off its collider, so it cannot be clicked.
            if (value)
            {
                UnlockCover.SetActive(false);
                Broadcast.collider.enabled = true;
            }
            else
            {
                UnlockCover.SetActive(true);
                Broadcast.collider.enabled = false;
            }
        }
    }

    public override void OnClick(BaseButton source)
    {
        base.OnClick(source);
        // Must be set before the difficulty menu is activated, because that menu reads it in
        // OnEnable.
        ChapterSelectDifficultyMenu.SelectedLevel = Level;
        transform.parent.gameObject.SetActive(false);
        difficultyMenu.SetActive(true);        
    }


}
