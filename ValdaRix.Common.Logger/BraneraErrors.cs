/*
 * Holds a flat set of negative integer warning codes and turns any code into a readable message.
 * Each named code below -1000 sits at a fixed offset from WAR_BASE_GENERAL, and MessageForCode
 * uses that offset, minus one, as the index into the static _warningText array. The order of the
 * constants and the order of the strings must therefore stay in lockstep. Zero is handled on its
 * own, and anything outside the range that _WarningTextCount allows falls back to a formatted text
 * carrying the raw number.
 */
using System.Collections.Generic;
using System.Linq;

//@since 2016-07-16

namespace ValdaRix.Common.Logger {
	/// <summary>
	/// Every code here is a public const, so its value is copied into each calling assembly at
	/// compile time. Renumbering a code means rebuilding every caller as well as keeping
	/// _warningText aligned with the new numbering.
	/// </summary>
	public class BraneraErrors {
		//
		// This is the error base.
		//
		public const int WAR_BASE_GENERAL				= -1000;
		/// <summary>
		/// MessageForCode tests for this value before the range check and returns "Success!". The
		/// formula alone could not reach it: 0 gives wndx = 0 - 1000 = -1000, which is outside
		/// 1..346, so without the explicit branch zero would get the generic text.
		/// </summary>
		public const int WAR_SUCCESS					= 0;
		//
		// Here come all the other BRANERA warning code.
		//
		public const int WAR_NO_MORE_DATA				= -1001;
		/// <summary>
		/// -1002 gives wndx 2 and reads _warningText[1]. The codes run with no gaps, which is what
		/// lets a plain subtraction stand in for a dictionary. A skipped or repeated number here
		/// would misalign every later message.
		/// </summary>
		public const int WAR_CONNECTION_REFUSED			= -1002;
		/// <summary>
		/// This code is separate from WAR_CONNECTION_TIMEDOUT (-1005). Per the array, this one
		/// covers a connect attempt that timed out before any connection existed, while -1005
		/// covers a timeout on a socket connection. Callers that react to timeouts must compare
		/// against both values.
		/// </summary>
		public const int WAR_SOCK_TIMEOUT				= -1003;
		/// <summary>
		/// -1004 gives wndx 4 and reads _warningText[3]. It is a different value from
		/// WAR_CONNECTION_ABORTED (-1027) and WAR_CONNECTION_RESET (-1030), so a switch that treats
		/// every lost connection alike needs one case for each of these codes.
		/// </summary>
		public const int WAR_CONNECTION_CLOSED			= -1004;
		public const int WAR_CONNECTION_TIMEDOUT		= -1005;
		/// <summary>
		/// -1006 gives wndx 6 and reads _warningText[5]. All codes here are below -1000, so a
		/// caller that tests for a negative return catches every one of them, but it also catches
		/// any unrelated negative value, which MessageForCode reports only with the generic text.
		/// </summary>
		public const int WAR_INVALID_COMMAND			= -1006;
		public const int WAR_SOCK_WOULD_NOT_BLOCK		= -1007;
		/// <summary>
		/// The text for this code mentions both file and path, but WAR_PATH_NOT_FOUND (-1010) is a
		/// separate code with its own string. A caller checking only -1008 will not match a -1010
		/// result.
		/// </summary>
		public const int WAR_FILE_NOT_FOUND				= -1008;
		public const int WAR_BUFFER_TOO_SMALL			= -1009;
		public const int WAR_PATH_NOT_FOUND				= -1010;
		/// <summary>
		/// -1011 gives wndx 11 and reads _warningText[10]. WAR_INVALID_PASSWORD (-1022, index 21)
		/// is a distinct, more specific code, so login handling that must report bad credentials
		/// needs to test both.
		/// </summary>
		public const int WAR_LOGIN_FAILED				= -1011;
		public const int WAR_IOCTL_FAILED				= -1012;
		public const int WAR_INCORRECT_FUNCTION			= -1013;
		public const int WAR_DEVICE_NOT_READY			= -1014;
		public const int WAR_CRC_ERROR					= -1015;
		public const int WAR_NO_MEDIA_IN_DRIVE			= -1016;
		public const int WAR_END_OF_MEDIA				= -1017;
		public const int WAR_NO_LABEL					= -1018;
		public const int WAR_MEDIA_OUT_OF_ORDER			= -1019;
		/// <summary>
		/// This is a general failure code, -1020, at index 19. The more specific
		/// WAR_OPERATION_FAILED_IN_SERVER (-1054), WAR_READ_OPERATION_FAILED (-1055) and
		/// WAR_WRITE_OPERATION_FAILED (-1056) are separate values, so a check for -1020 does not
		/// match them.
		/// </summary>
		public const int WAR_OPERATION_FAILED			= -1020;
		public const int WAR_SCSI_CHECK_CONDITION		= -1021;
		public const int WAR_INVALID_PASSWORD			= -1022;
		public const int WAR_FILE_NOT_READY				= -1023;
		/// <summary>
		/// -1024 gives wndx 24 and reads _warningText[23]. Other full conditions use their own
		/// codes, for example WAR_LIBRARY_IS_FULL (-1064), WAR_DISK_CACHE_FULL (-1239) and
		/// WAR_MIGRATION_SERVER_FULL (-1161), so each needs its own test.
		/// </summary>
		public const int WAR_DEVICE_FULL				= -1024;
		public const int WAR_TOO_MANY_SEMA_POSTS		= -1025;
		public const int WAR_NO_MEDIA_IN_LIBRARY		= -1026;
		public const int WAR_CONNECTION_ABORTED			= -1027;
		public const int WAR_DUPLICATE_RECORD			= -1028;
		public const int WAR_RECORD_NOT_FOUND			= -1029;
		/// <summary>
		/// The text for this code tells the caller to close the socket, and MessageForCode passes
		/// that instruction through unchanged. -1030 gives wndx 30, which reads _warningText[29].
		/// </summary>
		public const int WAR_CONNECTION_RESET			= -1030;
		public const int WAR_NO_EMPTY_DRIVE				= -1031;
		public const int WAR_NO_MIGRATION_INFO			= -1032;
		/// <summary>
		/// -1033 gives wndx 33 and reads _warningText[32]. WAR_LICENSE_EXPIRED (-1261) and
		/// WAR_FEATURE_NOT_LICENSED (-1174) are separate codes, so license checks that must catch
		/// every case need to compare against all three.
		/// </summary>
		public const int WAR_INVALID_LICENSE			= -1033;
		public const int WAR_SERVER_SHUTTING_DOWN		= -1034;
		public const int WAR_NO_IDLE_VOLUMES_IN_DRIVES	= -1035;
		public const int WAR_NO_AVAILABLE_DRIVE			= -1036;
		/// <summary>
		/// This is the last code before the first blank line: -1037 gives wndx 37 and reads
		/// _warningText[36]. The blank lines between groups of constants, and those in the array,
		/// are only visual. The numbering and the indexing run straight on.
		/// </summary>
		public const int WAR_DEVICE_REQUIRES_CLEANING	= -1037;
	
		/// <summary>
		/// -1038 gives wndx 38 and reads _warningText[37], continuing the previous run with no gap
		/// across the blank line above.
		/// </summary>
		public const int WAR_NOT_IMPLEMENTED			= -1038;
		public const int WAR_MEDIA_NOT_RECORDABLE		= -1039;
		public const int WAR_WRONG_MEDIA_TYPE			= -1040;
		/// <summary>
		/// -1041 and WAR_CANCEL_BY_USER (-1058) both describe a user stopping an operation but are
		/// distinct values. Code that handles user cancellation must test both, or it will treat
		/// one of them as a real failure.
		/// </summary>
		public const int WAR_OPERATION_ABORTED_BY_USER	= -1041;
		public const int WAR_OPERATION_TIMEOUT			= -1042;
		public const int WAR_INVALID_VALUE				= -1043;
		public const int WAR_OPERATION_ABANDONED		= -1044;
		public const int WAR_FILE_NOT_COPIED			= -1045;
		/// <summary>
		/// -1046 gives wndx 46 and reads _warningText[45]. This code is only a returned number, so
		/// nothing in MessageForCode relates it to a C# NullReferenceException.
		/// </summary>
		public const int WAR_NULL_POINTER				= -1046;
		public const int WAR_NOT_A_VALID_PATH			= -1047;
		public const int WAR_INVALID_HANDLE				= -1048;
		/// <summary>
		/// -1049 is one of three argument-related codes, alongside WAR_INVALID_ARGUMENTS (-1298)
		/// and WAR_INVALID_PARAMETER (-1343). Each has its own slot and text, so validation
		/// failures are only recognised in full when all three are compared.
		/// </summary>
		public const int WAR_INVALID_ARGUMENT			= -1049;
		public const int WAR_INVALID_ARGUMENT_VALUE		= -1050;
		public const int WAR_INTERNAL_ERROR				= -1051;
		public const int WAR_NO_MORE_MEMORY				= -1052;
		public const int WAR_NETWORK_FAILURE			= -1053;
		public const int WAR_OPERATION_FAILED_IN_SERVER	= -1054;
		public const int WAR_READ_OPERATION_FAILED		= -1055;
		public const int WAR_WRITE_OPERATION_FAILED		= -1056;
		/// <summary>
		/// This is the last code of its group: -1057 gives wndx 57 and reads _warningText[56].
		/// </summary>
		public const int WAR_NOT_ENOUGH_DATA			= -1057;
	
