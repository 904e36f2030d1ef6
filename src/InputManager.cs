/*
 * Turns the first touch, or the left mouse button when there are no touches, into per-frame state
 * that other code polls: press and release flags, the nearest object hit by a ray from the
 * assigned camera, its parent, drag distance and long-press target. Update runs each frame and
 * clears everything with Reset while a scene fade is active, while a camera shake runs on the same
 * camera, or when no camera is set. It returns early, keeping its old state, while a manager of
 * another kind holds a touched object. Subclasses pick their kind and camera.
 */
using UnityEngine;
using System;

public class InputManager : MonoBehaviour {

	public enum INPUT_TYPE
	{
		INPUT_TYPE_NONE			= 0,
		INPUT_TYPE_2D			= 1,
		INPUT_TYPE_3D			= 2,
		INPUT_TYPE_DIALOG		= 3,
		INPUT_TYPE_TUTORIAL		= 4,
		INPUT_TYPE_MAX			= 5,
	}

	/// <summary>
	/// Selects the branch of Update's switch; subclasses set it, as InputTutorialManager does in
	/// Awake.
	/// </summary>
	protected INPUT_TYPE		m_InputManagerType;

	public Camera				m_HitCheckCamera;
	/// <summary>
	/// -1 sets every bit, so rays hit all layers until SetupCamera copies a camera's culling mask.
	/// </summary>
	public LayerMask			m_RaycastLayerMask = (LayerMask)(-1);
	
	public bool					m_TouchInput;
	/// <summary>
	/// True only on the first frame of a press, because Update clears it every frame before
	/// sampling input.
	/// </summary>
	public bool					m_TouchInputTriger;
	public Vector3				m_TouchInputPos = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3				m_TouchInputPosWorld = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3				m_TouchInputPosWork;
	[HideInInspector]
	RaycastHit					m_RaycastHit = new RaycastHit();

	public GameObject			m_TouchObject;
	public Vector3				m_TouchObjectPos;
	public string				m_TouchObjectName;
	public GameObject			m_TouchObjectParent;
	public string				m_TouchObjectParentName;
	public GameObject			m_TouchObjectTriger;
	public GameObject			m_TouchObjectRelease;
	public bool					m_TouchObjectReleaseEqualTriger;
	
	public GameObject			m_LongPressObject;
	public string				m_LongPressObjectName;
	public GameObject			m_LongPressObjectParent;
	public string				m_LongPressObjectParentName;
	
	public float				m_TouchMoveDistance;
	public float				m_TouchMoveDistanceRelease;
	[HideInInspector]
	private float				m_LongPressDelta;
	Vector3						VECTOR_ZERO = new Vector3(0.0f, 0.0f, 0.0f);

	public bool					m_BackButonInput;
	/// <summary>
	/// True only on the frame Escape goes down, while m_BackButonInput stays true as long as it is
	/// held.
	/// </summary>
	public bool					m_BackButonInputTrigger;

	/// <summary>
	/// Copy of the press-start object. ResetTouchNone clears it but Reset does not, so it survives
	/// the Reset done on release and can be compared with the released object.
	/// </summary>
	GameObject					m_WorkTouchTriger;

	protected virtual void Awake () {
	}

	// Use this for initialization
	protected virtual void Start () {
		Reset();
	}

	protected virtual void OnDestroy() {
	}
	
	/// <summary>
	/// A null camera is ignored, so the previous camera and layer mask stay in use.
	/// </summary>
	public void SetupCamera(Camera cCamera)
	{
		if(cCamera == null)
		{
			return;
		}
		m_HitCheckCamera = cCamera;
		m_RaycastLayerMask = (LayerMask)cCamera.cullingMask;
	}

