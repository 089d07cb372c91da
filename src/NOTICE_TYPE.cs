/*
 * Kinds of notice, numbered from 0: match, link and basic.
 */
using Defines;


public enum NOTICE_TYPE
{
	NoticeMatch = 0,
	NoticeLink,
	NoticeBasic,
}