		/// <summary>
		/// -1058 gives wndx 58 and reads _warningText[57]. See WAR_OPERATION_ABORTED_BY_USER for
		/// the parallel code.
		/// </summary>
		public const int WAR_CANCEL_BY_USER				= -1058;
		public const int WAR_NO_MORE_VOLUMES			= -1059;
		public const int WAR_NO_IDLE_OR_AVAILABLE_DRIVE	= -1060;
		public const int WAR_DRIVE_BUSY_FOR_REQUEST		= -1061;
		public const int WAR_INCORRECT_VOLUME			= -1062;
		public const int WAR_TOO_MANY_HOPS				= -1063;
		public const int WAR_LIBRARY_IS_FULL			= -1064;
		public const int WAR_NO_REQUEST_TO_BE_PROCESSED	= -1065;
		public const int WAR_FILE_BEING_COPIED			= -1066;
		public const int WAR_FILE_ALREADY_COPIED		= -1067;
		public const int WAR_VOLUME_NOT_INITIALIZED		= -1068;
		/// <summary>
		/// -1069 gives wndx 69 and reads _warningText[68]. WAR_OPERATION_DISABLED (-1075) and
		/// WAR_DELETIONS_DISABLED (-1301) are separate disabled-state codes with their own strings.
		/// </summary>
		public const int WAR_DB_OPERATION_DISABLED		= -1069;
		public const int WAR_TOO_MANY_FILES_TO_RELOAD	= -1070;
		public const int WAR_NOTHING_TO_RELOAD			= -1071;
		public const int WAR_DUPLICATE_VOLUME			= -1072;
		public const int WAR_FILE_NEED_TO_BE_DUPLICATED	= -1073;
		public const int WAR_CONFIG_RECORD_MISSING		= -1074;
		public const int WAR_OPERATION_DISABLED			= -1075;
		public const int WAR_LICENSED_CAPACITY_EXCEEDED	= -1076;
		public const int WAR_INVALID_PRODUCT_NAME		= -1077;
		/// <summary>
		/// -1078 gives wndx 78 and reads _warningText[77]. WAR_DIGEST_MISMATCH (-1264) and
		/// WAR_NULL_CHECKSUM (-1225) are different codes for related integrity results, so
		/// integrity checks may need to compare against each.
		/// </summary>
		public const int WAR_CHECKSUM_MISMATCH			= -1078;
		public const int WAR_BITFILE_TRAILER_MISSING	= -1079;
		public const int WAR_BITFILE_IN_USE				= -1080;
		/// <summary>
		/// -1081 gives wndx 81 and reads _warningText[80]. Per the array this code means a
		/// zero-length bitfile. It is distinct from WAR_INVALID_BITFILE_SIZE (-1120), whose text is
		/// for a bitfile that is too small.
		/// </summary>
		public const int WAR_EMPTY_BITFILE				= -1081;
		public const int WAR_INVALID_MOVE				= -1082;
		public const int WAR_TREES_DO_NOT_MATCH			= -1083;
		public const int WAR_BITFILE_OFF_LINE			= -1084;
		public const int WAR_PICK_ERROR					= -1085;
		public const int WAR_INCONSISTENT_LIB_CACHE		= -1086;
		public const int WAR_SWAPPING_MEDIA_IN_LIBRARY	= -1087;
		public const int WAR_PORT_ALREADY_IN_USE		= -1088;
		public const int WAR_SOURCE_FOR_MOVE_EMPTY		= -1089;
		public const int WAR_DESTINATION_FOR_MOVE_FULL	= -1090;
		/// <summary>
		/// -1091 gives wndx 91 and reads _warningText[90]. WAR_MAILSLOT_EMPTY follows as -1092 at
		/// index 91, so the two mailslot states are adjacent but separate codes.
		/// </summary>
		public const int WAR_MAILSLOT_OPEN				= -1091;
		public const int WAR_MAILSLOT_EMPTY				= -1092;
		public const int WAR_NOT_A_FRESH_VOLUME			= -1093;
		public const int WAR_FILES_ARE_DIFFERENT		= -1094;
		public const int WAR_UNREDABLE_MEDIA			= -1095;
		public const int WAR_PRINTER_FAILURE			= -1096;
		public const int WAR_SCSI_FAILURE				= -1097;
		public const int WAR_FORMAT_OPERATION_FAILED	= -1098;
		public const int WAR_IO_DEVICE_ERROR			= -1099;
		public const int WAR_OPEN_SERIAL_PORT_FAILED	= -1100;
		public const int WAR_DATABASE_QUERY_FAILED		= -1101;
		/// <summary>
		/// -1102 gives wndx 102 and reads _warningText[101]. The arithmetic stays linear all the
		/// way down, so any code here can be checked by hand the same way: negate it, subtract
		/// 1000, then subtract one more for the array index.
		/// </summary>
		public const int WAR_COULD_NOT_START_THREAD		= -1102;
		public const int WAR_DATABASE_OPERATION_FAILED	= -1103;
		public const int WAR_MOVE_MEDIA_OPERATION_FAILED = -1104;
		public const int WAR_SOCKET_FAILURE				= -1105;
		public const int WAR_ANOTHER_INSTANCE			= -1106;
		public const int WAR_TOOLKIT_ERROR				= -1107;
		public const int WAR_DEVICE_MALFUNCTION			= -1108;
		public const int WAR_API_CALL_FAILED			= -1109;
		public const int WAR_FILE_SYSTEM_ERROR			= -1110;
		public const int WAR_MISSING_ENVIRONMENT_VARIABLE = -1111;
		public const int WAR_VOLUME_UNLOAD_FAILED		= -1112;
		public const int WAR_VOLUME_LOAD_FAILED			= -1113;
		public const int WAR_FTP_FAILURE				= -1114;
		public const int WAR_CLOSE_SERIAL_PORT_FAILED	= -1115;
		public const int WAR_POSITION_MOVE_FAILED		= -1116;
		public const int WAR_SYSTEM_CONFIGURATION_ERROR	= -1117;
		public const int WAR_HARDWARE_MALFUNCTION		= -1118;
		public const int WAR_SYSTEM_CALL_FAILED			= -1119;
		/// <summary>
		/// -1120 gives wndx 120 and reads _warningText[119]. WAR_INVALID_SIZE (-1132) and
		/// WAR_BITFILE_TRAILER_TOO_SMALL (-1342) are other size-related codes with their own slots.
		/// </summary>
		public const int WAR_INVALID_BITFILE_SIZE		= -1120;
		/// <summary>
		/// -1121 gives wndx 121 and reads _warningText[120]. The codes that follow keep stepping by
		/// exactly one, whatever trailing comments sit on their lines.
		/// </summary>
		public const int WAR_DATA_EXCEEDED_VOLUME_CAPACITY	= -1121;
		public const int WAR_SOCK_BLOCK_CANCELLED				= -1122;		// issue3557
		public const int WAR_BURN_VOLUME_OPERATION_FAILED		= -1123;		// issue3539
		public const int WAR_NO_DATA_TO_PROCESS					= -1124;		// issue3556
		public const int WAR_NO_LIBRARIES_RUNNING				= -1125;		// issue3746

		/// <summary>
		/// -1126 gives wndx 126 and reads _warningText[125]. The blank line above breaks neither
		/// the numbering nor the array order.
		/// </summary>
		public const int WAR_FILE_EXISTS						= -1126;		// issue3324, issue3790
		public const int WAR_PICKER_NOT_FOUND					= -1127;		// issue3912
		public const int WAR_COULD_NOT_GET_MAC					= -1128;		// issue3918
		public const int WAR_VOLUME_BEEN_ALTERED				= -1129;		// issue3573
		public const int WAR_NO_MORE_FRESH_VOLUMES				= -1130;
		/// <summary>
		/// The text for this code is almost the same as the one for WAR_DONGLE_NOT_CONNECTED
		/// (-1294), but the numbers differ. A logged message alone may not show which code produced
		/// it, so comparisons must use the integer.
		/// </summary>
		public const int WAR_NO_DONGLE							= -1131;
		public const int WAR_INVALID_SIZE						= -1132;
		public const int WAR_SCSI_DRIVER_ISSUE					= -1133;		// issue4296
		public const int WAR_INVALID_REMOTE_ADDRESS				= -1134;
		public const int WAR_TRAY_MOVEMENT_ERROR				= -1135;		// issue4452
		public const int WAR_INK_ISSUE							= -1136;		// issue4453

		/// <summary>
		/// -1137 gives wndx 137 and reads _warningText[136], the first code after the blank line.
		/// </summary>
		public const int WAR_GROUPS_DO_NOT_MATCH				= -1137;		// since 2009-07-10
		public const int WAR_NOTHING_TO_BUFFER					= -1138;		// since 2010-05-12
		public const int WAR_BITFILE_NOT_DELETED				= -1139;		// since 2010-06-15
		/// <summary>
		/// The text for this code reports a connected dongle, yet the value is negative like every
		/// other code. MessageForCode gives it no special handling: -1140 gives wndx 140 and reads
		/// _warningText[139]. Only 0 is special-cased.
		/// </summary>
		public const int WAR_DONGLE_FOUND						= -1140;		// issue4833
		public const int WAR_ACCESS_DENIED						= -1141;
		public const int WAR_RETENTION_NOT_EXPIRED				= -1142;
		public const int WAR_SIZE_B_VOLUME_MISSING				= -1143;
		public const int WAR_COULD_NOT_KILL_PROCESS				= -1144;		// issue5108
		public const int WAR_PROCESS_FAILED_TO_START			= -1145;		// issue5108
		public const int WAR_PROCESS_FAILED_TO_STOP				= -1146;		// issue5108
		/// <summary>
		/// -1147 gives wndx 147 and reads _warningText[146].
		/// </summary>
		public const int WAR_INVALID_TAPE_POSITION				= -1147;
		public const int WAR_DAMAGED_VOLUME						= -1148;
		public const int WAR_BAD_FILE_DESCRIPTOR				= -1149;		// issue5375
		public const int WAR_SEEK_FAILED						= -1150;
		public const int WAR_CORRUPT_VOLUME						= -1151;
		public const int WAR_NO_NETWORK_CONNECTION				= -1152;
		public const int WAR_DATABASE_ACCESS_FAILED				= -1153;
		public const int WAR_PROCESS_IS_RUNNING					= -1154;
		public const int WAR_MOVE_FAILED_VOLUME_IN_DRIVE		= -1155;
		/// <summary>
		/// This is the last code of its group: -1156 gives wndx 156 and reads _warningText[155].
		/// </summary>
		public const int WAR_FILE_IN_USE						= -1156;
	
