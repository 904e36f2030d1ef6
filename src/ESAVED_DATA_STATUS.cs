/*
 * Save and load status codes from NONE at 0 through TIME_OUT_ERROR at 7.
 */
using UnityEngine;

public enum ESAVED_DATA_STATUS
{
	NONE		 = 0,
	DATA_DURING_SAVE,
	DATA_LOADING,
	DATA_SAVE_FAILED,
	DATA_LOAD_FAILED,
	DATA_SAVE_SUCCESS,
	DATA_LOAD_SUCCESS,
	TIME_OUT_ERROR,
}
