/*
 * A passive trigger needs the count exactly, or at least.
 */
using UnityEngine;

//! パッシブスキルの発動判定：指定数ちょうどか、以上か
public enum ESKILLPASSIVE_JUDGE
{
	EQUAL = 0,
	UP,
}