		/// <summary>
		/// -1157 gives wndx 157 and reads _warningText[156]. The trailing comments on nearby lines
		/// do not change the values, which keep counting down by one.
		/// </summary>
		public const int WAR_CENTERA_API_CALL_FAILED			= -1157;		// since 4.3 (BRANERA internal code)
		public const int WAR_SQL_SERVER_API_CALL_FAILED			= -1158;
		public const int WAR_NO_BURNER_AVAILABLE				= -1159;
		public const int WAR_HARDWARE_NOT_SUPPORTED				= -1160;		// since 4.0
		public const int WAR_MIGRATION_SERVER_FULL				= -1161;		// since 4.0
		public const int WAR_LIBRARY_NOT_READY					= -1162;		// since 3.9
		/// <summary>
		/// -1163 gives wndx 163 and reads _warningText[162], the end of a short group.
		/// </summary>
		public const int WAR_CACHE_WITH_BITFILE_NOT_FOUND		= -1163;

		/// <summary>
		/// -1164 gives wndx 164 and reads _warningText[163].
		/// </summary>
		public const int WAR_BITFILE_RELOADING					= -1164;
		public const int WAR_DRIVER_NOT_FOUND					= -1165;
		public const int WAR_ENTRY_POINT_NOT_FOUND				= -1166;
		/// <summary>
		/// -1167 gives wndx 167 and reads _warningText[166]. Per the array this code also covers
		/// blank or corrupt discs, so it is not the same as WAR_NO_VOLUME_IN_DRIVE (-1187) or
		/// WAR_NO_MEDIA_IN_DRIVE (-1016).
		/// </summary>
		public const int WAR_FRESH_VOLUME_IN_DRIVE				= -1167;
		public const int WAR_NOTHING_TO_LOCK_OR_UNLOCK			= -1168;
		public const int WAR_BITFILE_RELOADED					= -1169;
		public const int WAR_BITFILE_LOCKED						= -1170;
		public const int WAR_INCORRECT_BLOCK_SIZE				= -1171;
		public const int WAR_EVENT_NOT_RECEIVED					= -1172;
		/// <summary>
		/// This is the last code of its group: -1173 gives wndx 173 and reads _warningText[172].
		/// </summary>
		public const int WAR_DEVICE_NOT_CONNECTED				= -1173;

