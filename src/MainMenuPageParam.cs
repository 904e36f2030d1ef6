/*
 * Plain data holder for a main menu page: bit flags for drawing and activating linker and header,
 * origin object references, and a sequence.
 */
using UnityEngine;
public class MainMenuPageParam
{
    public const int LINKER_DRAW = 0x2;
    public const int LINKER_ACTIVE = 0x4;
    public const int HEADER_DRAW = 0x8;
    public const int HEADER_ACTIVE = 0x10;
    /// <summary>
    /// Starts with no flag set; each constant above is a distinct bit, so several can be combined
    /// here with bitwise OR.
    /// </summary>
    public int m_LinkerState = 0x0;
    public bool m_RefreshResource = false;
    public string m_OriginGameObjectPath;
    public GameObject m_OriginGameObject;
    public System.Type m_OriginComponent;
    public GameObject m_GameObject;
    public MainMenuSeq m_MainMenuSeq;
}
