/*
 * Lists the achievement sort orders; MAX equals 3, the number of orders.
 */
using UnityEngine;

public enum	ACHIEVEMENT_SORT_TYPE
{
	CLEAR			= 0,
	CHALLENGING		,

	ACQUIRED		,

	MAX				,
}