		/// <summary>
		/// -1174 gives wndx 174 and reads _warningText[173].
		/// </summary>
		public const int WAR_FEATURE_NOT_LICENSED				= -1174;
		public const int WAR_TOO_MANY_BITFILES_TO_PROCESS		= -1175;
		public const int WAR_NO_BITFILES_TO_PROCESS				= -1176;
		public const int WAR_SECURITY_COMPROMISE				= -1177;
		public const int WAR_BITFILE_TOO_BIG_FOR_VOLUME			= -1178;
		public const int WAR_TOO_MANY_ATTEMPTS					= -1179;
		public const int WAR_MEDIA_NOT_WRITABLE					= -1180;
		public const int WAR_COULD_NOT_EXTEND_DRIVE_TRAY		= -1181;
		/// <summary>
		/// -1182 gives wndx 182 and reads _warningText[181]. WAR_SERVER_SHUTTING_DOWN (-1034) is a
		/// separate shutdown code, so shutdown handling must test both.
		/// </summary>
		public const int WAR_SYSTEM_SHUTDOWN					= -1182;
		public const int WAR_ERROR_WHILE_BURNING_MEDIA			= -1183;
		public const int WAR_MEDIA_TYPE_NOT_SUPPORTED			= -1184;
		public const int WAR_COULD_NOT_RETRACT_DRIVE_TRAY		= -1185;
		public const int WAR_TOO_MANY_LOG_FILES					= -1186;
		public const int WAR_NO_VOLUME_IN_DRIVE					= -1187;
		public const int WAR_WAITING_FOR_USER_TO_MOVE_MEDIA		= -1188;
		public const int WAR_STAGING_DATA_TO_BURN				= -1189;
		public const int WAR_WRITE_TO_DRIVE_IN_PROGRESS			= -1190;
		public const int WAR_READ_FROM_DRIVE_IN_PROGRESS		= -1191;
		public const int WAR_ODBC_CALL_FAILED					= -1192;
		public const int WAR_MERGED_BITFILE_FULL				= -1193;
		public const int WAR_GUIDS_DO_NOT_MATCH					= -1194;
		public const int WAR_INVALID_DATE_TIME					= -1195;
		/// <summary>
		/// -1196 gives wndx 196 and reads _warningText[195].
		/// </summary>
		public const int WAR_GLOBAL_MUTEX_EXISTS				= -1196;
		public const int WAR_DECOMMISSIONED_CUSTOMER_STRING		= -1197;
		public const int WAR_NOT_ENOUGH_RESOURCES				= -1198;
		public const int WAR_INCONSISTENT_DATABASE_TABLE		= -1199;
		/// <summary>
		/// -1200 gives wndx 200 and reads _warningText[199]. Use the identifier exactly as it
		/// stands.
		/// </summary>
		public const int WAR_NOTING_TO_DUPLICATE				= -1200;
		public const int WAR_BIN_EMPTY							= -1201;
		public const int WAR_BIN_FULL							= -1202;
		/// <summary>
		/// -1203 gives wndx 203 and reads _warningText[202]. This named code is different from the
		/// generic fallback that MessageForCode produces for numbers it has no entry for.
		/// </summary>
		public const int WAR_UNKNOWN_STATUS						= -1203;
		public const int WAR_DID_NOT_GET_LOCK					= -1204;
		public const int WAR_CORRUPT_TAR_HEADER					= -1205;
		public const int WAR_DROP_ERROR							= -1206;
		public const int WAR_FOLDER_TAMPERED_WITH				= -1207;
		public const int WAR_VOLUME_NOT_IDLE					= -1208;
		public const int WAR_DEVICE_NOT_ON_LINE					= -1209;
		public const int WAR_PRINTER_OFF_LINE					= -1210;
		public const int WAR_IMAGE_OVERLAP						= -1211;
		public const int WAR_UNEXPECTED_VOLUME_LABEL			= -1212;
		public const int WAR_CACHE_NOT_AVAILABLE				= -1213;
		public const int WAR_TRANSFER_INCOMPLETE				= -1214;
		public const int WAR_INVALID_SOCKET_ADDRESS				= -1215;
		public const int WAR_GUID_NOT_FOUND						= -1216;
		/// <summary>
		/// -1217 gives wndx 217 and reads _warningText[216].
		/// </summary>
		public const int WAR_WORKER_THREADS_BUSY				= -1217;
		public const int WAR_OPERATION_COULD_NOT_BE_PERFORMED	= -1218;
		public const int WAR_DISK_CACHE_NOT_FOUND				= -1219;
		public const int WAR_UNEXPECTED_REQUEST_ID				= -1220;
		public const int WAR_INVALID_LIBRARY_ID					= -1221;
		/// <summary>
		/// -1222 gives wndx 222 and reads _warningText[221]. WAR_EOF (-1234) and
		/// WAR_END_OF_TAR_FILE (-1251) are separate end-of-data codes, so a loop that stops at end
		/// of input must compare against whichever one the called code returns.
		/// </summary>
		public const int WAR_END_OF_FILE						= -1222;
		public const int WAR_NETWORK_PATH_NOT_FOUND				= -1223;
		public const int WAR_HOST_UNREACHABLE					= -1224;
		public const int WAR_NULL_CHECKSUM						= -1225;
		public const int WAR_INVALID_FILE_NAME					= -1226;
		public const int WAR_CORRUPT_DONGLE						= -1227;
		/// <summary>
		/// -1228 gives wndx 228 and reads _warningText[227]. WAR_DIGEST_MISMATCH (-1264) is a
		/// different outcome with its own code.
		/// </summary>
		public const int WAR_SAME_DIGEST						= -1228;
		public const int WAR_INVALID_GUID						= -1229;
		public const int WAR_BITFILE_TRAILER_PRESENT			= -1230;
		public const int WAR_DR_FILE_MISSING					= -1231;
		public const int WAR_DOOR_OPEN							= -1232;
		public const int WAR_NO_BARCODE_ON_TAPE_VOLUME			= -1233;
		/// <summary>
		/// -1234 gives wndx 234 and reads _warningText[233]. See WAR_END_OF_FILE (-1222) for the
		/// other end-of-file code.
		/// </summary>
		public const int WAR_EOF								= -1234;
		public const int WAR_NOT_FAILOVER_CONFIG				= -1235;
		/// <summary>
		/// -1236 gives wndx 236 and reads _warningText[235]. WAR_BECOMING_FAILOVER_SLAVE sits two
		/// codes later, at -1238 and index 237, with WAR_IP_ADDRESS_IN_USE between them.
		/// </summary>
		public const int WAR_BECOMING_FAILOVER_MASTER			= -1236;
		public const int WAR_IP_ADDRESS_IN_USE					= -1237;
		public const int WAR_BECOMING_FAILOVER_SLAVE			= -1238;
		public const int WAR_DISK_CACHE_FULL					= -1239;
		public const int WAR_NOT_VALID_SOCKET					= -1240;
		public const int WAR_NOT_RTL_FILE						= -1241;
		public const int WAR_NO_COMPRESSION_SOFTWARE			= -1242;
		public const int WAR_START_OF_FILES_SECTION				= -1243;
		public const int WAR_DATE_TAMPERED_WITH					= -1244;
		public const int WAR_OPERATION_TOO_SLOW					= -1245;
		public const int WAR_INVALID_SQL_VERSION				= -1246;
		public const int WAR_FEATURE_NOT_SUPPORTED				= -1247;
		public const int WAR_MISSING_INK_CARTRIDGE				= -1248;
		public const int WAR_DATABASE_SERVER_NOT_AVAILABLE		= -1249;
		public const int WAR_INVALID_CUSTOMER_STRING			= -1250;
		public const int WAR_END_OF_TAR_FILE					= -1251;
		public const int WAR_PROCESS_KILLED						= -1252;
		public const int WAR_PROCESS_NOT_FOUND					= -1253;
		public const int WAR_SW_TOO_YOUNG						= -1254;
		public const int WAR_EMPTY_QUEUE						= -1255;
		public const int WAR_INCOMPATIBLE_VERSIONS				= -1256;
		/// <summary>
		/// -1257 gives wndx 257 and reads _warningText[256]. WAR_BURN_FAILED_RETURN_TO_INPUT
		/// (-1259) and WAR_BURN_VOLUME_OPERATION_FAILED (-1123) are other burn failure codes.
		/// </summary>
		public const int WAR_BURN_ATTEMPTS_EXCEEDED				= -1257;
		public const int WAR_BITFILE_NOT_FOUND					= -1258;
		public const int WAR_BURN_FAILED_RETURN_TO_INPUT		= -1259;
		public const int WAR_DONGLE_DISABLED					= -1260;
		public const int WAR_LICENSE_EXPIRED					= -1261;
		public const int WAR_DATABASE_NOT_OPEN					= -1262;
		public const int WAR_COLUMN_IN_DB_MISSING				= -1263;
		public const int WAR_DIGEST_MISMATCH					= -1264;
		public const int WAR_DATABASE_SHUTDOWN					= -1265;
		public const int WAR_MISSING_DATABASE_TABLE				= -1266;
		public const int WAR_DATABASE_CONSTRAINT_VIOLATION		= -1267;
		public const int WAR_NOT_ABLE_TO_CHANGE_IP				= -1268;
		public const int WAR_UNEXPECTED_TCP_IP_MASK				= -1269;
		public const int WAR_COULD_NOT_MOUNT_DRIVE				= -1270;
		public const int WAR_HSM_DRIVER_FAILURE					= -1271;
		public const int WAR_BITFILE_ROUTED						= -1272;
		public const int WAR_MISSING_STREAM						= -1273;
		public const int WAR_MISSING_DATA_SOURCE				= -1274;
		public const int WAR_ICAS_NOT_AVAILABLE					= -1275;
		public const int WAR_DONGLE_ISSUE						= -1276;
		/// <summary>
		/// -1277 gives wndx 277 and reads _warningText[276].
		/// </summary>
		public const int WAR_NEGATIVE_TIME_DIFF					= -1277;
		public const int WAR_NETWORK_PATH_DELETED				= -1278;
		public const int WAR_COULD_NOT_UNMOUT_DRIVE				= -1279;
		public const int WAR_COULD_NOT_OPEN_FILE				= -1280;
		public const int WAR_COULD_NOT_WRITE_METADATA			= -1281;
		public const int WAR_COULD_NOT_READ_METADATA			= -1282;
		public const int WAR_SEMAPHORE_TIMED_OUT				= -1283;
		public const int WAR_NETWORK_UNREACHABLE				= -1284;
		public const int WAR_STACKER_BUSY						= -1285;
		public const int WAR_CACHE_NOT_SPECIFIED				= -1286;
		public const int WAR_STUDY_FOLDERS_NOT_FOUND			= -1287;
		public const int WAR_ENCRYPTION_FAILED					= -1288;
		public const int WAR_DONGLE_NOT_PROGRAMMED				= -1289;
		/// <summary>
		/// -1290 gives wndx 290 and reads _warningText[289]. WAR_DEVICE_MALFUNCTION (-1108) and
		/// WAR_DEVICE_NOT_ON_LINE (-1209) are related but separate codes.
		/// </summary>
		public const int WAR_DEVICE_NOT_WORKING					= -1290;
		public const int WAR_DRIVE_LETTER_NOT_FOUND				= -1291;
		public const int WAR_GROUP_NOT_FOUND					= -1292;
		public const int WAR_SOCKET_SYSTEM_NOT_INIT				= -1293;
		/// <summary>
		/// -1294 gives wndx 294 and reads _warningText[293]. See WAR_NO_DONGLE (-1131) for the
		/// near-identical message under a different number.
		/// </summary>
		public const int WAR_DONGLE_NOT_CONNECTED				= -1294;
		public const int WAR_CORRUPT_DATA_STRUCTURE				= -1295;
		public const int WAR_WORK_NOT_POSTED					= -1296;
		public const int WAR_TOO_MANY_Q_ENTRIES					= -1297;
		/// <summary>
		/// -1298 gives wndx 298 and reads _warningText[297]. The only difference from
		/// WAR_INVALID_ARGUMENT (-1049) in name is the trailing S, so it is easy to use the wrong
		/// one. The values are 249 apart, and a comparison against one will not match the other.
		/// </summary>
		public const int WAR_INVALID_ARGUMENTS					= -1298;
		public const int WAR_INVALID_NETWORK_CONNECTION			= -1299;
		public const int WAR_SYSTEM_CALL_NOT_AVAILABLE			= -1300;
		public const int WAR_DELETIONS_DISABLED					= -1301;
		public const int WAR_INVALID_OPTION						= -1302;
		/// <summary>
		/// -1303 gives wndx 303 and reads _warningText[302]. WAR_NOT_IMPLEMENTED (-1038) and
		/// WAR_FEATURE_NOT_SUPPORTED (-1247) are separate "cannot do this" codes.
		/// </summary>
		public const int WAR_OPERATION_NOT_SUPPORTED			= -1303;
		public const int WAR_FUNCTION_OBSOLETE					= -1304;
		public const int WAR_SOCKET_ALREADY_BOUND				= -1305;
		public const int WAR_SOCKET_NOT_CONNECTED				= -1306;
		public const int WAR_LISTEN_NOT_CALLED					= -1307;
		/// <summary>
		/// -1308 gives wndx 308 and reads _warningText[307]. WAR_GUID_NOT_FOUND (-1216) is a
		/// different code for a missing GUID, so lookups by GUID may need to test both.
		/// </summary>
		public const int WAR_GUID_RECORD_NOT_FOUND				= -1308;
		public const int WAR_SEPARATE_METADATA					= -1309;
		public const int WAR_USER_ID_NAME_NOT_SPECIFIED			= -1310;
		public const int WAR_USER_NOT_LOGGED_ON					= -1311;
		public const int WAR_INVALID_MERGE_SIGNATURE			= -1312;
		public const int WAR_INCORRECT_NUMBER_OF_BITFILES		= -1313;
		public const int WAR_INVALID_SESSION_KEY				= -1314;
		public const int WAR_INVALID_USER_ID					= -1315;
		public const int WAR_INVALID_USER_NAME					= -1316;
		public const int WAR_INVALID_ARG_COUNT					= -1317;
		/// <summary>
		/// -1318 gives wndx 318 and reads _warningText[317]. WAR_FUNCTION_OBSOLETE (-1304) is a
		/// separate code with its own text.
		/// </summary>
		public const int WAR_FUNCTION_DEPRECATED				= -1318;
		public const int WAR_INVALID_OFFSET						= -1319;
		public const int WAR_INVALID_COUNT						= -1320;
		public const int WAR_DIGEST_AND_GUID_NOT_SPECIFIED		= -1321;
		public const int WAR_TYPES_DO_NOT_MATCH					= -1322;
		public const int WAR_FOUND_BITFILE_IN_CACHE				= -1323;
		public const int WAR_SOCKET_SHUTDOWN					= -1324;
		public const int WAR_INVALID_PORT						= -1325;
		public const int WAR_MSMQ_FAILURE						= -1326;
		public const int WAR_QUEUE_NOT_FOUND					= -1327;
		/// <summary>
		/// The text for this code describes a success, but the value is -1328, and MessageForCode
		/// does not treat it as WAR_SUCCESS. It gives wndx 328 and reads _warningText[327]. Callers
		/// that test for 0 to detect success will see this code as a warning.
		/// </summary>
		public const int WAR_ODBC_SUCCESS_WITH_INFO				= -1328;
		public const int WAR_CORRUPT_DISK_CACHE					= -1329;
		public const int WAR_PATH_TOO_LONG						= -1330;
		public const int WAR_LISTENING_SOCKET					= -1331;
		public const int WAR_INVALID_FLAG						= -1332;
		/// <summary>
		/// -1333 gives wndx 333 and reads _warningText[332].
		/// </summary>
		public const int WAR_MUTEX_IS_LOCKED					= -1333;
		public const int WAR_BITFILE_IN_STORE					= -1334;
		public const int WAR_INVALID_CHARACTER					= -1335;
		public const int WAR_DBMS_NOT_SUPPORTED					= -1336;
		public const int WAR_TOO_MANY_SOCKETS					= -1337;
		public const int WAR_INVALID_TCP_IP						= -1338;
		public const int WAR_BITFILE_ENCRYPTED					= -1339;
		public const int WAR_BITFILE_UNENCRYPTED				= -1340;
		/// <summary>
		/// -1341 gives wndx 341 and reads _warningText[340]. WAR_MERGED_BITFILE_FULL (-1193) is the
		/// separate code for a merged bitfile with no room left.
		/// </summary>
		public const int WAR_MERGED_BITFILE						= -1341;
		public const int WAR_BITFILE_TRAILER_TOO_SMALL			= -1342;
		public const int WAR_INVALID_PARAMETER					= -1343;
		public const int WAR_BUFFER_COMPARE_FAILURE				= -1344;
		public const int WAR_FILE_COMPARE_FAILURE				= -1345;
		/// <summary>
		/// This is the highest code: -1346 gives wndx 346, which equals _WarningTextCount, and
		/// reads _warningText[345], which must be the final string. A new code needs three changes
		/// together: the value -1347, a string appended after the last entry, and the count raised
		/// to 347.
		/// </summary>
		public const int WAR_DSN_ARCHITECTURE_MISMATCH			= -1346;

