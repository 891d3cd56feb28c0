/*
 * A horizontal paging slider. Drags on the background or on any child collider move movingParent,
 * with rubber-banding past the borders. On release it snaps to a page chosen from the position and
 * the flick inertia, and the arrow buttons step one page at a time. Page 0 sits at
 * SliderBorderMaxX, and each further page lies PageSize closer to SliderBorderMinX.
 */
using UnityEngine;

public class MovieSlider : MonoBehaviour
{
	private const float MOVE_THRESHOLD = 0.2f;

    public float SliderBorderMinX =-70;
    public float SliderBorderMaxX = 0;

	public float PageSize = 7f;
	public float PageX=0.5f;
    
    protected float SliderMinX;
    protected float SliderMaxX;
    
    protected float SliderMinHalfX;
    protected float SliderMaxHalfX;

	protected float pageCount;

	public Transform movingParent;

	public BroadcastCollider backgroundCollider;

	protected BroadcastCollider[] buttons;

	public SpriteRenderer buttonLeftRen;
	public SpriteRenderer buttonRightRen;

	public SpriteRenderer current ;
	public float StartX; 
	
	protected float lerpSpeed=5.0f;



	protected bool dragging;
	protected bool moved;
	protected float startPosition;
	protected float currentPosition;
	protected float transformStartPosition;
	protected float delta;
	protected float lastDelta;

	protected float  inertia;
	protected float speed;

	private float targetPositionX;

    void Awake()
    {
        // With the defaults -70, 0 and 7, the hard limits are -77 and 7, the half-page limits are
        // -73.5 and 3.5, and pageCount is 10.
        SliderMinX = SliderBorderMinX - PageSize;
        SliderMaxX = SliderBorderMaxX + PageSize;

        SliderMinHalfX = SliderBorderMinX - PageSize*0.5f;
        SliderMaxHalfX = SliderBorderMaxX + PageSize*0.5f;


        pageCount = (SliderBorderMaxX - SliderBorderMinX) / PageSize;
}

	void Start()
	{
		if (movingParent == null)
        {
            movingParent = transform;


        }
		
	
        targetPositionX = movingParent.transform.localPosition.x;

		backgroundCollider.Input += backgroundCollider_Input;
		backgroundCollider.DragInput += backgroundCollider_DragInput;
		// Child colliders forward to the same handlers, so a drag that starts on a movie button
		// still scrolls the slider.
		buttons = GetComponentsInChildren<BroadcastCollider>();
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].Input += backgroundCollider_Input;
			buttons[i].DragInput += backgroundCollider_DragInput;
        }
	}

    public void Initialize()
    {
		

    }

	private void backgroundCollider_DragInput(Vector3 position, BroadcastCollider broadcastCollider)
	{
		if (!dragging)
		{
			transformStartPosition = movingParent.localPosition.x;

			dragging = true;
			startPosition = position.x;
			currentPosition = startPosition;
			delta = 0;
			lastDelta = 0;
			inertia = 0;
			speed = 0;
			moved = false;
		    lerpSpeed = 5.0f;
		}
		else
		{
			currentPosition = position.x;
			delta = currentPosition - startPosition;
			// inertia is a smoothed per-event change in the offset, and on release it sets both
			// the flick speed and the snap direction.
			inertia = Mathf.Lerp(inertia, delta - lastDelta, Time.deltaTime * 5f);
			lastDelta = delta;
			// Past 0.2 units of movement the touched button is notified, so it drops its press
			// instead of clicking.
			if (Mathf.Abs(delta) > MOVE_THRESHOLD)
			{
				IButtonNotification notification = broadcastCollider.GetUserData<IButtonNotification>();
				if (notification != null)
				{
					notification.OnButtonMoved(delta);
				}
				moved = true;
			}
		}
	}

private void backgroundCollider_Input(InputPhase inputPhase, BroadcastCollider broadcastCollider)
{
    switch (inputPhase)
    {
        case InputPhase.InputBegan:
            break;
        case InputPhase.InputEnded:
            if (dragging)
            {
                dragging = false;
                if (moved)
                {
                    speed = inertia*70f;

                    // target is the fractional page index under the clamped position: x = -23
                    // gives 23 / 7, about 3.29, which rounds to 3.
                    float target = (SliderBorderMaxX - Mathf.Clamp(movingParent.localPosition.x, SliderBorderMinX, SliderBorderMaxX))/PageSize;
                    float roundedTarget = Mathf.Round(target);
                    // For example, inertia 0.3 rounds 0.3 / 0.7 to 0. Because 0.3 is above 0.1 and
                    // page 3 - 1 = 2 is valid, targetInc becomes 1. The slider then settles at 0 -
                    // (3 - 1) * 7 = -14, one page toward the max border.
                    float targetInc = Mathf.Round(inertia/0.7f);

                    if (Mathf.Abs(inertia) < 0.1f)
                    {
                        targetInc = 0;
                    }
                    else if (Mathf.Approximately(targetInc, 0.0f))
                    {
                        if ((roundedTarget - Mathf.Sign(inertia)) >= 0 && (roundedTarget - Mathf.Sign(inertia)) < pageCount)
                        {
                            targetInc = Mathf.Sign(inertia);
                        }
                    }

                    // If the stepped page is within range, the fractional target is replaced by
                    // the rounded one, so the slider stops on a page boundary.
                    if((target - targetInc) >= 0.0f &&  (target - targetInc) <= pageCount)
                    {
                        target = roundedTarget;
                    }
                    targetPositionX = SliderBorderMaxX - (target - targetInc)*PageSize;

                }
                else
                {
                    speed = 0;
                }

            }
            break;
    }
}

