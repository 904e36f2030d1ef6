/*
 * Switches registered components on or off depending on whether their object lies within a
 * scrolling panel's visible band. It is a plain class, so its owner calls Initialize first, then
 * Update with each scroll value, and OnDestroy to drop its references. Every other method returns
 * at once until Initialize has run with a non-null root. Components can be registered singly, by
 * array, or for a whole transform hierarchy.
 */
using UnityEngine;

/// <summary>
/// カテゴリ画面でパネル外のアイテムの演算を切る為のスクリプト
/// </summary>
public class UIDPCVisibleSwitch
{
    /// <summary>
    /// Added to half the object height, so components switch on slightly before the object reaches
    /// the panel edge and off slightly after it leaves.
    /// </summary>
    private const float ICON_MARGIN = 50;

    private Vector2             m_vObjectSizeHalf   = GlobalDefine.VECTOR_ZERO;
    private Vector2             m_vPanelSize        = GlobalDefine.VECTOR_ZERO;
    /// <summary>
    /// Registered components; may hold entries whose objects were destroyed, which Update prunes.
    /// </summary>
    private BetterList< MonoBehaviour > m_lComponent;
    private Transform           m_cObjectRoot;
    private bool                m_bInitialized;

    /// <summary>
    /// イニシャライズ
    /// </summary>
    /// <param name="cObjRoot">対象となるオブジェクトのルート</param>
    /// <param name="vObjectSize">対象オブジェクトのサイズ</param>
    /// <param name="vPanelSize">対象となるパネルのサイズ</param>
    public void Initialize( GameObject cObjRoot, ref Vector2 vObjectSize, ref Vector2 vPanelSize )
    {
        if (null == cObjRoot)
            return;

        m_cObjectRoot   = cObjRoot.transform;
        m_vObjectSizeHalf   = vObjectSize     * 0.5f;
        m_vPanelSize        = vPanelSize;
        m_lComponent        = new BetterList<MonoBehaviour>();
        m_bInitialized      = true;
    }
    /// <summary>
    /// ゲームオブジェクトが消える時の処理
    /// </summary>
    public void OnDestroy()
    {
        m_cObjectRoot = null;
        m_lComponent = null;
    }
    /// <summary>
    /// スクロールしたときに登録されているコンポーネントのチェックを行う
    /// </summary>
    /// <param name="fScroll">スクロールの値</param>
    public void Update( float fScroll )
    {
        if (!m_bInitialized)
            return;

        // The absolute vertical offset of the root serves as its position along the scroll axis.
        float fRootPos = Mathf.Abs(m_cObjectRoot.localPosition.y);

        float fObjectSize = (m_vObjectSizeHalf.y + ICON_MARGIN);

        float fPanelSize = m_vPanelSize.y;

        bool bIsEnabled = true;

        // Example: a root at y -400 with height 100 (half 50 plus margin 50 = 100) in a 300-high
        // panel stays enabled for scroll values 0 to 500, since 500 < fScroll or 300 > fScroll +
        // 300 disables it.
        if (fRootPos + fObjectSize < fScroll || fRootPos - fObjectSize > fScroll + fPanelSize)
            bIsEnabled = false;
        // Destroyed components compare equal to null in Unity; dropping leading ones lets the
        // first entry's enabled state stand for the whole list.
        while (0 < m_lComponent.size && null == m_lComponent[0])
            m_lComponent.RemoveAt(0);
        // Components are only touched when that state differs, so a steady scroll costs one
        // comparison; later nulls are removed during the walk, which is why i only advances past a
        // live entry.
        if (0 < m_lComponent.size && m_lComponent[0].enabled != bIsEnabled)
        {
            for (int i = 0; i < m_lComponent.size;)
            {
                if (null != m_lComponent[i])
                {
                    m_lComponent[i].enabled = bIsEnabled;
                    ++i;
                }
                else
                    m_lComponent.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// コンポーネントの登録
    /// </summary>
    /// <param name="cComponent">チェックしたいコンポーネント</param>
    public void RegistComponent( MonoBehaviour cComponent )
    {
        if (!m_bInitialized)
            return;
        if (null == cComponent)
            return;
        m_lComponent.Add(cComponent);
    }
    /// <summary>
    /// コンポーネントの登録
    /// </summary>
    /// <param name="acComponent">チェックしたいコンポーネントの配列</param>
    public void RegistComponent( MonoBehaviour[] acComponent )
    {
        if (!m_bInitialized)
            return;
        if (acComponent == null)
            return;
        int iSize = acComponent.Length;
        for (int i = 0; i < iSize; ++i)
        {
            // Unlike the single overload, entries are added without a null check; Update later
            // removes any null ones.
            m_lComponent.Add(acComponent[i]);
        }
    }
    /// <summary>
    /// コンポーネントの登録解除
    /// </summary>
    /// <param name="cComponent">チェックを解除するコンポーネント</param>
    public void UnRegistComponent( MonoBehaviour cComponent )
    {
        if (!m_bInitialized)
            return;
        if (null == cComponent)
            return;
        m_lComponent.Remove(cComponent);
    }
    /// <summary>
    /// コンポーネントの登録解除
    /// </summary>
    /// <param name="acComponent">チェックを解除するコンポーネントの配列</param>
    public void UnRegistComponent( MonoBehaviour[] acComponent )
    {
        if (!m_bInitialized)
            return;
        if (acComponent == null)
            return;
        int iSize = acComponent.Length;
        for (int i = 0; i < iSize; ++i)
            m_lComponent.Remove(acComponent[i]);
    }
    /// <summary>
    /// コンポーネントの登録
    /// </summary>
    /// <param name="cObj">チェックしたいコンポーネントを持つオブジェクト</param>
    public void RegistComponentRecursive(Transform cObj)
    {
        if (!m_bInitialized)
            return;
        if (null == cObj)
            return;

        // Each child's components are registered in this loop and again by the recursive call's
        // first step, so every descendant's components appear twice in the list.
        RegistComponent(cObj.GetComponents<MonoBehaviour>());
        Transform cChild = null;
        for (int i = 0, length = cObj.childCount; i < length; i++)
        {
            cChild =   cObj.GetChild(i);
            if (null == cChild)
                continue;
            RegistComponent(cChild.GetComponents<MonoBehaviour>());
            RegistComponentRecursive(cChild);
        }
    }
    /// <summary>
    /// コンポーネントの登録解除
    /// </summary>
    /// <param name="cObj">チェックを解除するコンポーネントを持つオブジェクト</param>
    public void UnRegistComponentRecursive(Transform cObj)
    {
        if (!m_bInitialized)
            return;
        if (null == cObj)
            return;
        // Mirrors RegistComponentRecursive step for step, so it issues one removal for each
        // addition made there.
        UnRegistComponent(cObj.GetComponents<MonoBehaviour>());
        Transform cChild = null;
        for (int i = 0, length = cObj.childCount; i < length; i++)
        {
            cChild = cObj.GetChild(i);
            if (null == cChild)
                continue;
            UnRegistComponent(cChild.GetComponents<MonoBehaviour>());
            UnRegistComponentRecursive(cChild);
        }
    }
}