		/// <summary>
		/// This is the upper bound the lookup accepts for wndx, and it matches the last code: 1346
		/// - 1000 = 346. It must not exceed the number of strings in _warningText, or a code in the
		/// gap would index past the array and throw IndexOutOfRangeException. If it is smaller, the
		/// newest codes get only the generic text.
		/// </summary>
		private const int _WarningTextCount = 346;

		// This list must match the#defines in errors.h because the array we are defining below is indexed by those numbers.
		static string[] _warningText = new string [] {
	/*	WAR_NO_MORE_DATA		*/			"No more data available / found",
	/*	WAR_CONNECTION_REFUSED	*/			"Socket connection refused",
	/*	WAR_SOCK_TIMEOUT		*/			"Attempt to connect timed out without establishing a connection",
	/*	WAR_CONNECTION_CLOSED	*/			"Socket connection gracefully closed by client",
	/*	WAR_CONNECTION_TIMEDOUT	*/			"Socket connection timed out",
	/*	WAR_INVALID_COMMAND		*/			"Invalid command",
	/*	WAR_SOCK_WOULD_NOT_BLOCK */			"The specified socket would not block",
	/*	WAR_FILE_NOT_FOUND		*/			"The specified file or path could NOT be found",
	/*	WAR_BUFFER_TOO_SMALL	*/			"The buffer is too small",
	/*	WAR_PATH_NOT_FOUND		*/			"The specified path could NOT be found",
	/*	WAR_LOGIN_FAILED		*/			"The login operation failed",
	/*	WAR_IOCTL_FAILED		*/			"IOCTL call failed",
	/*	WAR_INCORRECT_FUNCTION	*/			"Incorrect function",
	/*	WAR_DEVICE_NOT_READY	*/			"Device not ready",
	/*	WAR_CRC_ERROR			*/			"Cyclic Redundancy Check (CRC) error",
	/*	WAR_NO_MEDIA_IN_DRIVE	*/			"No media in drive",
	/*	WAR_END_OF_MEDIA		*/			"End Of Media (EOM)",
	/*	WAR_NO_LABEL			*/			"No label in media",
	/*	WAR_MEDIA_OUT_OF_ORDER	*/			"Media out of order in library",
	/*	WAR_OPERATION_FAILED	*/			"The operation failed",
	/*	WAR_SCSI_CHECK_CONDITION */			"SCSI check condition",
	/*	WAR_INVALID_PASSWORD	*/			"Invalid user name or password",
	/*	WAR_FILE_NOT_READY		*/			"File not ready",
	/*	WAR_DEVICE_FULL			*/			"The device is full",
	/*	WAR_TOO_MANY_SEMA_POSTS	*/			"Too many posts to the semaphore",
	/*	WAR_NO_MEDIA_IN_LIBRARY	*/			"No more media in library or stacker",
	/*	WAR_CONNECTION_ABORTED	*/			"Socket connection aborted",
	/*	WAR_DUPLICATE_RECORD	*/			"Duplicate record",
	/*	WAR_RECORD_NOT_FOUND	*/			"Record not found",
	/*	WAR_CONNECTION_RESET	*/			"Socket connection reset by the remote side (caller should close socket)",
	/*	WAR_NO_EMPTY_DRIVE		*/			"No empty drives in library",
	/*	WAR_NO_MIGRATION_INFO	*/			"No migration information",
	/*	WAR_INVALID_LICENSE		*/			"Invalid OR expired BRANERA software license",
	/*	WAR_SERVER_SHUTTING_DOWN */			"Computer system shutting down",
	/*	WAR_NO_IDLE_VOLUMES_IN_DRIVES */	"No idle volume(s) in drive(s)",
	/*	WAR_NO_AVAILABLE_DRIVE	*/			"No drive(s) available",
	/*	WAR_DEVICE_REQUIRES_CLEANING */		"Drive requires cleaning",

	/*	WAR_NOT_IMPLEMENTED		*/			"Operation not implemented",
	/*	WAR_MEDIA_NOT_RECORDABLE 	*/ 		"Media NOT recordable",
	/*	WAR_WRONG_MEDIA_TYPE 	*/ 			"Unexpected media type",
	/*	WAR_OPERATION_ABORTED_BY_USER */ 	"Operation aborted by user",
	/*	WAR_OPERATION_TIMEOUT 	*/ 			"Operation timeout",
	/*	WAR_INVALID_VALUE 		*/ 			"Invalid value or value NOT supported yet",
	/*	WAR_OPERATION_ABANDONED */ 			"Operation abandoned",
	/*	WAR_FILE_NOT_COPIED */ 				"File not copied",
	/*	WAR_NULL_POINTER */ 				"NULL pointer",
	/*	WAR_NOT_A_VALID_PATH */ 			"Not a valid (incorrect syntax) file path",
	/*	WAR_INVALID_HANDLE */ 				"Invalid handle",
	/*	WAR_INVALID_ARGUMENT */ 			"Unexpected argument",
	/*	WAR_INVALID_ARGUMENT_VALUE */ 		"Unexpected argument value",
	/*	WAR_INTERNAL_ERROR */ 				"Internal issue. Check with technical support.",
	/*	WAR_NO_MORE_MEMORY */ 				"System out of memory",
	/*	WAR_NETWORK_FAILURE */ 				"Network related failure",
	/*	WAR_OPERATION_FAILED_IN_SERVER */	"Operation failed on server",
	/*	WAR_READ_OPERATION_FAILED */ 		"Read operation failed",
	/*	WAR_WRITE_OPERATION_FAILED */ 		"Write operation failed",
	/*	WAR_NOT_ENOUGH_DATA */ 				"Not enough data",

	/*	WAR_CANCEL_BY_USER */ 				"Operation cancelled by user",
	/*	WAR_NO_MORE_VOLUMES */ 				"No more volumes",
	/*	WAR_NO_IDLE_OR_AVAILABLE_DRIVE */ 	"No idle or available drive",
	/*	WAR_DRIVE_BUSY_FOR_REQUEST */ 		"Drive busy for pending request(s)",
	/*	WAR_INCORRECT_VOLUME */ 			"Incorrect volume",
	/*	WAR_TOO_MANY_HOPS */ 				"Bitfile request has hopped too many times",
	/*	WAR_LIBRARY_IS_FULL */ 				"No more free space in automated library",
	/*	WAR_NO_REQUEST_TO_BE_PROCESSED */ 	"No request found to process",
	/*	WAR_FILE_BEING_COPIED */ 			"File being copied",
	/*	WAR_FILE_ALREADY_COPIED */ 			"File already copied",
	/*	WAR_VOLUME_NOT_INITIALIZED */ 		"Volume NOT initialized",
	/*	WAR_DB_OPERATION_DISABLED */ 		"Database operation disabled",
	/*	WAR_TOO_MANY_FILES_TO_RELOAD */ 		"Too many files to reload",
	/*	WAR_NOTHING_TO_RELOAD */ 			"No bitfiles found to reload",
	/*	WAR_DUPLICATE_VOLUME */ 			"This is a duplicate volume",
	/*	WAR_FILE_NEED_TO_BE_DUPLICATED */	"File need to be duplicated",
	/*	WAR_CONFIG_RECORD_MISSING */ 		"Missing configuration record in database",
	/*	WAR_OPERATION_DISABLED */ 			"Operation disabled",
	/*	WAR_LICENSED_CAPACITY_EXCEEDED */ 	"BRANERA licensed capacity exceeded",
	/*	WAR_INVALID_PRODUCT_NAME */ 		"Unexpected product name",
	/*	WAR_CHECKSUM_MISMATCH */ 			"Checksum mismatch",
	/*	WAR_BITFILE_TRAILER_MISSING */ 		"Bitfile does NOT have a bitfile trailer",
	/*	WAR_BITFILE_IN_USE */ 				"Bitfile in use",
	/*	WAR_EMPTY_BITFILE */ 				"Empty bitfile (size == 0)",
	/*	WAR_INVALID_MOVE */ 				"Unexpected move volume operation",
	/*	WAR_TREES_DO_NOT_MATCH */ 			"Trees do NOT match (files or folders missing)",
	/*	WAR_BITFILE_OFF_LINE */ 			"Bitfile off-line",
	/*	WAR_PICK_ERROR */ 					"Failed to pick disc (from bin, drive or tray)",
	/*	WAR_INCONSISTENT_LIB_CACHE */ 		"Inconsistent library cache",
	/*	WAR_SWAPPING_MEDIA_IN_LIBRARY */ 	"Swapping media in library",
	/*	WAR_PORT_ALREADY_IN_USE */ 			"Socket address (IP and port) already in use",
	/*	WAR_SOURCE_FOR_MOVE_EMPTY */ 		"Source for volume move empty",
	/*	WAR_DESTINATION_FOR_MOVE_FULL */ 	"Destination for move full",
	/*	WAR_MAILSLOT_OPEN */ 				"Mailslot in automated library is open",
	/*	WAR_MAILSLOT_EMPTY */ 				"No media in mailslot in automated library",
	/*	WAR_NOT_A_FRESH_VOLUME */ 			"Not a fresh volume",
	/*	WAR_FILES_ARE_DIFFERENT */ 			"Contents of the files are different",
	/*	WAR_UNREDABLE_MEDIA */ 				"Unreadable (damaged or fresh) media",
	/*	WAR_PRINTER_FAILURE */ 				"Printer related issue (extend / retract tray failed)",
	/*	WAR_SCSI_FAILURE */ 				"SCSI bus failure",
	/*	WAR_FORMAT_OPERATION_FAILED */ 		"Format volume operation failed",
	/*	WAR_IO_DEVICE_ERROR */ 				"Device (hardware) IO issue",
	/*	WAR_OPEN_SERIAL_PORT_FAILED */ 		"Could NOT open the serial port",
	/*	WAR_DATABASE_QUERY_FAILED */ 		"Database query failed",
	/*	WAR_COULD_NOT_START_THREAD */ 		"Could NOT start thread",
	/*	WAR_DATABASE_OPERATION_FAILED */ 	"Database operation failed",
	/*	WAR_MOVE_MEDIA_OPERATION_FAILED */	"Move media in automated library failed",
	/*	WAR_SOCKET_FAILURE */ 				"Socket related failure",
	/*	WAR_ANOTHER_INSTANCE */ 			"Another instance of the server is running",
	/*	WAR_TOOLKIT_ERROR */ 				"Error returned by toolkit function call",
	/*	WAR_DEVICE_MALFUNCTION */ 			"Device malfunction (please check hardware)",
	/*	WAR_API_CALL_FAILED */ 				"API call failed",
	/*	WAR_FILE_SYSTEM_ERROR */ 			"File system error",
	/*	WAR_MISSING_ENVIRONMENT_VARIABLE */ "Missing environment variable",
	/*	WAR_VOLUME_UNLOAD_FAILED */ 		"Could NOT unload volume from drive",
	/*	WAR_VOLUME_LOAD_FAILED */ 			"Could NOT load volume into drive",
	/*	WAR_FTP_FAILURE */ 					"FTP operation failed",
	/*	WAR_CLOSE_SERIAL_PORT_FAILED */ 	"Failed to close the serial port",
	/*	WAR_POSITION_MOVE_FAILED */ 		"Picker position movement failure",
	/*	WAR_SYSTEM_CONFIGURATION_ERROR*/	"The software might NOT be properly configured",
	/*	WAR_HARDWARE_MALFUNCTION */ 		"Hardware malfunction",
	/*	WAR_SYSTEM_CALL_FAILED */ 			"Operating System (OS) call failed",
	/*	WAR_INVALID_BITFILE_SIZE */ 		"Unexpected bitfile size (bitfile too small)",
	/*	WAR_DATA_EXCEEDED_VOLUME_CAPACITY */ "Size of data file exceeded volume capacity",
	/*	WAR_SOCK_BLOCK_CANCELLED */ 		"Blocking sockets call was canceled",
	/*	WAR_BURN_VOLUME_OPERATION_FAILED */	"Burn volume operation failed",
	/*	WAR_NO_DATA_TO_PROCESS */ 			"Did NOT find data to process",
	/*	WAR_NO_LIBRARIES_RUNNING */ 		"No libraries are running",
	/*	WAR_FILE_EXISTS */ 					"The specified file OR folder exists",
	/*	WAR_PICKER_NOT_FOUND */ 			"Picker for the specified automated library was NOT found",
	/*	WAR_COULD_NOT_GET_MAC */ 			"Could NOT get MAC from NIC",
	/*	WAR_VOLUME_BEEN_ALTERED */ 			"Volume for a file has been externally altered",
	/*	WAR_NO_MORE_FRESH_VOLUMES */ 		"NO more fresh volumes in automated library",
	/*	WAR_NO_DONGLE */ 					"BRANERA USB license dongle NOT connected",
	/*	WAR_INVALID_SIZE */ 				"Invalid size",
	/*	WAR_SCSI_DRIVER_ISSUE */ 			"SCSI driver interface issue",
	/*	WAR_INVALID_REMOTE_ADDRESS */ 		"Remote network address is NOT valid",
	/*	WAR_TRAY_MOVEMENT_ERROR */ 			"Tray movement issue",
	/*	WAR_INK_ISSUE */ 					"Ink level low OR ink cartridge malfunction",
	/*	WAR_GROUPS_DO_NOT_MATCH */ 			"Group and migration group do NOT match",
	/*	WAR_NOTHING_TO_BUFFER */ 			"No bitfiles to buffer",
	/*	WAR_BITFILE_NOT_DELETED */ 			"Bitfile NOT deleted",
	/*	WAR_DONGLE_FOUND */ 				"BRANERA license dongle connected to USB port",
	/*	WAR_ACCESS_DENIED */ 				"Access to the object was denied",
	/*	WAR_RETENTION_NOT_EXPIRED */ 		"Bitfile retention has NOT expired",
	/*	WAR_SIZE_B_VOLUME_MISSING */ 		"Missing side B volume ID",
	/*	WAR_COULD_NOT_KILL_PROCESS */ 		"Could NOT kill a process",
	/*	WAR_PROCESS_FAILED_TO_START */ 		"Process failed to start",
	/*	WAR_PROCESS_FAILED_TO_STOP */ 		"Process failed to stop",
	/*	WAR_INVALID_TAPE_POSITION */ 		"Invalid tape position",
	/*	WAR_DAMAGED_VOLUME */ 				"Damaged volume",
	/*	WAR_BAD_FILE_DESCRIPTOR */ 			"Bad file descriptor",
	/*	WAR_SEEK_FAILED */ 					"Seek into media failed",
	/*	WAR_CORRUPT_VOLUME */ 				"Volume format unknown or corrupted",
	/*	WAR_NO_NETWORK_CONNECTION */ 		"Network connection NOT detected",
	/*	WAR_DATABASE_ACCESS_FAILED */ 		"Could NOT access the database server",
	/*	WAR_PROCESS_IS_RUNNING */ 			"Attempted to start process but was already running",
	/*	WAR_MOVE_FAILED_VOLUME_IN_DRIVE */ 	"Move operation failed leaving volume in drive",
	/*	WAR_FILE_IN_USE */ 					"File in use; could not open it",

	/*	WAR_CENTERA_API_CALL_FAILED */ 		"Centera API call failed",
	/*	WAR_SQL_SERVER_API_CALL_FAILED */	"SQL Server API call failed",
	/*	WAR_NO_BURNER_AVAILABLE */			"No burner or write drive available",
	/*	WAR_HARDWARE_NOT_SUPPORTED*/		"Hardware NOT supported (please contact BRANERA)",
	/*	WAR_MIGRATION_SERVER_FULL*/		 	"Migration server is FULL",
	/*	WAR_LIBRARY_NOT_READY */			"Automated library off-line or NOT ready",
	/*	WAR_CACHE_WITH_BITFILE_NOT_FOUND*/	"Could NOT find disk cache holding the specified bitfile",

	/*	WAR_BITFILE_RELOADING */			"Bitfile being reloaded",
	/*	WAR_DRIVER_NOT_FOUND */			"Driver for drive NOT found",
	/*	WAR_ENTRY_POINT_NOT_FOUND */		"Entry point not found in specified DLL",
	/*	WAR_FRESH_VOLUME_IN_DRIVE */		"Blank, fresh or corrupt disc volume in drive",
	/*	WAR_NOTHING_TO_LOCK_OR_UNLOCK */	"No bitfiles to lock or unlock",
	/*	WAR_BITFILE_RELOADED */			"The specified bitfile has been reloaded",
	/*	WAR_BITFILE_LOCKED */				"The specified bitfile is locked",
	/*	WAR_INCORRECT_BLOCK_SIZE */		"Incorrect block size in media",
	/*	WAR_EVENT_NOT_RECEIVED */			"Notification event NOT received",
	/*	WAR_DEVICE_NOT_CONNECTED */		"The driver cannot connect to the device.",

	/*	WAR_FEATURE_NOT_LICENSED */		"Feature NOT licensed by BRANERA",
	/*	WAR_TOO_MANY_BITFILES_TO_PROCESS */"Found too many bitfiles to process",
	/*	WAR_NO_BITFILES_TO_PROCESS */		"No bitfile(s) found to process",
	/*	WAR_SECURITY_COMPROMISE */		"Possible attempt to compromise security",
	/*	WAR_BITFILE_TOO_BIG_FOR_VOLUME */	"Bitfile too large for available capacity in volume",
	/*	WAR_TOO_MANY_ATTEMPTS */			"Too many attempts on the specified operation",
	/*	WAR_MEDIA_NOT_WRITABLE */			"Volume in burner drive NOT writable or appendable",
	/*	WAR_COULD_NOT_EXTEND_DRIVE_TRAY */	"Could NOT extend drive tray; media might be STUCK in drive",
	/*	WAR_SYSTEM_SHUTDOWN */			"Servers (services) shutting down",
	/*	WAR_ERROR_WHILE_BURNING_MEDIA */	"Issue encountered while burning media",
	/*	WAR_MEDIA_TYPE_NOT_SUPPORTED*/		"Media type NOT supported for current operation",
	/*	WAR_COULD_NOT_RETRACT_DRIVE_TRAY */"Could NOT retract drive tray; media might be stuck",
	/*	WAR_TOO_MANY_LOG_FILES*/			"Too many log files for the day (message NOT logged)",
	/*	WAR_NO_VOLUME_IN_DRIVE*/			"No volume in drive OR drive tray extended",
	/*	WAR_WAITING_FOR_USER_TO_MOVE_MEDIA*/"Waiting for user to move media in OR out of drive",
	/*	WAR_STAGING_DATA_TO_BURN*/			"Staging data to write CD / DVD volume",
	/*	WAR_WRITE_TO_DRIVE_IN_PROGRESS*/	"Writing data to CD / DVD volume in drive",
	/*	WAR_READ_FROM_DRIVE_IN_PROGRESS*/	"Reading data from CD / DVD volume in drive",
	/*	WAR_ODBC_CALL_FAILED*/				"ODBC call failed",
	/*	WAR_MERGED_BITFILE_FULL*/			"Merged bitfile is full",
	/*	WAR_GUIDS_DO_NOT_MATCH*/			"Compared GUIDs do NOT match",
	/*	WAR_INVALID_DATE_TIME*/				"Invalid date and / or time value",
	/*	WAR_GLOBAL_MUTEX_EXISTS*/			"Global mutex found (possible duplicate process)",
	/*	WAR_DECOMMISSIONED_CUSTOMER_STRING*/"Decommissioned customer string",
	/*	WAR_NOT_ENOUGH_RESOURCES*/			"Not enough resources to start or complete operation",
	/*	WAR_INCONSISTENT_DATABASE_TABLE*/	"Inconsistent DRIVE_TBL or VOLUME_TBL database table",
	/*	WAR_NOTING_TO_DUPLICATE*/			"No bitfiles / volumes to duplicate",
	/*	WAR_BIN_EMPTY*/						"Source bin is empty",
	/*	WAR_BIN_FULL*/						"Destination bin is full",
	/*	WAR_UNKNOWN_STATUS*/				"Unknown or not supported status",
	/*	WAR_DID_NOT_GET_LOCK*/				"Not able to get the lock (operation time out)",
	/*	WAR_CORRUPT_TAR_HEADER*/			"Corrupt tar header on tape leading bitfile",
	/*	WAR_DROP_ERROR*/					"Failed to drop media (in bin or tray)",
	/*	WAR_FOLDER_TAMPERED_WITH*/			"Software distribution folder has been tampered with",
	/*	WAR_VOLUME_NOT_IDLE*/				"Volume NOT idle (volume busy)",
	/*	WAR_DEVICE_NOT_ON_LINE*/			"Device NOT on-line",
	/*	WAR_PRINTER_OFF_LINE*/				"Printer / Stacker off-line",
	/*	WAR_IMAGE_OVERLAP*/					"Images overlap",
	/*	WAR_UNEXPECTED_VOLUME_LABEL*/		"Unexpected volume label",
	/*	WAR_CACHE_NOT_AVAILABLE*/			"Disk cache NOT available / accessible",
	/*	WAR_TRANSFER_INCOMPLETE*/			"Data transfered incomplete",
	/*	WAR_INVALID_SOCKET_ADDRESS*/		"Unexpected socket address (cannot bind)",
	/*	WAR_GUID_NOT_FOUND*/				"The specifed GUID was NOT found in the CAS",
	/*	WAR_WORKER_THREADS_BUSY*/			"All worker threads in the pool are busy",
	/*	WAR_OPERATION_COULD_NOT_BE_PERFORMED*/"The requested operation could NOT be performed at this time.",
	/*	WAR_DISK_CACHE_NOT_FOUND*/			"The specified disk cache could NOT be found",
	/*	WAR_UNEXPECTED_REQUEST_ID*/			"Unexpected request ID in socket ACK",
	/*	WAR_INVALID_LIBRARY_ID*/			"Unexpected library ID",
	/*	WAR_END_OF_FILE*/					"Attempt to read past the end of file",
	/*	WAR_NETWORK_PATH_NOT_FOUND*/		"Network path NOT accesible (remote might be busy)",
	/*	WAR_HOST_UNREACHABLE*/				"Network cannot be reached from this host at this time",
	/*	WAR_NULL_CHECKSUM*/					"Null (0) checksum",
	/*	WAR_INVALID_FILE_NAME*/				"Unexpected file name OR file name format",
	/*	WAR_CORRUPT_DONGLE*/				"Data corrupted in license dongle",
	/*	WAR_SAME_DIGEST*/					"Specified digest alreay in the CAS",
	/*	WAR_INVALID_GUID*/					"Invalid GUID (invalid length or characters)",
	/*	WAR_BITFILE_TRAILER_PRESENT*/		"Bitfile has a bitfile trailer",
	/*	WAR_DR_FILE_MISSING*/				"Disaster Recovery configuration file NOT found",
	/*	WAR_DOOR_OPEN*/						"Cover OR door OR lid open in library OR stacker",
	/*	WAR_NO_BARCODE_ON_TAPE_VOLUME */	"Tape volume missing barcode",
	/*	WAR_EOF */							"End Of File",
	/*	WAR_NOT_FAILOVER_CONFIG */			"System NOT configured for failover",
	/*	WAR_BECOMING_FAILOVER_MASTER */		"Shutting down to become failover iCAS MASTER",
	/*	WAR_IP_ADDRESS_IN_USE */			"TCP / IP address already in use",
	/*	WAR_BECOMING_FAILOVER_SLAVE */		"Shutting down to become failover iCAS SLAVE",
	/*	WAR_DISK_CACHE_FULL */				"All configured disk caches are FULL (CWM >= HWM)",
	/*	WAR_NOT_VALID_SOCKET */				"Descriptor NOT a valid socket (system MIGHT be OUT of resources)",
	/*	WAR_NOT_RTL_FILE*/					"NOT an RTL file",
	/*	WAR_NO_COMPRESSION_SOFTWARE*/		"Software compression software NOT installed",
	/*	WAR_START_OF_FILES_SECTION*/		"Disaster Recovery (DR) start of FILES_SECTION",
	/*	WAR_DATE_TAMPERED_WITH*/			"System date tampered with (license dongle has been disabled)",
	/*	WAR_OPERATION_TOO_SLOW*/			"Operation is too slow (taking too much time)",
	/*	WAR_INVALID_SQL_VERSION*/			"Unexpected SQL Server version",
	/*	WAR_FEATURE_NOT_SUPPORTED*/			"Feature NOT supported on this platform",
	/*	WAR_MISSING_INK_CARTRIDGE*/			"Missing one (1) or more ink cartridge(s)",
	/*	WAR_DATABASE_SERVER_NOT_AVAILABLE*/ "Database server / engine NOT available",
	/*	WAR_INVALID_CUSTOMER_STRING*/		"Unexpected customer string",
	/*	WAR_END_OF_TAR_FILE*/				"End of tar arhive",
	/*	WAR_PROCESS_KILLED*/				"Process or server was killed",
	/*	WAR_PROCESS_NOT_FOUND*/				"Process or service NOT found",
	/*	WAR_SW_TOO_YOUNG*/					"Software NOT supported by current dongle",
	/*	WAR_EMPTY_QUEUE*/					"The specified list (queue) is EMPTY",
	/*	WAR_INCOMPATIBLE_VERSIONS*/			"Incompatible software versions detected",
	/*	WAR_BURN_ATTEMPTS_EXCEEDED*/		"Maximum number of consecutive failed burn attempts exceeded",
	/*	WAR_BITFILE_NOT_FOUND*/				"Bitfile could NOT be located",
	/*	WAR_BURN_FAILED_RETURN_TO_INPUT*/	"Disc burn operation failed",
	/*	WAR_DONGLE_DISABLED*/				"USB license dongle is NOT enabled",
	/*	WAR_LICENSE_EXPIRED*/				"BRANERA product license has OR is about to EXPIRE",
	/*	WAR_DATABASE_NOT_OPEN*/				"Database NOT open",
	/*	WAR_COLUMN_IN_DB_MISSING*/			"Column in database table missing",
	/*	WAR_DIGEST_MISMATCH*/				"MD5 digest mismatch",
	/*	WAR_DATABASE_SHUTDOWN*/				"Database engine shutting down",
	/*	WAR_MISSING_DATABASE_TABLE*/		"Missing database table",
	/*	WAR_DATABASE_CONSTRAINT_VIOLATION*/	"Database integrity constraint violation",
	/*	WAR_NOT_ABLE_TO_CHANGE_IP*/			"Not able to change our TCP/IP",
	/*	WAR_UNEXPECTED_TCP_IP_MASK*/		"Unexpected TCP/IP mask",
	/*	WAR_COULD_NOT_MOUNT_DRIVE*/			"Could not mount remote drive",
	/*	WAR_HSM_DRIVER_FAILURE*/			"HSMDriver filter failure",
	/*	WAR_BITFILE_ROUTED*/				"Bitfile has already been routed",
	/*	WAR_MISSING_STREAM*/				"Specified stream missing from file",
	/*	WAR_MISSING_DATA_SOURCE*/			"Database data source name NOT found ",
	/*	WAR_ICAS_NOT_AVAILABLE*/			"iCAS NOT available",
	/*	WAR_DONGLE_ISSUE*/					"Issue while accessing the USB license dongle",
	/*	WAR_NEGATIVE_TIME_DIFF*/			"Negative time difference (daylight savings fallback)",
	/*	WAR_NETWORK_PATH_DELETED*/			"Network path deleted",
	/*	WAR_COULD_NOT_UNMOUT_DRIVE*/		"Could not unmount remote drive",
	/*	WAR_COULD_NOT_OPEN_FILE*/			"Could NOT open file",
	/*	WAR_COULD_NOT_WRITE_METADATA*/		"Could NOT write metadata",
	/*	WAR_COULD_NOT_READ_METADATA*/		"Could NOT read metadata",
	/*	WAR_SEMAPHORE_TIMED_OUT*/			"Semaphore timeout period has expired",
	/*	WAR_NETWORK_UNREACHABLE*/			"Network location CANNOT be reached",
	/*	WAR_STACKER_BUSY*/					"Automated stacker BUSY",
	/*	WAR_CACHE_NOT_SPECIFIED*/			"Cache path NOT specified",
	/*	WAR_STUDY_FOLDERS_NOT_FOUND*/		"Folder(s) with studies NOT found",
	/*	WAR_ENCRYPTION_FAILED*/				"Encrypted bitfile transfer failed",
	/*	WAR_DONGLE_NOT_PROGRAMMED*/			"USB license dongle has NOT been programmed",
	/*	WAR_DEVICE_NOT_WORKING*/			"Attached device is NOT functioning",
	/*	WAR_DRIVE_LETTER_NOT_FOUND*/		"File system with specified drive letter NOT found",
	/*	WAR_GROUP_NOT_FOUND*/				"Specified Group ID NOT found",
	/*	WAR_SOCKET_SYSTEM_NOT_INIT*/		"Socket mechanism NOT initialized yet",
	/*	WAR_DONGLE_NOT_CONNECTED*/			"USB license dongle NOT connected",
	/*	WAR_CORRUPT_DATA_STRUCTURE*/		"Data structure appears to be corrupt",
	/*	WAR_WORK_NOT_POSTED*/				"Work NOT posted to pool of worker threads",
	/*	WAR_TOO_MANY_Q_ENTRIES*/			"Too many entries in the queue",
	/*	WAR_INVALID_ARGUMENTS*/				"Invalid arguments or argument buffer too small",
	/*	WAR_INVALID_NETWORK_CONNECTION*/	"Operation attempted on nonexistent connection",
	/*	WAR_SYSTEM_CALL_NOT_AVAILABLE*/		"Operating System call NOT available",
	/*	WAR_DELETIONS_DISABLED*/			"Bitfile deletions are DISABLED",
	/*	WAR_INVALID_OPTION*/				"INVALID option was specified",
	/*	WAR_OPERATION_NOT_SUPPORTED*/		"Operation NOT supported",
	/*	WAR_FUNCTION_OBSOLETE*/				"Function / Method has been OBSOLETED",
	/*	WAR_SOCKET_ALREADY_BOUND*/			"Socket already bound to an address",
	/*	WAR_SOCKET_NOT_CONNECTED*/			"Socket NOT connected",
	/*	WAR_LISTEN_NOT_CALLED*/				"Listen function not invoked prior to accept",
	/*	WAR_GUID_RECORD_NOT_FOUND*/			"Record for specified GUID not in the database",
	/*	WAR_SEPARATE_METADATA*/				"Bitfiles have separate metadata",
	/*	WAR_USER_ID_NAME_NOT_SPECIFIED*/	"User ID or name NOT specified",
	/*	WAR_USER_NOT_LOGGED_ON*/			"User NOT logged on",
	/*	WAR_INVALID_MERGE_SIGNATURE*/		"Incorrect merged bitfile signature",
	/*	WAR_INCORRECT_NUMBER_OF_BITFILES*/	"Incorrect number of bitfiles in merged bitfile",
	/*	WAR_INVALID_SESSION_KEY*/			"Invalid or non-matching session key",
	/*	WAR_INVALID_USER_ID*/				"Invalid or non-matching user ID",
	/*	WAR_INVALID_USER_NAME*/				"Invalid or non-matching user name",
	/*	WAR_INVALID_ARG_COUNT*/				"Invalid count of arguments",
	/*	WAR_FUNCTION_DEPRECATED*/			"Function / method / procedure has been deprecated",
	/*	WAR_INVALID_OFFSET*/				"Invalid offset",
	/*	WAR_INVALID_COUNT*/					"Invalid count",
	/*	WAR_DIGEST_AND_GUID_NOT_SPECIFIED*/	"Digest and GUID NOT specified",
	/*	WAR_TYPES_DO_NOT_MATCH*/			"Value types do NOT match",
	/*	WAR_FOUND_BITFILE_IN_CACHE*/		"Bitfile found in a disk cache",
	/*	WAR_SOCKET_SHUTDOWN*/				"Socket has been shutdown",
	/*	WAR_INVALID_PORT*/					"Unexpected TCP / IP port",
	/*	WAR_MSMQ_FAILURE*/					"MSMQ call failed",
	/*	WAR_QUEUE_NOT_FOUND*/				"Queue NOT found",
	/*	WAR_ODBC_SUCCESS_WITH_INFO*/		"ODBC call returned success with information",
	/*	WAR_CORRUPT_DISK_CACHE*/			"The specified disk cache is corrupt",
	/*	WAR_PATH_TOO_LONG*/					"The specified path is too long",
	/*	WAR_LISTENING_SOCKET*/				"The socket is a listening socket",
	/*	WAR_INVALID_FLAG*/					"Unexpected bitfile flag",
	/*	WAR_MUTEX_IS_LOCKED*/				"The mutex has been LOCKED for a while",
	/*	WAR_BITFILE_IN_STORE*/				"Bitfile already in the storage server",
	/*	WAR_INVALID_CHARACTER*/				"Invalid character in buffer",
	/*	WAR_DBMS_NOT_SUPPORTED*/			"DBMS version NOT supported",
	/*	WAR_TOO_MANY_SOCKETS*/				"Too many open sockets",
	/*	WAR_INVALID_TCP_IP*/				"Unexpected TCP / IP address",
	/*	WAR_BITFILE_ENCRYPTED*/				"Attempt to encrypt an encrypted bitfile",
	/*	WAR_BITFILE_UNENCRYPTED*/			"Attempt to unencrypt an unencrypted bitfile",
	/*	WAR_MERGED_BITFILE*/				"This is a MERGED bitfile",
	/*	WAR_BITFILE_TRAILER_TOO_SMALL*/		"Bitfile trailer (damaged) too small",
	/*	WAR_INVALID_PARAMETER*/				"Invalid parameter",
	/*	WAR_BUFFER_COMPARE_FAILURE*/		"Write-Read-Compare failed with buffer",
	/*	WAR_FILE_COMPARE_FAILURE*/			"Write-Read-Compare failed with file",
	/*	WAR_DSN_ARCHITECTURE_MISMATCH*/		"DSN architecture mismatch between Driver and Application"
	};// END string[] _warningText = new string [] {