	public void Reset()
	{
		m_TouchObject				= null;
		m_TouchObjectName			= null;
		m_TouchObjectParent			= null;
		m_TouchObjectParentName		= null;
		m_TouchObjectRelease		= null;
		m_TouchObjectTriger			= null;
		
		m_LongPressObject			= null;
		m_LongPressObjectName		= null;
		m_LongPressObjectParent		= null;
		m_LongPressObjectParentName	= null;
		m_LongPressDelta			= 0.0f;
		m_TouchMoveDistance			= 0.0f;
		m_TouchMoveDistanceRelease  = 0.0f;
	}

	/// <summary>
	/// Used when the ray misses: unlike Reset it also drops m_WorkTouchTriger, but it leaves
	/// m_TouchObjectTriger and the press flags untouched.
	/// </summary>
	public void ResetTouchNone()
	{
		m_TouchObject				= null;
		m_TouchObjectName			= null;
		m_TouchObjectParent			= null;
		m_TouchObjectParentName		= null;
		m_TouchObjectRelease		= null;
		
		m_LongPressObject			= null;
		m_LongPressObjectName		= null;
		m_LongPressObjectParent		= null;
		m_LongPressObjectParentName	= null;
		m_LongPressDelta			= 0.0f;
		m_TouchMoveDistance			= 0.0f;
		m_TouchMoveDistanceRelease  = 0.0f;
		m_WorkTouchTriger			= null;
	}