void Update()
{
	Vector3 newPos;

	if (!dragging)
	{
		newPos = movingParent.transform.localPosition;
		// After release the position eases toward targetPositionX. Past a border the target is
		// drawn back toward it, and more than half a page past, the target snaps to the border.
		newPos.x = Mathf.Lerp(newPos.x, targetPositionX, Time.deltaTime * lerpSpeed);

	    if (newPos.x < SliderBorderMinX)
	    {
	        targetPositionX = Mathf.Lerp(targetPositionX, SliderBorderMinX, Time.deltaTime*5.0f);
	    }
	    else if (newPos.x > SliderBorderMaxX)
	    {
	        targetPositionX = Mathf.Lerp(targetPositionX, SliderBorderMaxX, Time.deltaTime * 5.0f);
	    }

		if (newPos.x < SliderMinHalfX)
		{
		    targetPositionX = SliderBorderMinX;
		    newPos.x = Mathf.Clamp(newPos.x, SliderMinHalfX,SliderMaxHalfX);
		    lerpSpeed = 5.0f;
		}
			else if (newPos.x > SliderMaxHalfX)
		{
			targetPositionX = SliderBorderMaxX;
			newPos.x = Mathf.Clamp(newPos.x, SliderMinHalfX, SliderMaxHalfX);
		    lerpSpeed = 5.0f;
		}

        movingParent.localPosition = newPos;
	}
	else
	{
		float tPos = transformStartPosition + delta;


		// While dragging past a border only half the overshoot is applied, so a drag to 4 beyond a
		// max border of 0 lands at 2. The result is then clamped to one page beyond either border.
		if (tPos < SliderBorderMinX)
		{
			tPos = 0.5f*(tPos + SliderBorderMinX);
		}else if (tPos > SliderBorderMaxX)
		{
			tPos = 0.5f*(tPos + SliderBorderMaxX);
		}

		tPos = Mathf.Clamp(tPos, SliderMinX, SliderMaxX);
		float newPosX = Mathf.Lerp(movingParent.localPosition.x, tPos, Time.deltaTime*lerpSpeed);
        movingParent.localPosition = new Vector3(newPosX, movingParent.localPosition.y, movingParent.localPosition.z);


    
       
	}

    float pos = (SliderBorderMaxX - Mathf.Clamp(movingParent.localPosition.x, SliderBorderMinX, SliderBorderMaxX))/PageSize;
		
    newPos = current.transform.localPosition;

    // The marker moves to the nearest page slot. ep, the distance from that page (0 to 0.5), fades
    // its alpha from 1 on a page to 0.4 halfway between; ep 0.25 gives 0.9.
    newPos.x = StartX + PageX * Mathf.Round(pos);
    current.transform.localPosition = newPos;

    float ep = Mathf.Abs(pos - Mathf.Round(pos));

    var color = current.color;
    color.a = Mathf.Clamp01(0.4f + Mathf.Lerp(1.0f, 0f,  ep*2.0f));
    current.color = color;

    float xpos = movingParent.localPosition.x;

    color = buttonLeftRen.color;
    color.a = 1.0f;
    float d = PageSize * 0.5f;
    // With d = 3.5, the left arrow is fully visible until x rises past -3.5 and has faded out by
    // -2.5, near page 0. The right arrow fades the same way near the min border.
    if (xpos > SliderBorderMaxX-d)
    {
        color.a = Mathf.InverseLerp(SliderBorderMaxX - (d-1.0f), SliderBorderMaxX - d, xpos);
    }
    buttonLeftRen.color = color;



    color = buttonRightRen.color;
    color.a = 1.0f;
    if (xpos < SliderBorderMinX + d)
    {
        color.a = Mathf.InverseLerp(SliderBorderMinX + (d - 1.0f), SliderBorderMinX + d, xpos);
    }
    buttonRightRen.color = color;
  
}

    public void OnLeftButtonPushed()
    {
        float ip = Mathf.Round((SliderBorderMaxX - Mathf.Clamp(movingParent.localPosition.x, SliderBorderMinX, SliderBorderMaxX)) / PageSize);
        // ip is the nearest page index. The left button moves one page toward the max border when
        // such a page exists, and the right button moves one page the other way.
        if (ip > 0 )
        {

			targetPositionX = SliderBorderMaxX - (ip - 1.0f)*PageSize;
        }
    }

    public void OnRightButtonPushed()
    {
        float ip = Mathf.Round((SliderBorderMaxX - Mathf.Clamp(movingParent.localPosition.x, SliderBorderMinX, SliderBorderMaxX)) / PageSize);
        if (ip < (SliderBorderMaxX - SliderBorderMinX)/PageSize)
        {

			targetPositionX = SliderBorderMaxX - (ip + 1.0f) * PageSize;

        }
    }
}
