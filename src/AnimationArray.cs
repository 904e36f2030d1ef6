/*
 * Plays one clip from the inspector list on this object's Animation, restarting it from the start;
 * a missing Animation, list or clip, or a bad index, does nothing.
 */
using UnityEngine;

/// <summary>
/// 番号指定で再生するアニメーションクリップ群
/// </summary>
public class AnimationArray : MonoBehaviour
{
	public AnimationClip[]	m_AnimationClip = null;

	/// <summary>再生中でも止めて、指定番号のクリップを頭から再生</summary>
	public void PlayForce(int nIndex)
	{
		Animation cAnim = gameObject.GetComponent<Animation>();
		if (cAnim == null || m_AnimationClip == null || nIndex < 0 || nIndex >= m_AnimationClip.Length || m_AnimationClip[nIndex] == null)
		{
			return;
		}
		cAnim.Stop();
		cAnim.clip = m_AnimationClip[nIndex];
		cAnim.Play();
	}
}