	// Update is called once per frame
	public virtual void Update () {
		bool		bBackButonInput = false;
		int			iTouchCountWork;

		// While a scene fade runs, all touch state is cleared so no press is reported during the
		// fade.
		if(SceneFadeManager.Instance != null)
		{
			if(SceneFadeManager.Instance.ChkFadeCurrent() == true)
			{
				Reset();
				return;
			}
		}

		if(Input.GetKey(KeyCode.Escape))
		{
			bBackButonInput = true;
		}

		// Edge detection: the trigger is true only when the key is held now but was not held on
		// the previous frame.
		if(bBackButonInput == true)
		{
			if(m_BackButonInput == false)
			{
				m_BackButonInput = true;
				m_BackButonInputTrigger = true;
			}
			else
			{
				m_BackButonInput = true;
				m_BackButonInputTrigger = false;
			}
		}
		else
		{
			m_BackButonInput = false;
			m_BackButonInputTrigger = false;
		}
		
		// Each kind yields to the others: if another kind's manager exists and currently has a
		// touched object, this one returns at once and keeps its previous state.
		switch(m_InputManagerType)
		{
			case INPUT_TYPE.INPUT_TYPE_TUTORIAL:		// チュートリアル
			{
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_2D)
				{
					if(Input2DManager.Instance != null)
					{
						if(Input2DManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_3D)
				{
					if(Input3DManager.Instance != null)
					{
						if(Input3DManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_DIALOG)
				{
					if(InputDialogManager.Instance != null)
					{
						if(InputDialogManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				break;
			}
			
			case INPUT_TYPE.INPUT_TYPE_DIALOG:		// ダイアログ
			{
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_2D)
				{
					if(Input2DManager.Instance != null)
					{
						if(Input2DManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_3D)
				{
					if(Input3DManager.Instance != null)
					{
						if(Input3DManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_TUTORIAL)
				{
					if(InputTutorialManager.Instance != null)
					{
						if(InputTutorialManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				break;
			}

			case INPUT_TYPE.INPUT_TYPE_2D:		// 2D
			{
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_DIALOG)
				{
					if(InputDialogManager.Instance != null)
					{
						if(InputDialogManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_3D)
				{
					if(Input3DManager.Instance != null)
					{
						if(Input3DManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_TUTORIAL)
				{
					if(InputTutorialManager.Instance != null)
					{
						if(InputTutorialManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				break;
			}
			
			case INPUT_TYPE.INPUT_TYPE_3D:		// 3D
			{
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_DIALOG)
				{
					if(InputDialogManager.Instance != null)
					{
						if(InputDialogManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_2D)
				{
					if(Input2DManager.Instance)
					{
						if(Input2DManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				
				if(m_InputManagerType != INPUT_TYPE.INPUT_TYPE_TUTORIAL)
				{
					if(InputTutorialManager.Instance != null)
					{
						if(InputTutorialManager.Instance.m_TouchObject != null)
						{
							return ;
						}
					}
				}
				break;
			}
		}

		// Input is cleared while a shake runs on the same camera this manager raycasts through.
		if(CameraShake3DManager.Instance != null)
		{
			if(CameraShake3DManager.Instance.m_CameraShakeActive == true)
			{
				if(CameraShake3DManager.Instance.m_Camera == m_HitCheckCamera)
				{
					Reset();
					return;
				}
			}
		}
		if(CameraShake2DManager.Instance != null)
		{
			if(CameraShake2DManager.Instance.m_CameraShakeActive == true)
			{
				if(CameraShake2DManager.Instance.m_Camera == m_HitCheckCamera)
				{
					Reset();
					return;
				}
			}
		}
		if(m_HitCheckCamera == null)
		{
			Reset();
			return;
		}

		// Previous frame's press flag and touched object, kept before the fields are overwritten;
		// they drive press-start detection and the release report.
		bool		bTouchInput = m_TouchInput;
		GameObject	TouchObject = m_TouchObject;

		// Per-frame outputs are cleared first so each holds only for the single frame it is set.
		m_TouchInput			= false;
		m_TouchInputTriger   	= false;
		m_TouchObjectRelease	= null;
		m_TouchMoveDistanceRelease			= 0.0f;

		bool		bTouch		= false;
	
		m_TouchInputPosWork = VECTOR_ZERO;

		// Only the first touch is read; the mouse button is a fallback used only when there are no
		// touches.
		iTouchCountWork = Input.touchCount;
		if(iTouchCountWork > 0)
		{
			Touch	cTouch;

			cTouch = Input.GetTouch(0);
			m_TouchInputPosWork = cTouch.position;
			bTouch = true;
			m_TouchInput = true;
			if(bTouchInput == true)
			{
				// Adds this frame's screen step, e.g. moving from (100,100) to (103,104) adds 5; a
				// new press restarts the sum at 0.
				m_TouchMoveDistance		+= Vector3.Magnitude(m_TouchInputPos - m_TouchInputPosWork);
			}
			else
			{
				m_TouchMoveDistance			= 0.0f;
			}
			m_TouchInputPos			= m_TouchInputPosWork;
			// ScreenToWorldPoint takes the position's z as the depth from the camera.
			m_TouchInputPosWorld  = m_HitCheckCamera.ScreenToWorldPoint(m_TouchInputPos);
		}
		else
		{
			if(Input.GetMouseButton(0) == true)
			{
				m_TouchInputPosWork = Input.mousePosition;
				bTouch = true;
				if(bTouchInput == true)
				{
					m_TouchMoveDistance		+= Vector3.Magnitude(m_TouchInputPos - m_TouchInputPosWork);
				}
				else
				{
					m_TouchMoveDistance			= 0.0f;
				}
				m_TouchInput = true;
				m_TouchInputPos			= m_TouchInputPosWork;
				m_TouchInputPosWorld  = m_HitCheckCamera.ScreenToWorldPoint(m_TouchInputPos);
			}
		}

		// Release: Reset clears everything, then the release distance and the last held object are
		// restored so callers can read them on this one frame.
		if(bTouch == false)
		{
			float fTouchMoveDistanceRelease = m_TouchMoveDistance;
			Reset();
			m_TouchMoveDistanceRelease			= fTouchMoveDistanceRelease;
			m_TouchObjectRelease				= TouchObject;

			// Tells whether the press ended on the same object it began on.
			if(m_TouchObjectRelease == m_WorkTouchTriger)
			{
				m_TouchObjectReleaseEqualTriger		= true;
			}
			else
			{
				m_TouchObjectReleaseEqualTriger		= false;
			}
				
			return;
		}
		if(bTouchInput == false)
		{
			m_TouchInputTriger  = true;
			// Cleared here and filled below only if the ray hits something on this first frame.
			m_TouchObjectTriger = null;
		}

		Ray		ray					= m_HitCheckCamera.ScreenPointToRay(m_TouchInputPosWork);
		// Ray length is the depth of the clip range, e.g. far 1000 and near 0.3 give 999.7.
		float	fMaxDistance		= m_HitCheckCamera.farClipPlane - m_HitCheckCamera.nearClipPlane;
		bool	bHit = false; 

		RaycastHit[]	RayHitWork;
		// The hits are not sorted, so the loop keeps the smallest distance; hits at 8 and 3 pick
		// 3.
		RayHitWork = Physics.RaycastAll(ray, fMaxDistance, (int) m_RaycastLayerMask);
		if(RayHitWork != null)
		{
			if(RayHitWork.Length > 0)
			{
				int		ii;
				for(ii = 0; ii < RayHitWork.Length; ii++)
				{
					if(RayHitWork[ii].collider == null)
					{
						continue;
					}
					if(RayHitWork[ii].collider.gameObject == null)
					{
						continue;
					}

					if(bHit == false)
					{
						m_RaycastHit = RayHitWork[ii];
					}
					else
					{
						if(m_RaycastHit.distance > RayHitWork[ii].distance)
						{
							m_RaycastHit = RayHitWork[ii];
						}
					}

					bHit = true; 
				}
			}
		}

		// Nothing under the press: object state is dropped, but m_TouchInput and the trigger flag
		// set above stay true for this frame.
		if(bHit == false)
		{
			ResetTouchNone();
			return;
		}

		GameObject TouchObjectGet = m_RaycastHit.collider.gameObject;

		// The long-press timer grows only while the same object stays hit; a new object, or the
		// first hit after a reset, restarts it at 0.
		if(TouchObjectGet.Equals(m_TouchObject) == true)
		{
			m_LongPressDelta	+= Time.deltaTime;
		}
		else
		{
			m_LongPressDelta	 = 0.0f;
		}

		m_TouchObject		 = TouchObjectGet;
		m_TouchObjectName	 = m_RaycastHit.collider.name;
		m_TouchObjectPos	 = m_RaycastHit.point;
		// Records the object hit on the press's first frame; if that frame missed, no trigger
		// object is kept for the rest of the press.
		if(m_TouchInputTriger == true)
		{
			m_TouchObjectTriger  = m_TouchObject;
			m_WorkTouchTriger = m_TouchObject;
		}
		

		// 親情報
		if(m_TouchObject.transform != null)
		{
			if(m_TouchObject.transform.parent != null)
			{
				if(m_TouchObject.transform.parent.gameObject != null)
				{
					m_TouchObjectParent		 = m_TouchObject.transform.parent.gameObject;
					m_TouchObjectParentName	 = m_TouchObjectParent.name;
				}
				else
				{
					m_TouchObjectParent		 = null;
					m_TouchObjectParentName	 = null;
				}
			}
			else
			{
				m_TouchObjectParent		 = null;
				m_TouchObjectParentName	 = null;
			}
		}
		else
		{
			m_TouchObjectParent		 = null;
			m_TouchObjectParentName	 = null;
		}

		// ロングタッチ判定
		if(m_LongPressDelta > 0.35f)
		{
			m_LongPressObject		 	  = m_TouchObject;
			m_LongPressObjectName		  = m_TouchObjectName;
			m_LongPressObjectParent		  = m_TouchObjectParent;
			m_LongPressObjectParentName	  = m_TouchObjectParentName;
		}
		else
		{
			m_LongPressObject		 	  = null;
			m_LongPressObjectName		  = null;
			m_LongPressObjectParent		  = null;
			m_LongPressObjectParentName	  = null;
		}
	}
}
