/*
 * Each LateUpdate this component works out whether touch or mouse is in use. It then casts rays
 * from each pointer through the configured cameras and layers, and drives BroadcastCollider phases
 * from the hits. detectedColliderDict maps an input id (a touch fingerId, or mouseButtonID for the
 * mouse) to the object currently holding that input. A press adds or replaces an entry, movement
 * moves focus between objects or feeds a drag, and a release sends InputEnded, removes the entry
 * and calls ClearObject on every BroadcastCollider. Disabling swaps cameras for a shared empty
 * array, so raycasts find nothing until the backup is restored.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// distance limits the ray length for this layer mask; InitCameras turns a negative value into the
/// camera's far minus near clip distance.
/// </summary>
[System.Serializable]
public class LayerData {
	public LayerMask layerMask;
	public float distance = float.PositiveInfinity;
}

/// <summary>
/// Cameras are tried in array order and, within a camera, layers in array order; the first hit
/// carrying a BroadcastCollider wins.
/// </summary>
[System.Serializable]
public class CameraData {
	public Camera camera;
	public LayerData[] layerData;
}

/// <summary>
/// <para>NGUI가 가진 Trace 푸시 또는 SendMessage 랑 연관된 화면 처리 방식에 의존하지 않으면서</para>
/// <para>GameObject 또는 GUI 요소를 가진 콜라이더를 터치하거나 클릭하는 방식을 제공하는 함수.</para>
/// <para></para>
/// <para>Mouse와 Touch 입력에 따른 점 위치를 정하고 Ray를 쏴서 Ray에 Shot 당한 콜라이더
/// 탐지를 수행한다.</para>
/// <para>Mouse와 Touch 입력을 지원하며, 대상 콜라이더의 BroadcastCollider component에서 Mouse 또는
/// Touch 입력 시 그에 맞는 코드 구현과 전파(Node 상 자식 복사)를 수행한다.</para>
/// <para></para>
/// <para></para>
/// <para>Trace는 InputPhase의 InputBegan, InputEnded, FocusOn, FocusOff phase와</para>
/// <para>InputType의 Custom과 None을 제외하고 설정할 수 있으며, 수신 객체 분리와 Drag한 객체를</para>
/// <para>운용할 Collider2D를 선택할 수 있고 신호가 어떻게 발생하는지 알기 쉽도록 할 수 있다.</para>
/// </summary>
public class TraceCollider : MonoBehaviour {		
	public enum RaycastResult {
		BroadcastColliderDetected,
		NothingDetected,
		OtherColliderDetected
	}
	
	/// <summary>
	/// Scratch results of the latest raycast. Monitors read detectedCollider right after
	/// ScreenPointToRay reports a hit, so no other raycast may run in between.
	/// </summary>
	private Ray ray;
	private RaycastHit raycastHit;	
	private BroadcastCollider detectedCollider = null;
	
	/// <summary>
	/// <para>Ray를 쏴서 적중한 대상 Collider에서 BroadcastCollider component에 설정한 fingerID를 기반으로 데이터 변동이 일어나는 Dictionary</para> 
	/// <para>이 Instance의 Key값은 Input이 down 입력이 발생했을 때 BroadcastCollider.fingerId로 설정되며</para>
	/// <para>Instance의 Value값은 BroadcastCollider Component의 Instance</para>
	/// <para>檢地信息所在詞典（帶有碰撞器成分）</para>
	/// </summary>
	public Dictionary<int, BroadcastCollider> detectedColliderDict = null;
	
	/// <summary>
	/// Null is replaced by NullCameraData in Start, so a scene with no cameras configured starts
	/// out disabled.
	/// </summary>
	public CameraData[] cameras = null;
			
	public bool StationaryDrag = false;
	/// <summary>
	/// The button RaycastMouseMonitor watches; device detection in LateUpdate checks buttons 0, 1
	/// and 2 separately.
	/// </summary>
	public int UsedMouseButtonNumber = 0;
	private int touchID = 0;
	private float lastTime = 0;
	private bool isDoubleClick = false;
	private Vector3 zOffset; // Offset in Z	
	private int currentCamIndex = 0;	
	private BroadcastCollider[] broadcastColliderArray = null;
	private Touch touch;
	
	/// <summary>
	/// EnableInput 함수와 Disable 함수에서 이용하는 해당 컴포넌트가 가진 Camera[] 배열 데이터 백업용
	/// </summary>
	private CameraData[] _saveCameraData = null;
	
	/// <summary>
	/// 모바일 버전 지원용 변수.
	/// MouseEmulation 값에 따라 Mouse의 input phase를 감지할 것인지 결정됨
	/// </summary>
	[HideInInspector]
	public bool MouseEmulation = true;
	
	/// <summary>
	/// Mouse 전용 옵션.
	/// MouseButton 상태와 Focus 상태를 결부시킬 것인지 결정.
	/// </summary>
	public bool MouseButtonPressedFocus = true;
	
	/// <summary>
	/// Mouse 전용 옵션.
	/// MouseButton 상태와 커서를 한 객체에서 다른 객체로 옮겼을 때 Focus On|Off를 만드는지 결정.
	/// </summary>
	public bool MouseButtonReleasedFocus = true;
	
	/// <summary>
	/// 모바일 버전 지원용 변수.
	/// TouchEmulation 값에 따라 Touch의 input phase를 감지할 것인지 결정됨
	/// </summary>
	public bool TouchEmulation = true;
	/// <summary>
	/// <para> 최대 검사 대상 입력 인덱스 설정.</para>
	/// <para></para>
	/// <para> ex> Touch를 이용하여 5개를 감지한다는 보장이 있는 경우 IncludedTouchCount값을 5로 기입 시</para>
	/// <para> Input.touchCount만큼 순회하므로 인덱스 6번째에 해당하는 입력은 감지하지 않는다.</para>
	/// </summary>
	public int IncludedTouchCount = 5;
	
	/// <summary>
	/// Touch 전용 옵션.
	/// Touch 눌림 상태와 커서를 한 객체에서 다른 객체로 옮겼을 때 Focus On|Off를 만드는지 결정.
	/// </summary>
	public bool TouchFoucs = true;
		
	/// <summary>
	/// Dictionary key for the mouse; touches use Touch.fingerId, so both share one key space.
	/// </summary>
	public readonly int mouseButtonID = 10;	
	private Vector3 lastPosition = Vector3.zero;
	
	/// <summary>
	/// Latest pointer position handled: the mouse position, or the last touch processed in a frame.
	/// </summary>
	[System.NonSerialized]
	public Vector3 lastTouchPos = Vector3.zero;
	
	/// <summary>
	/// <para>어떤 입력 장치로 게임을 플레이하는지에 대한 데이터가 담겨 있는 변수</para>
	/// <para>Touch 입력을 감지하면 InputType.Touch로, Mouse 입력을 감지하면 InputType.Mouse로 변경된다.</para>
	/// </summary>
	static InputType detectedInputDevice = InputType.None;
	
	/// <summary>
	/// Disabled state is tested by reference to this exact array, so another empty array does not
	/// count as disabled.
	/// </summary>
	public static CameraData[] NullCameraData = new CameraData[0];
	
	static TraceCollider instance = null;
	
	/// <summary>
	/// Squared pixel distance: two presses count as a double click only if they are less than 1
	/// pixel apart.
	/// </summary>
	public static readonly float DoubleClickSqrDistance = 1f;
	public static readonly float DoubleClickMaximumInterval = 0.3f;
	
	/// <summary>
	/// Finds the first TraceCollider in the scene on first access and caches it; returns null if
	/// there is none.
	/// </summary>
	public static TraceCollider Instance {
		get { 
			if (instance == null) {
				instance = FindObjectOfType(typeof(TraceCollider)) as TraceCollider;
			}
			return instance; 
		}
	}
	
	/// <summary>
	/// The raycast hit.
	/// </summary>
	public RaycastHit Hit {
		get { return raycastHit;}
	}
	
	/// <summary>
	/// Touch 입력이 Mouse 입력으로 흉내 내어지지 않도록 설정한다.
	/// </summary>
	void Awake () {			
		// Stops touches from also producing mouse events, so a single tap does not drive both the
		// touch and the mouse monitors.
		Input.simulateMouseWithTouches = false;        
	}
	
	void Start () {
		CheckAllValues();		
	}
	
	/// <summary>
	/// A function to check the values of the cameraData.
	/// distance가 0보다 작을 경우 distance 값을 cameraData.camera.farClipPlane - cameraData.camera.nearClipPlane로 설정한다.
	/// </summary>
	public void InitCameras (CameraData[] cameraData) {
		// Only negative distances are replaced. Example: near 0.3 and far 1000 give 999.7. The
		// default, positive infinity, is left as is.
		for (int cd = 0; cd < cameraData.Length; cd++) {
			for (int ld = 0; ld < cameraData[cd].layerData.Length; ld++) {				
				if (cameraData[cd].layerData[ld].distance < 0) {
					cameraData[cd].layerData[ld].distance = cameraData[cd].camera.farClipPlane - cameraData[cd].camera.nearClipPlane;
				}
			}
		}
	}
	
	
	void CheckAllValues () {		
		// Resetting to None makes LateUpdate decide the device again from the first press or
		// touch.
		detectedInputDevice = InputType.None;
		
		if (cameras == null) {
			cameras = NullCameraData;
		}
		
		if (detectedColliderDict == null) {
			detectedColliderDict = new Dictionary<int, BroadcastCollider>();
		}
		
		if (DebuggerLog.Global) {
			Debug.Log ("Detected " + detectedInputDevice);
		}
		
		switch (detectedInputDevice) {
		case InputType.Mouse:
			MouseEmulation = true;
			TouchEmulation = false;
			break;
			
		case InputType.Touch:
			MouseEmulation = false;
			TouchEmulation = true;
			break;
		}
	}
	
	/// <summary>
	/// Physics.Raycast returns only the nearest hit per layer mask, so a plain collider in front
	/// hides a BroadcastCollider behind it in the same mask. Such a hit does not stop the search;
	/// the next layer and then the next camera are tried. On success the hit object's sourceCamera
	/// is set to the camera that found it, which OnDragInput depends on.
	/// </summary>
	RaycastResult ScreenPointToRay (Vector3 point) {
		if (cameras == null || cameras.Length == 0) {
			return RaycastResult.NothingDetected;
		}
				
		for (int i = 0; i < cameras.Length; i++) {
			ray = cameras[i].camera.ScreenPointToRay(point);
			currentCamIndex = i;
			
			for (int j = 0; j < cameras[i].layerData.Length; j++) {
				if (Physics.Raycast (ray.origin, ray.direction, out raycastHit, cameras[i].layerData[j].distance, cameras[i].layerData[j].layerMask.value)) {
					detectedCollider = raycastHit.collider.GetComponent(typeof(BroadcastCollider)) as BroadcastCollider;
					if (detectedCollider != null) {
						detectedCollider.sourceCamera = cameras[currentCamIndex].camera;
						return RaycastResult.BroadcastColliderDetected;
					} 
				}
			}
		}
						
		return RaycastResult.NothingDetected;
	}

	/// <summary>
	/// Linear search by reference; an empty exclude array excludes nothing.
	/// </summary>
	bool IsColliderExcluded (Collider hit, Collider[] exclude) {
		for (int i = 0; i < exclude.Length; i++) {
			if (hit == exclude[i]) {
				return true;
			}
		}
		return false;
	}	

	/// <summary>
	/// Unlike ScreenPointToRay, this collects every hit so excluded objects can be skipped. It does
	/// not set sourceCamera.
	/// </summary>
	RaycastResult ScreenPointToRayWithExclude (Vector3 point, params Collider[] exclude) {
		if (cameras == null) {
			return RaycastResult.NothingDetected;
		}
		
		for (int i = 0; i < cameras.Length; i++) {
			ray = cameras[i].camera.ScreenPointToRay(point);
			currentCamIndex = i;
			
			for (int j = 0; j < cameras[i].layerData.Length; j++) {
				Vector3 camPos = cameras[i].camera.transform.position;
				RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction, cameras[i].layerData[j].distance, cameras[i].layerData[j].layerMask.value);

				// Hits are sorted by distance from the camera so the nearest usable object is
				// returned first.
				System.Array.Sort<RaycastHit>(hits, (h1, h2) => {
					float d1 = Vector3.Distance(h1.point, camPos);
					float d2 = Vector3.Distance(h2.point, camPos);
					return d1.CompareTo(d2);
				});
				
				for (int k = 0; k < hits.Length; k++) {
					detectedCollider = hits[k].collider.GetComponent(typeof(BroadcastCollider)) as BroadcastCollider;
					
					if (detectedCollider != null) {
						if (IsColliderExcluded(hits[k].collider, exclude)) continue;
						return RaycastResult.BroadcastColliderDetected;
					}
				}
			}
		}
		
		return RaycastResult.NothingDetected;
	}
	
	/// <summary>
	/// Query only: returns the nearest non-excluded BroadcastCollider, or null, without changing
	/// the dictionary or any phases.
	/// </summary>
	public BroadcastCollider Raycast(Vector3 point , params Collider[] exclude){		
		if(ScreenPointToRayWithExclude(point, exclude) == RaycastResult.BroadcastColliderDetected)
			return detectedCollider;
		else
			return null;
	}
	
	/// <summary>
	/// Moves an input from source to target. It copies the id and device and registers target as
	/// BeganMonitor would, using this tracker's current isDoubleClick. Because the id's entry has
	/// just been removed, the add branch is the one reached. The source gets no InputEnded and
	/// keeps its own phase history.
	/// </summary>
	public void TransferColliderID (BroadcastCollider source, BroadcastCollider target) {
		int fid = source.fingerId;
		InputType type = source.GetInputType();
		detectedColliderDict.Remove (fid);
				
		detectedCollider = target;
		detectedCollider.fingerId = fid;
		detectedCollider.isDoubleClick = isDoubleClick;
		if (detectedCollider.SetInputType(type)) {

			if (detectedColliderDict.ContainsKey (fid)) {
				if (detectedColliderDict [fid].FindInputPhase (InputPhase.FocusOn)) {
					detectedColliderDict [fid] = detectedCollider;
					detectedCollider.AddInputPhase (InputPhase.InputBegan, true);
				}
		
			} else {
				detectedColliderDict.Add (fid, detectedCollider);
				detectedCollider.AddInputPhase (InputPhase.InputBegan, true);
			}

		}
	}
	
	// InputPhase = InputBegan
	void BeganMonitor (InputType inputType, Vector3 point, int inputID) {
		// fingerId and isDoubleClick are stamped even if SetInputType refuses the device. An id
		// already tracked is taken over only when its current object has FocusOn in its history.
		// Example: mouse hovering A (entry 10 is A with FocusOn), then pressed over B: entry 10
		// becomes B and B gets InputBegan.
		if (ScreenPointToRay (point) != RaycastResult.BroadcastColliderDetected) {
			return;
		}
		
		detectedCollider.fingerId = inputID;
		detectedCollider.isDoubleClick = isDoubleClick;
		
		if (detectedCollider.SetInputType(inputType)) {
			if (detectedColliderDict.ContainsKey (inputID)) {
				if (detectedColliderDict[inputID].FindInputPhase (InputPhase.FocusOn)) {
					detectedColliderDict[inputID] = detectedCollider;
					detectedCollider.AddInputPhase (InputPhase.InputBegan, true);
				}
			} else {
				detectedColliderDict.Add(inputID, detectedCollider);
				detectedCollider.AddInputPhase (InputPhase.InputBegan, true);
			}
		}
	}
		
	// InputPhase = InputEnded
	void EndedMonitor (InputType inputType, Vector3 point, int inputID) {
		// InputBegan InputPhase 일 때 기록된 광선 탐지 내역이 있는 경우
		if (detectedColliderDict.ContainsKey (inputID)) {
			// InputEnded goes to the object that holds the id, wherever the pointer now is, and
			// the entry is dropped.
			detectedColliderDict[inputID].AddInputPhase (InputPhase.InputEnded, true);
			detectedColliderDict.Remove (inputID);
		} 
		
		// Every BroadcastCollider in the scene is asked to reset its claim for this device, which
		// requires a scene-wide search on each release.
		broadcastColliderArray = FindObjectsOfType (typeof(BroadcastCollider)) as BroadcastCollider[];
		
		foreach (BroadcastCollider collider in broadcastColliderArray) {
			collider.ClearObject(inputType);
		}
	}
	
	void InputMoveMonitor (InputType inputType, Vector3 point, int inputID) {
		// Drag 상태일 경우 Drag 상태를 종료하기 전엔 InputMoveMonitor 함수 실행 X
		if (DragMonitor (point, inputID)) {
			return;
		}
		
		// && binds tighter than ||, so this reads (mouse and no pressed-focus) or (touch and no
		// touch-focus).
		if (inputType == InputType.Mouse && !MouseButtonPressedFocus || 
			inputType == InputType.Touch && !TouchFoucs) {
			return;
		}

		
		// Example: pressing on A stores A with InputBegan. Sliding onto B gives A InputFocusOff
		// and B InputFocusOn, and B takes the entry, so a later release sends InputEnded to B
		// rather than A.
		if (ScreenPointToRay (point) == RaycastResult.BroadcastColliderDetected) {
			// Instance에 InputBegan으로 지정되어 있었던 탐지 기록이 남아 있는 경우
			// (Touch가 사람의 손가락에서 이루어지는 독립변수라는 점을 감안하면)
			if (detectedColliderDict.ContainsKey(inputID)) {					
				if (!detectedColliderDict[inputID].Equals(detectedCollider) && 
					detectedCollider.InputFocus && detectedCollider.SetInputType(inputType)) {					
					// 이전 radydetectedCollider의 Focus 여부 파악
					detectedColliderDict[inputID].AddInputPhase(InputPhase.InputFocusOff, true);
					// 현재 ray cast를 바탕으로 새로 Update된 Collider가 이전과 다르다면
					detectedColliderDict[inputID] = detectedCollider;
					detectedColliderDict[inputID].AddInputPhase(InputPhase.InputFocusOn, true);
				}
				
			//  InputBegan으로 지정되어 있었던 탐지 기록이 남아있있지 않은 경우
			} else if (detectedCollider.InputFocus && detectedCollider.SetInputType(inputType)) {
				detectedColliderDict.Add(inputID, detectedCollider);
				detectedColliderDict[inputID].AddInputPhase(InputPhase.InputFocusOn, true);
			}					
				
		} else {
			// When the pointer leaves every object, the entry is removed, so the later release
			// finds no entry and sends no InputEnded.
			if (detectedColliderDict.ContainsKey(inputID) && 
				detectedColliderDict[inputID].InputFocus && detectedColliderDict[inputID].SetInputType(inputType)) {
				// 이전 radydetectedCollider의 Focus 여부 파악
				detectedColliderDict[inputID].AddInputPhase(InputPhase.InputFocusOff, true);
				detectedColliderDict.Remove(inputID);
			}
		}
	}
	
	// void InputMoveMonitor (InputType, Vector3, int)를 HOVER라 쳣을 때
	// 여기는 INDEPENDENT HOVER
	void NoInputMoveMonitor () {
		// Cursor hovering with the watched button up, stored under mouseButtonID with FocusOn and
		// FocusOff phases.
		if (!MouseButtonReleasedFocus) {
			return;
		}
				
		if (ScreenPointToRay (Input.mousePosition) == RaycastResult.BroadcastColliderDetected) {
			// Instance에 InputBegan으로 지정되어 있었던 탐지 기록이 남아 있는 경우
			// (Touch가 사람의 손가락에서 이루어지는 독립변수라는 점을 감안하면)
			if (detectedColliderDict.ContainsKey (mouseButtonID)) {
				// When the cursor moves straight from one object to another, the previous one gets
				// FocusOff and the new one FocusOn.
				if (!detectedColliderDict [mouseButtonID].Equals (detectedCollider) && 
					detectedCollider.NoInputFocus && detectedCollider.SetInputType (InputType.Mouse)) {
					detectedColliderDict [mouseButtonID].AddInputPhase (InputPhase.FocusOff, true);
					// 현재 ray cast를 바탕으로 새로 Update된 Collider가 이전과 다르다면
					detectedColliderDict [mouseButtonID] = detectedCollider;
					detectedColliderDict [mouseButtonID].AddInputPhase (InputPhase.FocusOn, true);
				}
				//  InputBegan으로 지정되어 있었던 탐지 기록이 남아있있지 않은 경우
			} else if (detectedCollider.NoInputFocus && detectedCollider.SetInputType (InputType.Mouse)) {
				detectedColliderDict.Add (mouseButtonID, detectedCollider);
				detectedColliderDict [mouseButtonID].AddInputPhase (InputPhase.FocusOn, true);
			} 
			
		} else {
			if (detectedColliderDict.ContainsKey (mouseButtonID) && 
				detectedColliderDict [mouseButtonID].NoInputFocus && detectedColliderDict [mouseButtonID].SetInputType (InputType.Mouse)) {
				// 이전 radydetectedCollider의 Focus 여부 파악
				detectedColliderDict [mouseButtonID].AddInputPhase (InputPhase.FocusOff, true);
				detectedColliderDict.Remove (mouseButtonID);
			}
		}
	}

	// dictionary에 상태값 중 InputPhase.InputBegan이 담겨 있으며
	// 해당 상태가 Drag가 가능한 상태인 유저 입력이라면
	// 그 입력은 계속 드래그 메서드만 실행 시키게 한다.
	// 즉, InputBegan 기록이 있는 입력의 경우 그 입력을 On으로 하는 Trace 함수는 매 Processing마다 운용을 못 하게 된다.	
	bool DragMonitor (Vector3 point, int inputID) {
		// InputBegan stays in an object's history until ClearObject, so a drag keeps taking this
		// path until the release removes the entry.
		if (detectedColliderDict.ContainsKey(inputID) && 
			detectedColliderDict[inputID].FindInputPhase (InputPhase.InputBegan) && 
			detectedColliderDict[inputID].Drag) {
			detectedColliderDict[inputID].OnDragInput(point);
			return true;
		}
		return false;
	}
		
	void RaycastMouseMonitor () {
		if (!MouseEmulation) {
			return;
		}
		
		lastTouchPos = Input.mousePosition;
		
		// The press frame is tested first, so it runs BeganMonitor and then InputMoveMonitor in
		// the same frame. With Drag on, that captures the drag offset at the press point.
		if (Input.GetMouseButtonDown(UsedMouseButtonNumber)) {
			// Both conditions are needed. Example: presses at (100,200) at 1.00 s and again at
			// (100,200) at 1.25 s give true; the second press at 1.35 s gives false.
			isDoubleClick =  ((lastPosition - Input.mousePosition).sqrMagnitude < DoubleClickSqrDistance) && (Time.timeSinceLevelLoad - lastTime < DoubleClickMaximumInterval);
			lastTime = Time.timeSinceLevelLoad;
			lastPosition = Input.mousePosition;
			
			BeganMonitor(InputType.Mouse, Input.mousePosition, mouseButtonID);
			InputMoveMonitor(InputType.Mouse, Input.mousePosition, mouseButtonID);
		
		} else if (Input.GetMouseButton(UsedMouseButtonNumber)) {
			InputMoveMonitor(InputType.Mouse, Input.mousePosition, mouseButtonID);
			
		} else if (Input.GetMouseButtonUp(UsedMouseButtonNumber)) {
			EndedMonitor(InputType.Mouse, Input.mousePosition, mouseButtonID);
			
		} else {
			// Hover tracking runs only on frames with no activity on the watched button.
			NoInputMoveMonitor();
		}
	}

	/// <summary>
	/// Touch 입력을 IncludedTouchCount 범위까지 순회하며 각 Touch phase에 맞는 Monitor 함수를 실행한다.
	/// Touch 입력이 있었으면 true를 반환한다.
	/// </summary>
	bool RaycastTouchMonitor () {
	     if (!TouchEmulation) {
			return false;
		}
		
		if (Input.touchCount > 0) {
			for(int i = 0; i < Input.touchCount; i++) {
			// Indices from IncludedTouchCount on are left out; a value of 5 lets five touches through.
			if( i >= IncludedTouchCount ) {
                                break;
                            }
			touch = Input.touches[i];
			lastTouchPos = touch.position;
                        switch (touch.phase) {
                            case TouchPhase.Began:
                                    // On touch, a double click is judged by the platform's
                                    // tapCount, not by time and distance.
                                    isDoubleClick = (touch.tapCount > 1);
                                    BeganMonitor (InputType.Touch, touch.position, touch.fingerId);
					InputMoveMonitor (InputType.Touch, touch.position, touch.fingerId);
					break;
			
				case TouchPhase.Stationary:
				case TouchPhase.Moved:
					InputMoveMonitor (InputType.Touch, touch.position, touch.fingerId);
					break;
			
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					// The move pass runs first, so focus or a drag reflects the final position
					// before EndedMonitor releases the id.
					InputMoveMonitor (InputType.Touch, touch.position, touch.fingerId);
					EndedMonitor (InputType.Touch, touch.position, touch.fingerId);
					break;
			    }
		    }
			// Returning true whenever any touch exists, including skipped ones, keeps the mouse
			// monitor from running in that frame.
			return true;

		}
		return false;
		
	}
		
	/// <summary>
	/// Swaps which of the two monitors is allowed to run.
	/// </summary>
	void ToggleEmulation () {
		if (MouseEmulation) {
			MouseEmulation = false;
			TouchEmulation = true;
		} else {
			MouseEmulation = true;
			TouchEmulation = false;		
		}			
	}
	
	/// <summary>
	/// Device detection: from None, the first touch or a mouse press or release decides; Mouse
	/// switches to Touch once touches appear; Touch is never switched back here. Touch is then
	/// processed first, and the mouse only when no touch was handled.
	/// </summary>
	void LateUpdate () {
		switch (detectedInputDevice) {
			// 최초 입력이 이루어질 경우 MouseEmulation TouchEmulation 값 설정 쿠드			
			case InputType.None :
				if (Input.touchCount > 0) {
					detectedInputDevice = InputType.Touch;
					TouchEmulation = true;
					MouseEmulation = false;
				} else if (Input.touchCount == 0) {
					if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)) {
						detectedInputDevice = InputType.Mouse;
						TouchEmulation = false;
						MouseEmulation = true;
					}
				}	
				break;
			
			// Platform이 Standalone이라도 유저 인터렉션 방식에 따라
			// InputType.Mouse의 Input을 획득한 Instance가 end 입력이 오지 않은 상태에서 효력을 잃고
			// InputType.Touch의 Input을 획득한 Instance가 등록 및 효력이 발동하는 경우를 가정하여
			// Touch 입력이 들어오면 Touch 방식으로 전환한다.
			case InputType.Mouse :
				if (Input.touchCount > 0) { 
					detectedInputDevice = InputType.Touch;
					TouchEmulation = true;
					MouseEmulation = false;
				}
				break;
		}
		if (!RaycastTouchMonitor ()) {
			RaycastMouseMonitor ();			
		}
	}

        /// <summary>
	/// Disable the input.
	/// </summary>
	public void DisableInput(){
		// 카메라 데이터 백업
		if (cameras != NullCameraData) {
			// A second Disable would otherwise overwrite the backup with the empty array.
			_saveCameraData = cameras;
		}
		// disable the input. 입력 처리 방식을 false로
		cameras = NullCameraData;
	}

	/// <summary>
        /// Enable the input.
	/// </summary>
	public void EnableInput(){
		// 카메라 데이터로 재설정
		cameras = _saveCameraData;
		// 이 컴포넌트가 Camera에 부착되어 있지 않으면 입력을 비활성 상태로 둔다.
		if (camera == null) {
			// camera is the legacy shortcut for the Camera component on this object; without one,
			// the restored cameras are dropped again. Enabling with no earlier backup leaves
			// cameras null, which is neither disabled nor enabled.
			cameras = NullCameraData;
		}
	}

	/// <summary>
        /// Are the inputs disabled?
	/// </summary>
	public bool IsDisabled() {
		// Compares references against NullCameraData.
		return cameras == NullCameraData;
	}

        /// <summary>
	/// Is the input enabled?
	/// </summary>
	public bool IsEnabled {
		// False for null or any empty array, so it is not simply the opposite of IsDisabled.
		get { return cameras != null && cameras.Length > 0; }
	}
	
	// 입력 처리가 강제 On/Off되는지

	public bool isLockTC(){
		// Same result as IsDisabled.
		return IsDisabled();
	}

        /// <summary>
	/// Unlock the tc.
	/// </summary>
	public void unlockTC(){
		// Same as EnableInput.
		EnableInput();
	}
}
