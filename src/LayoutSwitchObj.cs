/*
 * Data for one layout switch: an ID defaulting to -1, the layout object and its instantiate flag,
 * and the origin object, path and component type.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Reflection;//リフレクションを使用する宣言
using UnityEngine;

public class LayoutSwitchObj
{	
	public int							m_LayoutID = -1;
	public bool							m_LayoutInstantiate;
	public GameObject					m_LayoutGameObj;
	
	public Type							m_OriginComponent;

	public GameObject					m_OriginObject;
	public string						m_OriginObjectPath;
	public GameObject					m_PrentObject;
	public LayoutSwitchSeq				m_LayoutSwitchSeq;
}
