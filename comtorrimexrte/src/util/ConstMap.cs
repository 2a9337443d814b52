/*
 * Builds a fixed, case-sensitive lookup from constant names to integer ids and answers queries by
 * name. The static constructor fills the table once, before the first call to GetConstMsgId, and
 * nothing in the class changes it afterwards, so every lookup sees the complete set of entries.
 * Unknown names are not mapped to a default; the lookup throws instead.
 */
using System.Collections.Generic;

namespace com.torrimex.rte.util
{
	/// <summary>
	/// Static, so the table is shared process-wide; there is no instance state and no way to add
	/// entries from outside the class.
	/// </summary>
	internal static class ConstMap
	{
		/// <summary>
		/// Uses the default string comparer, so keys match by exact, case-sensitive text:
		/// "str_err_num" finds nothing while "STR_ERR_NUM" finds 905.
		/// </summary>
		private static Dictionary<string, int> map = new Dictionary<string, int>();

		/// <summary>
		/// Runs once, on first access to the class, so callers never see a partly filled table.
		/// Every key here must be distinct: Dictionary.Add throws ArgumentException on a duplicate,
		/// which would escape the static constructor as a TypeInitializationException and leave
		/// ConstMap unusable for the rest of the process.
		/// </summary>
		static ConstMap()
		{
			// Ids are listed in ascending order, but the order has no effect on lookup; it only
			// makes gaps and reused numbers easier to spot by eye.
			map.Add("STR_ERR_NUM", 905);
			map.Add("STR_ERR_DATE", 906);
			map.Add("STR_ERR_TIME", 907);
			map.Add("MONTHS_PTR", 908);
			map.Add("DAYS_PTR", 909);
			map.Add("STR_ERR_NEGETIVE", 910);
			map.Add("STR_RNG_TXT", 911);
			map.Add("EDT_ERR_STR_1", 912);
			// Ids are not contiguous (912 jumps to 936 here), so an id can never be derived from a
			// neighbouring entry by offset; each name must be looked up on its own.
			map.Add("STR_ERR_PIPE_CONNECTION", 936);
			map.Add("FMERROR_STR_BAD_NAME", 986);
			map.Add("FMERROR_STR_BAD_DAMAGED", 987);
			map.Add("FMERROR_STR_BAD_BADCREATE", 988);
			map.Add("FMERROR_STR_FILE_LOCKED", 989);
			map.Add("FMERROR_STR_BAD_UNEXPECTED", 990);
			map.Add("FMERROR_STR_BAD_SERVER_NOTFOUND", 991);
			map.Add("FMERROR_STR_BAD_SERVER_INIT_FAILED", 992);
			map.Add("FMERROR_STR_UNLOCKED", 993);
			map.Add("FMERROR_STR_BAD_DB_INIT_FAILED", 994);
			map.Add("FMERROR_STR_BAD_LOCK_OPEN", 995);
			map.Add("FMERROR_STR_BAD_BADOPEN", 996);
			map.Add("FMERROR_STR_BAD_BADDEF", 997);
			map.Add("FMERROR_STR_DUP_KEY", 998);
			map.Add("FMERROR_STR_COMM_LOADED", 999);
			map.Add("FMERROR_STR_COMM_CONNECT", 1000);
			map.Add("FMERROR_STR_READONLY", 1001);
			map.Add("FMERROR_STR_BAD_BADCLOSE", 1002);
			map.Add("FMERROR_STR_REC_LOCKED", 1003);
			map.Add("FMERROR_STR_TRANS_OPEN", 1004);
			map.Add("FMERROR_STR_COMMIT", 1005);
			map.Add("FMERROR_STR_ABORT", 1006);
			map.Add("FMERROR_STR_RSRC_LOCKED", 1007);
			map.Add("FMERROR_STR_NODEF", 1008);
			map.Add("FMERROR_STR_DEADLOCK", 1009);
			map.Add("FMERROR_STR_DB_PROT", 1010);
			map.Add("FMERROR_STR_OWNR_ALRDY_SET", 1011);
			map.Add("FMERROR_STR_INVALID_OWNR", 1012);
			map.Add("FMERROR_STR_CLR_OWNR_FAIL", 1013);
			map.Add("FMERROR_STR_NO_DATABASE", 1014);
			map.Add("FMERROR_STR_DBMS_ALTER_FAIL", 1015);
			map.Add("FMERROR_STR_TRANS_LOCK", 1016);
			map.Add("FMERROR_STR_EXTUSE_MULU_CNFLCT", 1017);
			map.Add("FMERROR_STR_DB_GW_VERSION_CNFLCT", 1018);
			map.Add("FMERROR_STR_DB_CANOT_REMOVE", 1019);
			map.Add("FMERROR_STR_DB_CANOT_RENAME", 1020);
			map.Add("FMERROR_STR_DB_BAD_SQL_CMD", 1021);
			map.Add("FMERROR_STR_REC_LOCKED_NOBUF", 1022);
			map.Add("FMERROR_STR_REOPEN", 1023);
			map.Add("FMERROR_STR_REC_LOCKED_NOW", 1024);
			map.Add("FMERROR_STR_DBMS_SORT_FAIL", 1025);
			map.Add("FMERROR_STR_NO_OLD_DATABASE_DBMS", 1026);
			map.Add("FMERROR_STR_BAD_LOGIN", 1027);
			map.Add("FMERROR_STR_ERR_EXEC_SQL", 1028);
			map.Add("FMERROR_STR_ERR_UPDATE_FAIL", 1029);
			map.Add("FMERROR_STR_ERR_INSERT_FAIL", 1030);
			map.Add("FMERROR_STR_ERR_DELETE_FAIL", 1031);
			map.Add("FMERROR_STR_PRINTER", 1032);
			map.Add("FMERROR_STR_FIL_NOT_EXIST", 1033);
			map.Add("FMERROR_STR_COMM_GWY_COMPTABILITY", 1034);
			map.Add("FMERROR_STR_CACHE_TOO_BIG", 1035);
			map.Add("FMERROR_STR_NO_ROWS_AFFECTED", 1036);
			map.Add("FMERROR_STR_TARGET_FILE_EXIST", 1037);
			map.Add("FMERROR_STR_FILE_IS_VIEW", 1038);
			map.Add("FMERROR_STR_DB_CANOT_COPY", 1039);
			map.Add("FMERROR_STR_HLP_NOT_EXIST", 1040);
			map.Add("FMERROR_STR_UNUSABLE_FILE", 1041);
			map.Add("FMERROR_STR_DB_BAD_QUERY", 1042);
			map.Add("FMERROR_STR_NO_HDLS", 1043);
			map.Add("FMERROR_STR_MAX_CONNS_REACHED", 1044);
			map.Add("FMERROR_STR_CONSTRAINT_FAIL", 1045);
			map.Add("FMERROR_STR_TRIGGER_FAIL", 1046);
			map.Add("FMERROR_STR_MODIFY_WITHIN_TRANS", 1047);
			map.Add("EXPTAB_TSK_MODE_RT", 1054);
			map.Add("EXPTAB_ERR_CALL_MAIN_PRG_1", 1062);
			map.Add("LOCATE_STR_ERR_EOF", 1067);
			map.Add("RT_STR_REC_NOTFOUND", 1071);
			map.Add("RT_STR_PRG_NOTFOUND", 1073);
			map.Add("RT_STR_NO_RECS_IN_RNG", 1076);
			map.Add("RT_STR_FLD_MUST_UPDATED", 1081);
			map.Add("RT_STR_TSK_NO_SCREEN", 1082);
			map.Add("RT_STR_CRSR_CANT_PARK", 1084);
			map.Add("RT_STR_MODE_NOTALLOWED", 1088);
			map.Add("RT_STR_NON_MODIFIABLE", 1099);
			map.Add("RT_STR_UPDATE_IN_QUERY", 1102);
			map.Add("RT_STR_LOAD_RES_FAIL", 1123);
			map.Add("RT_STR_NO_CREATE_ON_TREE", 1141);
			map.Add("TSKR_ERR_NOTEXIST_COMP", 1210);
			map.Add("TSK_ERR_BCSUBFORM_WRONG_EXP", 1211);
			map.Add("TSK_ERR_NESTED_BCSUBFORM", 1212);
			map.Add("TSK_ERR_CHANGE_CACHED_NESTED_BCSUBFORM", 1213);
			map.Add("TSK_ERR_SUBFORM_DSQL", 1214);
			map.Add("TSK_ERR_DSQL_SELECT_ONLY", 1215);
			map.Add("CSTIO_STR_ERR2", 1229);
			map.Add("CONFIRM_STR_DELETE", 1345);
			map.Add("CONFIRM_STR_CANCEL", 1346);
			map.Add("CONFIRM_STR_WINDOW_TITLE", 1358);
			map.Add("WARNING_STR_WINDOW_TITLE", 1359);
			map.Add("BRKTAB_STR_ERROR", 1647);
			map.Add("USRINP_STR_BADPASSW", 2343);
			map.Add("USRINP_STR_BADPASSW_WEBSERVER", 2344);
			map.Add("USRINP_STR_BADPASSW_PROXYSERVER", 2345);
			map.Add("CRF_STR_CONF_UPD", 2429);
			map.Add("MENU_STR_ERROR_ENABLE", 2722);
			map.Add("GUI_OK_BUTTON", 2963);
			map.Add("GUI_CANCEL_BUTTON", 2964);
			map.Add("BRKTAB_STOP_MODE_TITLE", 4422);
			map.Add("BRKTAB_STR_ERR_FORM", 4641);
			map.Add("BROWSER_OPT_INFO_SERVER_STR", 4999);
			map.Add("STR_ERR_PIC_J", 5148);
			map.Add("STR_ERR_PIC_S", 5149);
			map.Add("STR_ERR_PIC_T", 5150);
			map.Add("TASKRULE_STR_APPLICATION", 5298);
			map.Add("DITDEF_STR_ERR_WINDOW_TYPE", 5442);
			map.Add("DITDEF_STR_ERR_SUBFORM_PROG_PARALLEL", 5449);
			map.Add("DATEHEB_MONTH_STR", 5840);
			map.Add("DATEHEB_DOW_STR", 5841);
			map.Add("CHK_ERR_CALL_FROM_RICH_CLIENT", 5865);
			map.Add("RC_STR_F7_UNEXPECTED_ERR", 5902);
			map.Add("STR_ERR_MAX_VAR_SIZE", 5929);
			map.Add("STR_RC_RECENT_ACTIVITY_TOOLTIP_HDR", 5930);
			map.Add("STR_RC_RECENT_ACTIVITY_TIME_LBL", 5931);
			map.Add("STR_RC_RECENT_ACTIVITY_DATA_UNIT", 5932);
			map.Add("STR_RC_RECENT_ACTIVITY_TIME_UNIT", 5933);
			map.Add("STR_PAGE_LOADING_IN_PROGRESS", 5934);
			map.Add("STR_CANNOT_PARK", 5935);
			map.Add("STR_RESTART_SESSION", 5936);
			map.Add("STR_ERR_INACCESSIBLE_URL", 5937);
			map.Add("STR_ERR_SESSION_CLOSED", 5938);
			map.Add("STR_ERR_SESSION_CLOSED_INACTIVITY", 5939);
			map.Add("STR_MINUTES", 5940);
			map.Add("STR_HOURS", 5941);
			map.Add("STR_ERR_AUTHORIZATION_FAILURE", 5942);
			map.Add("STR_WARN_UNLOAD_TIMEOUT", 5943);
			map.Add("STR_WARN_PARALLEL_NOT_SUPPORTED", 5944);
			map.Add("DN_ERR_MDI_FRAME_ISNOT_OPENED", 6560);
			map.Add("ERR_CANNOT_HANDLE_RC_REQUEST", 6561);
			map.Add("STR_MDI_FRAME_MISMATCH", 6584);
			map.Add("CHK_ERR_OFFLINE_NOT_SUPPORT_FRAME_INTERFACE", 6603);
			map.Add("STR_USER_ID", 6612);
			map.Add("STR_PASSWORD", 6613);
			map.Add("STR_LOGON_PARAMETERS", 6614);
			map.Add("STR_LOGON_CAPTION", 6615);
			map.Add("STR_LOGON_INSTRUCTION", 6616);
			map.Add("STR_GENERIC_ERROR_MESSAGE", 6617);
			map.Add("STR_GENERIC_ERROR_CONNECTION_PROBLEM_TITLE", 6619);
			map.Add("STR_GENERIC_ERROR_CONNECTION_PROBLEM_MESSAGE", 6620);
			// This FMERROR_ name lies outside the 986 to 1047 run of the other FMERROR_ entries,
			// so group membership cannot be inferred from the id range.
			map.Add("FMERROR_STR_TRANS_OPEN_FAILED", 6621);
			map.Add("STR_ERR_CANNOT_CALL_OFFLINE_BYNAME_OR_BYEXP", 6622);
			map.Add("RT_STR_DELETE_MODE_WITHOUT_MAINSOURCE_NOTALLOWED", 6623);
			map.Add("RC_ERROR_INCOMPATIBLE_DATASOURCES", 6625);
			map.Add("RC_ERROR_INVALID_SOURCES", 6626);
			map.Add("RC_ERROR_OFFLINE_NEXT_EXECUTION_INVALID_SOURCES", 6627);
			// A new constant can be appended here; only its key string has to be unique for the
			// static constructor to complete.
			map.Add("RC_ERR_ANDROID_LOAD_FROM_URL", 6628);
		}

		/// <summary>
		/// Returns the id for an exact key with a single hash lookup, e.g.
		/// GetConstMsgId("STR_ERR_DATE") yields 906.
		/// </summary>
		public static int GetConstMsgId(string key)
		{
			// The indexer throws KeyNotFoundException for a name not in the table and
			// ArgumentNullException for a null key; there is no fallback value, so callers must
			// pass one of the names registered above.
			return map[key];
		}
	}
}
