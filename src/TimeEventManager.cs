using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 時限イベント管理：開催中のイベントID
/// An event is running while one of its rows has active 2, the user's group (or 0) and the
/// current time inside its window. Timings are by the hour, so the list is rebuilt when the hour
/// turns or when asked.
/// </summary>
public class TimeEventManager : Singleton<TimeEventManager>
{
	private List<uint>	m_EventActive		= new List<uint>();
	private bool		m_UpdateRequest		= true;
	private DateTime	m_UpdateTime;

	/// <summary>
	/// 開催状況の更新リクエスト
	/// </summary>
	public void TimeEventUpdateRequest()
	{
		m_UpdateRequest = true;
	}

	/// <summary>
	/// イベント開催中チェック（event_id 0 はイベント無し：常に有効）
	/// </summary>
	public bool ChkEventActive(uint unEventID)
	{
		if (unEventID == 0)
		{
			return true;
		}
		EventActiveUpdate();
		return m_EventActive.Contains(unEventID);
	}

	private void EventActiveUpdate()
	{
		if (Singleton<TimeManager>.Instance == null
		|| Singleton<MasterDataManager>.Instance == null
		|| Singleton<MasterDataManager>.Instance.m_MasterDataEvent == null)
		{
			return;
		}

		DateTime cNow = Singleton<TimeManager>.Instance.m_TimeNow;
		if (m_UpdateRequest == false && cNow.Date == m_UpdateTime.Date && cNow.Hour == m_UpdateTime.Hour)
		{
			return;
		}
		m_UpdateRequest = false;
		m_UpdateTime = cNow;
		m_EventActive.Clear();

		int nUserGroup = SystemUtil.GetUserGroup();
		MasterDataEvent[] acEvent = Singleton<MasterDataManager>.Instance.m_MasterDataEvent;
		for (int i = 0; i < acEvent.Length; i++)
		{
			MasterDataEvent cEvent = acEvent[i];
			if (cEvent == null || cEvent.active != 2)
			{
				continue;
			}
			if (cEvent.user_group != 0 && cEvent.user_group != nUserGroup)
			{
				continue;
			}
			if (Singleton<TimeManager>.Instance.CheckWithinTime(cEvent.timing_start, cEvent.timing_end) == false)
			{
				continue;
			}
			m_EventActive.Add(cEvent.event_id);
		}
	}
}
