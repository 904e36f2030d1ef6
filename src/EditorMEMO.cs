/*
 * Keeps a memo string that is serialized but hidden in the Inspector; at runtime Awake clears it,
 * disables the component and destroys it at once.
 */
using UnityEngine;

public class EditorMEMO : MonoBehaviour
{
    [SerializeField, HideInInspector] string mTextMemo = string.Empty;
	
	protected virtual void Awake() 
	{
		mTextMemo = string.Empty;

		// 無効.
		enabled = false;

		// 削除リクエスト.
		DestroyImmediate( this );
	}
	protected virtual void Start() {}
	
	public string text
	{
		get
		{
			return mTextMemo;
		}
		set
		{
			// Null and unchanged values are ignored, so this setter never stores null.
			if(value != null && mTextMemo != value)
			{
				mTextMemo = value;
			}
		}
	}

    public void Update()
    {
    }
}
