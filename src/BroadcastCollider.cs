/*
 * Keeps the input state of one clickable object and moves it when it is dragged. It records which
 * device has claimed it and the order of the phases it has been put in, and it turns each newly
 * recorded phase into the matching specific event followed by the general Input event.
 * TraceCollider sets fingerId, isDoubleClick and sourceCamera on a raycast hit, calls SetInputType
 * before AddInputPhase, and calls ClearObject on every instance when an input is released. For
 * dragging, OnDragInput computes a target position, and each frame either FixedUpdate (with a
 * rigidbody) or Update (without one) eases the object toward it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BroadcastCollider : MonoBehaviour {
	// DragInput의 Position을 _distance만큼 Camera 방향으로 밀도록 해주는 옵션
	// TurnOnDragObject와 함께 사용 권장
	public bool DistanceFromCamera = false;
	
	// DragInput의 Position을 _distance만큼 Camera 반대 방향으로 밀도록 해주는 옵션
	// TurnOnDragObject와 함께 사용 권장
	public bool ReverseDistanceFromCamera = false;
	
	// InputBegan 상태의 입력이 움직일 때 Drag 동작을 하게 해주는 옵션
	public bool Drag = false;
	
	// Trace가 Raycast 후 입력을 받는 시점에 정한 fingerID 값
	// fingerID = InputPhase.InputBegan일 때 Instance.fingerID=Input.fingerID로 설정됨.
	[System.NonSerialized]
	public int fingerId = 0;
	
	// Trace가 Raycast 후 입력을 받는 시점에 정한 더블클릭 상태 값
	// isDoubleClick = InputPhase.InputBegan일 때 Instance.isDoubleClick = isDoubleClick로 설정됨.
	[System.NonSerialized]
	public bool isDoubleClick = false;
		
	/// <summary>
	/// The device that has claimed this object. It stays None until SetInputType accepts a device,
	/// and ClearObject resets it to None together with the phase history.
	/// </summary>
	private InputType inputType = InputType.None;
	
	/// <summary>
	/// Holds each phase at most once, in the order it was last added, so the last element is always
	/// the most recent phase; SetInputType and ClearObject read that element.
	/// </summary>
	private List<InputPhase> inputPhaseList = new List<InputPhase>();
		
	private Vector3 mousePostion = Vector3.zero;
	
	/// <summary>
	/// User Data. The default type is System.Object.
	/// </summary>
	[System.NonSerialized]
	public System.Object userData = null;
	
	public delegate void DragInputEventHandler(Vector3 position, BroadcastCollider broadcastCollider);

	public delegate void FocusOffEventHandler();

	public delegate void FocusOnEventHandler();
	
	public delegate void InputBeganEventHandler();
	
	public delegate void InputEndedEventHandler();
	
	// Input의 상태에 따라 광선 판정 결과 값을 출력해주는 함수
	public delegate void InputEventHandler(InputPhase inputPhase, BroadcastCollider broadcastCollider);

	public delegate void InputFocusOffEventHandler();
	
	public delegate void InputFocusOnEventHandler();
	
	/// <summary>
	/// Occurs when inputPhaseList has InputBegan phase.
	/// </summary>
	public event InputBeganEventHandler InputBegan = null;
	
	/// <summary>
	/// Occurs when inputPhaseList has InputEnded phase.
	/// </summary>
	public event InputEndedEventHandler InputEnded = null;
	
	/// <summary>
	/// Occurs when inputPhaseList has InputFocusOn phase. 
	/// InputFocus is re-raycast with inputPosition after the inputPhase status changes to something other than InputBegan.
	/// ex) When a Touch input enters Drag state after came down.
	/// </summary>
	public event InputFocusOnEventHandler InputFocusOn = null;
	
	/// <summary>
	/// Occurs when inputPhaseList has InputFocusOff phase. 
	/// InputFocus is re-raycast with inputPosition after the inputPhase status changes to something other than InputBegan.
	/// ex) When a Touch input enters Drag state after came down.
	/// </summary>
	public event InputFocusOffEventHandler InputFocusOff = null;
	
	/// <summary>
	/// Occurs when inputPhaseList has FocusOn phase. 
	/// Triggered only when NoInputFocus is true.
	/// </summary>
	public event FocusOnEventHandler FocusOn = null;
	
	/// <summary>
	/// Occurs when inputPhaseList has FocusOff phase.
	/// Triggered only when NoInputFocus is true.
	/// </summary>
	public event FocusOffEventHandler FocusOff = null;
	
	/// <summary>
	/// Occurs when activate Drag.
	/// </summary>
	public event DragInputEventHandler DragInput = null;
	
	/// <summary>
	/// Occurs when there is a change in inputPhaseList. 
	/// </summary>
	public event InputEventHandler Input = null;
	
	/// <summary>
	/// Direct cast: it throws if userData holds an incompatible type, or if it is null and T is a
	/// value type.
	/// </summary>
	public T GetUserData<T>(){
		return (T)userData;
	}
	
	// Callback
		
	void Awake() {
	}

	void Start() {
	}
	
	// Instance의 InputType 반환
	// InputType.Null, InputType.Mouse, InputType.Touch 중 하나
	public InputType GetInputType(){
		return inputType;
	}
	
	// Conflict 이슈로 인해 추가된 함수. 예)가려서 Touch와 Mouse가 같이 들어 오는 경우
	// 함수를 거치지 않은 상태라면 한 화면에서 이 함수를 거치지 않은 상태의 Instance가
	// 여럿이라면 가장 처음 입력된 InputType을 따름
	public bool SetInputType(InputType type){		
		// With no claim yet, any device is accepted. With a claim, asking for the other device is
		// refused only while the latest phase is None or InputFocusOn, and asking for the same
		// device always passes. Example: claimed by Touch with latest phase InputFocusOn, a Mouse
		// request returns false; with latest phase InputEnded it returns true and the claim
		// becomes Mouse.
		if(inputType != InputType.None) {			
			switch(type){
			// 특수 목적: 수신 입력 중첩 시 처음 입력/조건 우선
			// 마우스 입력이 먼저 이루어지지 않은 경우 다음 Mouse 입력이 먼저 들어올 떄 마우스 입력을 무시해야 하며
			// 터치 입력이 먼저 이루어지지 않은 경우 다음 Touch 입력이 뒤늦게 들어올 때 터치 입력을 무시해야 하기 때문에
			// 다음과 같은 조건을 활용함
			case InputType.Mouse : 
				if(inputType == InputType.Touch && 
					(inputPhaseList[inputPhaseList.Count-1] == InputPhase.None 
					|| inputPhaseList[inputPhaseList.Count-1] == InputPhase.InputFocusOn))	
					return false;
				break;
				
			case InputType.Touch :
				if(inputType == InputType.Mouse && 
					(inputPhaseList[inputPhaseList.Count-1] == InputPhase.None 
					|| inputPhaseList[inputPhaseList.Count-1] == InputPhase.InputFocusOn))	
					return false;
				break;
			}
		}

		inputType = type;
		return true;		
	}

	// Callbcak 함수들 중 해당 추가된 InputPhase와 일치하는 함수 발동(sendInfo = true)
	// inputPhaseList.GetLast() InputPhase.InputBegan
	// inputPhaseList.GetLast() InputPhase.InputEnded
	// inputPhaseList.GetLast() InputPhase.InputFocusOn
	// inputPhaseList.GetLast() InputPhase.InputFocusOff
	// NoInputFocus가 true인 상태이면서 inputPhaseList.GetLast() InputPhase.FocusOn
	// NoInputFocus가 true인 상태이면서 inputPhaseList.GetLast() InputPhase.FocusOff
	public void AddInputPhase (InputPhase phase, bool sendInfo) {
		// Removing before adding moves a repeated phase to the end instead of duplicating it:
		// [InputBegan, InputFocusOn] plus InputBegan becomes [InputFocusOn, InputBegan].
		if (inputPhaseList.Contains(phase)) {
			inputPhaseList.Remove (phase);
		}
		
		inputPhaseList.Add (phase);
		
		// With sendInfo false the phase only changes the history, which still affects
		// SetInputType, ClearObject and TraceCollider's FindInputPhase checks.
		if (!sendInfo) {
			return;
		}
		
		switch (phase) {
		// Input
		case InputPhase.InputBegan : 
			OnInputBegan();
			break;
		case InputPhase.InputEnded : 
			OnInputEnded();
			break;	
		// InputFocus
		case InputPhase.InputFocusOn : 
			OnInputFocusOn();
			break;
		case InputPhase.InputFocusOff :
			OnInputFocusOff();
			break;
		// Focus	
		case InputPhase.FocusOn :
			// FocusOn and FocusOff are still recorded when NoInputFocus is false; only their
			// events are suppressed.
			if (!NoInputFocus) {
				return;
			}
			OnFocusOn();
			break;
		case InputPhase.FocusOff : 
			if (!NoInputFocus) {
				return;
			}
			OnFocusOff();			
			break;
		}		
	}

	// Instance의 inputPhaseList 리스트에 전달받은 InputPhase와 일치하는 값이 있는지 판별
	public bool FindInputPhase(InputPhase phase) {
		return inputPhaseList.Contains(phase);
	}
	
	// Trace에 Lock을 걸고 해제하려 들 때
	// Trace에 Lock이 없는 상태에서 click update 중이던 instance의 정보가
	// click보다 느린 touch update가 click보다 뒤늦게 도달함으로 인해 발생한 충돌을 방지하고자 추가된 함수
	public void ClearObject(InputType type){
		// Only a claim by the same device is reset. An object whose latest phase is None or
		// InputFocusOn keeps its claim and history through a release.
		if(inputType == type){	
			if(inputPhaseList.Count == 0 || 
				inputPhaseList[inputPhaseList.Count-1] == InputPhase.None ||
				inputPhaseList[inputPhaseList.Count-1] == InputPhase.InputFocusOn){
				return;
			}
			
			
			inputType = InputType.None;
			inputPhaseList.Clear();
			// Clearing dragging stops Update and FixedUpdate from moving the object toward
			// expectedPosition.
			dragging = false;		
		}
	}
		
	/// <summary>
	/// Screen position of the object at drag start; its z (depth from the camera) is reused for
	/// every later pointer position.
	/// </summary>
	private Vector3 colliderScreenPosition = Vector3.one;
	/// <summary>
	/// World offset between the object and the pointer's world point at drag start, so the object
	/// keeps its grip point instead of jumping its centre to the pointer.
	/// </summary>
	private Vector3 colliderScreenOffset = Vector3.one;
	private Vector3 pointerScreenPosition = Vector3.one;
	/// <summary>
	/// Drag target in world space, which Update and FixedUpdate ease toward.
	/// </summary>
	private Vector3 expectedPosition = Vector3.one;
	private bool dragging	  = false;
	/// <summary>
	/// freezeRotation as it was at InputBegan, put back at InputEnded.
	/// </summary>
	private bool rigidbodyRotationFlag = true;
	
	/// <summary>
	/// Drag 중인 오브젝트가 마우스 커서를 따라가는 속도
	/// 그저 표면적으로 보여지는 값일 뿐 (Lerp되는 Time값)
	/// </summary>
	public float DragSpeed = 10;
	
	/// <summary>
	/// Raycast로 이 Collider를 탐지한 Camera
	/// </summary>
	[System.NonSerialized]
	public Camera sourceCamera = null;
		
	/// <summary>
	/// 모바일 플랫폼으로 게임을 실행할 시
	/// IsMobileDevice 전용으로 구분하지 않고 Collider 배율을 조정할 수 있게 해줌.
	/// </summary>
	public Vector3 mobileColliderScale = Vector3.one;
	
	/// <summary>
	/// Mosue, Touch 상관 없이 마지막 단계에 위치하지 않는 이상
	/// InputFocusOn phase에 위치하게 해주는 변수.
	/// </summary>
	public bool InputFocus = true;
	
	/// <summary>
	/// Mousue, Touch 상관 없이 판별하여 입력 되지 않은 상태에서 커서가 광선 대상에 들어오거나
	/// 광선 대상에서 벗어날 시 FocusOn, FocusOff Phase에 위치하게 해준다.
	/// </summary>
	public bool NoInputFocus = true;
	
	/// <summary>
	/// Rigidbody.freezeRotation = true 함수를 변동함으로써 튀지 않게 해준다.
	/// </summary>
	public bool RigidbodyFreezeRotation = true;
	
	/// <summary>
	/// InputPhase.InputBegan 상태(입력이 발생 후 유지되고 있는 상태)인 BroadcastCollider Instance에서
	/// Drag 옵션이 적용되게 해주는 변수.
	/// </summary>
	public bool InsideDrag = true;
		
	private Vector3 movePosition = Vector3.zero;
	
	/// <summary>
	/// Needs sourceCamera, which TraceCollider sets on a raycast hit. The offset is captured only
	/// on the first call of a drag. Example: object at world x 2 and pointer mapping to x 1.5 at
	/// the object's depth gives an offset of 0.5; when the pointer later maps to x 3,
	/// expectedPosition.x becomes 3.5.
	/// </summary>
	public void OnDragInput(Vector3 point){
		if (InsideDrag) {
			if (!dragging) {
				// Hold and move with with a specific offset:
				colliderScreenPosition = sourceCamera.WorldToScreenPoint (transform.position);
				colliderScreenPosition.x = point.x;
				colliderScreenPosition.y = point.y;
				colliderScreenOffset = transform.position - sourceCamera.ScreenToWorldPoint (colliderScreenPosition);
				movePosition = Vector3.zero;
			}
			
			pointerScreenPosition = point;
			pointerScreenPosition.z = colliderScreenPosition.z;
			expectedPosition = sourceCamera.ScreenToWorldPoint (pointerScreenPosition) + colliderScreenOffset;
			dragging = true;
		} else {
			// Without InsideDrag, the object is not moved here; listeners get a world point and
			// decide what to do.
			if (DragInput != null) {
				// DragInput 대상의 Z-Value 위치 고정
				if (DistanceFromCamera) {					
					point.z = Mathf.Abs(transform.position.z - sourceCamera.transform.position.z);
				} else if (ReverseDistanceFromCamera) {
					point.z = -Mathf.Abs(transform.position.z - sourceCamera.transform.position.z);
				} else {
					point.z = transform.position.z;
				}
				DragInput (sourceCamera.ScreenToWorldPoint(point), this);
			}
		}		
	}

	void FixedUpdate () {
		// 설명: http://docs.unity3d.com/ScriptReference/Rigidbody.MovePosition.html
		if (dragging && rigidbody != null) {
			// movePosition carries over between physics steps and eases toward the remaining gap.
			// With DragSpeed 10 and a fixed step of 0.02, t is 0.2, so from rest a 1-unit gap
			// produces a first step of 0.2 units.
			movePosition = Vector3.Lerp (movePosition, (expectedPosition - transform.position), Time.fixedDeltaTime * DragSpeed);
			rigidbody.MovePosition(rigidbody.position  + movePosition);
		} 
	}
		
	void Update () {
		if (dragging && rigidbody == null) {
			// Each frame covers the fraction deltaTime*DragSpeed of the remaining distance. At 60
			// fps with DragSpeed 10 that is about a sixth, and Lerp clamps t at 1, so a slow frame
			// can snap the object to the target.
			transform.position = Vector3.Lerp (transform.position, expectedPosition, Time.deltaTime * DragSpeed);
		}
	}
	
	/// <summary>
	/// Occurs when AddInputPhase with InputPhase.InputBegan.
	/// When the "Drag" option is alive, change the "freezeRotation" attribute.
	/// </summary>
	public void OnInputBegan(){		
		// The saved value is taken only under these same three conditions, which OnInputEnded
		// checks before restoring it.
		if (Drag && InsideDrag && rigidbody != null) {
			rigidbodyRotationFlag = rigidbody.freezeRotation;
			if (RigidbodyFreezeRotation) {
				rigidbody.freezeRotation = true;
			}
		}
		
		// Listeners are called in a fixed order: the specific event first, then the general Input
		// event with the phase.
		if (InputBegan != null) {
			InputBegan();
		}
		
		// User Defined Event
		if (Input != null) {
			Input(InputPhase.InputBegan, this);
		}
	}

	/// <summary>
	/// Occurs when AddInputPhase with InputPhase.InputEnded.
	/// </summary>
	public void OnInputEnded(){
		// If InputEnded arrives without an earlier InputBegan save, the field's initial true is
		// applied.
		if (Drag && InsideDrag && rigidbody != null) {
			if (RigidbodyFreezeRotation) {
				rigidbody.freezeRotation = rigidbodyRotationFlag;
			}
		}
		
		if (InputEnded != null) {
			InputEnded();
		}
		
		// User Defined Event
		if (Input != null) {
			Input(InputPhase.InputEnded, this);
		}
	}
	
	/// <summary>
	/// Occurs when AddInputPhase with InputPhase.InputFocusOn.
	/// </summary>
	public void OnInputFocusOn(){
		
		// Raised through AddInputPhase when TraceCollider moves a held input onto this object.
		if (InputFocusOn != null) {
			InputFocusOn();
		}
		
		// User Defined Event
		if (Input != null) {
			Input(InputPhase.InputFocusOn, this);
		}
	}

	/// <summary>
	/// Occurs when AddInputPhase with InputPhase.InputFocusOff.
	/// </summary>
	public void OnInputFocusOff(){
				
		// Raised when a held input moves off this object, or when the object loses the input to
		// another object.
		if (InputFocusOff != null) {
			InputFocusOff();
		}
		
		// User Defined Event
		if (Input != null) {
			Input(InputPhase.InputFocusOff, this);
		}
	}

	/// <summary>
	/// Occurs when AddInputPhase with InputPhase.FocusOn.
	/// </summary>
	public void OnFocusOn(){
		
		// Calling this directly skips the NoInputFocus check that AddInputPhase applies.
		if (FocusOn != null) {
			FocusOn();
		}
		
		// User Defined Event
		if (Input != null) {
			Input(InputPhase.FocusOn, this);
		}
	}
	
	/// <summary>
	/// Occurs when AddInputPhase with InputPhase.FocusOff.
	/// </summary>
	public void OnFocusOff(){
		
		// Raised when a free mouse cursor leaves this object.
		if (FocusOff != null) {
			FocusOff();
		}
		
		// User Defined Event
		if (Input != null) {
			Input(InputPhase.FocusOff, this);
		}		
	}	
}