		/// <summary>
		/// Returns the readable text for a warning code. WAR_SUCCESS (0) gives "Success!", and codes
		/// -1001 through -1346 map onto _warningText in order. Any other value gets the generic
		/// "BRANERA error: &lt;code&gt;" text, so this method never throws for an unknown code.
		/// </summary>
		public static string MessageForCode(int errorCode) {
			// The fallback text is built first, so any code outside the table returns it
			// unchanged; for example, 42 yields the generic text ending in 42. The formatting runs
			// on every call, even when a branch below replaces the result.
			string warningText = string.Format("BRANERA error: {0}", errorCode);
			// This converts a code into a 1-based table position: -1055 gives 1055 - 1000 = 55.
			// Positive codes give large negative values (5 gives -1005), codes from -1 to -999
			// give -999 up to -1, and -1000 gives 0, so all of them fail the range test. With C#'s
			// default unchecked arithmetic, int.MinValue negates to itself and adding -1000 wraps
			// to 2147482648, which fails the upper bound.
			int wndx = (-1 * errorCode) + WAR_BASE_GENERAL;

			// Zero is checked first because its wndx is -1000, which lies outside the table, so
			// without this branch it would get the generic text.
			if (errorCode == WAR_SUCCESS) {
				warningText = "Success!";
			} else if (wndx > 0 && wndx <= _WarningTextCount) {
				// The preceding test keeps wndx within 1..346, and subtracting one turns it into a
				// zero-based array index. For example, -1001 reads _warningText[0] and -1346 reads
				// _warningText[345].
				warningText = _warningText[wndx - 1];
			} 
			// The method returns a non-null string in every case: the formatted fallback,
			// "Success!" or one of the string literals in the table.
			return warningText;
		}
	}
}
