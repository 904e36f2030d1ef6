/*
 * Fades the alpha of a single child sprite named "wall" in or out. Transition queues a mode, and
 * Update starts it only while idle, enables the wall and lerps its alpha over that mode's
 * duration. When the fade ends, the mode returns to IDLE and the wall stays enabled only if the
 * mode's finished flag is set. completeTransition is true only when no fade is running.
 * TransitionParam holds each mode's start alpha, end alpha, duration and final enabled state.
 */
using UnityEngine;

public class MainMenuTransition : MonoBehaviour
{
	public enum MODE
	{
		IDLE = 0,
		IN,
		OUT,
		MAX,
	}

	/// <summary>
	/// Index of the wall in the linker arrays, which LINKER_MAX sizes to one entry.
	/// </summary>
	const int LINKER_TRANSITION_WALL = 0;

	const int LINKER_MAX = 1;
	const float TIME_MAX = 1.0f;
	const float TIME_MIN = 0.0f;
	const float LERP_MAX = 1.0f;
	const float LERP_MIN = 0.0f;
	const float LERP_TIME = 0.1f;

	private MODE m_Mode;
	private MODE m_ModeReq;
	private float m_Time;
	private float m_TimeRatio;
	private TransitionParam[] m_TransitionParam;
	private GameObject[] m_ObjTransition = new GameObject[LINKER_MAX];
	private UISprite[] m_TexTransition = new UISprite[LINKER_MAX];

	public bool completeTransition
	{
		get
		{
			if(m_Mode != MODE.IDLE)
			{
				return false;
			}

			return true;
		}
	}

	private void Start()
	{
		m_Mode = MODE.IDLE;
		m_ModeReq = MODE.IDLE;

		m_ObjTransition[LINKER_TRANSITION_WALL] = UnityUtil.GetChildNode(this.gameObject, "wall");
		m_TexTransition[LINKER_TRANSITION_WALL] = m_ObjTransition[LINKER_TRANSITION_WALL].GetComponent<UISprite>();
		UnityUtil.SetObjectEnabled(m_ObjTransition[LINKER_TRANSITION_WALL], false);

		// Indexed by MODE: IN fades alpha from 1 to 0 and then disables the wall, and OUT fades it
		// from 0 to 1 and leaves it enabled.
		m_TransitionParam = new TransitionParam[(int)MODE.MAX];
		m_TransitionParam[(int)MODE.IDLE] = new TransitionParam(LERP_MIN, LERP_MIN, LERP_TIME, false);
		m_TransitionParam[(int)MODE.IN] = new TransitionParam(LERP_MAX, LERP_MIN, LERP_TIME, false);
		m_TransitionParam[(int)MODE.OUT] = new TransitionParam(LERP_MIN, LERP_MAX, LERP_TIME, true);
	}

	private void Update()
	{
		if(m_TexTransition == null)
		{
			return;
		}

		if(m_Mode == MODE.IDLE)
		{
			// A queued request is taken up only while idle, and the timer restarts from zero.
			if(m_ModeReq != MODE.IDLE)
			{
				m_Mode = m_ModeReq;
				m_ModeReq = MODE.IDLE;
				m_Time = TIME_MIN;
			}
		}
		else
		{
			TransitionParam transParam = m_TransitionParam[(int)m_Mode];

			if(transParam == null)
			{
				m_Mode = MODE.IDLE;
				m_Time = TIME_MIN;
			}
			else
			{
				if(m_Time <= TIME_MIN)
				{
					for(int i = 0; i < LINKER_MAX; i++)
					{
						UnityUtil.SetObjectEnabled(m_ObjTransition[i], true);
					}

					// The ratio turns elapsed seconds into a 0 to 1 lerp factor; with a time of
					// 0.1 the ratio is 10, so alpha is halfway after 0.05 seconds.
					m_TimeRatio = TIME_MAX / transParam.time;
				}

				m_Time += Time.deltaTime;
				float texLerp = Mathf.Lerp(transParam.min, transParam.max, m_Time * m_TimeRatio);

				for(int i = 0; i < LINKER_MAX; i++)
				{
					if(m_TexTransition[i] == null)
					{
						continue;
					}

					m_TexTransition[i].color = new Color(
						m_TexTransition[i].color.r, m_TexTransition[i].color.g, m_TexTransition[i].color.b, texLerp);
				}

				// Mathf.Lerp clamps its factor, so the frame that overshoots the duration still
				// writes exactly the end alpha.
				if(m_Time > transParam.time)
				{
					m_Mode = MODE.IDLE;
					m_Time = TIME_MIN;

					for(int i = 0; i < LINKER_MAX; i++)
					{
						UnityUtil.SetObjectEnabled(m_ObjTransition[i], transParam.finished);
					}
				}
			}
		}
	}

	/// <summary>
	/// Ignores IDLE and MAX, drops the call while another request is queued, and ignores a request
	/// for the mode already running.
	/// </summary>
	public void Transition(MODE mode)
	{
		if((mode == MODE.IDLE)
			|| (mode == MODE.MAX))
		{
			return;
		}

		if(m_ModeReq != MODE.IDLE)
		{
			return;
		}

		if(m_Mode == mode)
		{
			return;
		}

		m_ModeReq = mode;
	}
}

public class TransitionParam
{
	private float m_min;
	public float min
	{
		get
		{
			return m_min;
		}
		private set
		{

		}
	}

	private float m_max = 1.0f;
	public float max
	{
		get
		{
			return m_max;
		}
		private set
		{
			
		}
	}

	private float m_time = 1.0f;
	public float time
	{
		get
		{
			return m_time;
		}
		private set
		{
			
		}
	}

	private bool m_finished = false;
	public bool finished
	{
		get
		{
			return m_finished;
		}
		private set
		{
			
		}
	}

	/// <summary>
	/// Fade settings for one mode, fixed at construction.
	/// </summary>
	public TransitionParam(float min, float max, float time, bool finished)
	{
		this.m_min = min;
		this.m_max = max;
		this.m_finished = finished;

		// A duration of zero or less becomes one second, which keeps TIME_MAX / time finite in
		// Update.
		if(time <= 0.0f)
		{
			time = 1f;
		}
		this.m_time = time;
	}
}
