/*
 * Numbers the achievement list views from zero: quest, record and other, each followed by its
 * acquired variant.
 */
using ServerDataDefine;

public enum ACHIEVEMENT_LIST_TYPE : int
{
    ACHIEVEMENT_LIST_TYPE_QUEST				= 0,
    ACHIEVEMENT_LIST_TYPE_QUEST_ACQUIRED,
    ACHIEVEMENT_LIST_TYPE_RECORD,
    ACHIEVEMENT_LIST_TYPE_RECORD_ACQUIRED,
    ACHIEVEMENT_LIST_TYPE_OTHER,
    ACHIEVEMENT_LIST_TYPE_OTHER_ACQUIRED,
}
