/// <summary>
/// キー・イベントNo.
/// </summary>
public static class KeyEvent
{
	/// <summary>
	/// These values are compile-time constants, so each is copied into any code that reads it when
	/// that code is compiled; an edited value takes effect elsewhere only after that code is
	/// rebuilt. This first entry breaks the "ke" plus three digits pattern with a lowercase tag.
	/// </summary>
	public const string KEY_EVENT_OP1  = "keop1";//OP1
	public const string KEY_EVENT_001  = "ke001";
	public const string KEY_EVENT_002  = "ke002";
	public const string KEY_EVENT_003  = "ke003";
	public const string KEY_EVENT_004  = "ke004";
	public const string KEY_EVENT_005  = "ke005";
	/// <summary>
	/// Entries with an "S" suffix share their number with a plain entry above, so ke005 and ke005S
	/// are separate keys; C# string equality with == is ordinal and case-sensitive, so the suffix
	/// and its capital must match exactly.
	/// </summary>
	public const string KEY_EVENT_005S = "ke005S";
	public const string KEY_EVENT_006  = "ke006";
	public const string KEY_EVENT_007  = "ke007";
	public const string KEY_EVENT_008  = "ke008";
	public const string KEY_EVENT_009  = "ke009";
	public const string KEY_EVENT_010  = "ke010";
	public const string KEY_EVENT_010S = "ke010S";
	public const string KEY_EVENT_011  = "ke011";
	public const string KEY_EVENT_011S = "ke011S";
	public const string KEY_EVENT_012  = "ke012";
	public const string KEY_EVENT_012S = "ke012S";
	public const string KEY_EVENT_013  = "ke013";
	public const string KEY_EVENT_013S = "ke013S";
	public const string KEY_EVENT_014  = "ke014";
	public const string KEY_EVENT_015  = "ke015";
	public const string KEY_EVENT_016  = "ke016";
	public const string KEY_EVENT_017  = "ke017";
	/// <summary>
	/// Numbers 018 to 020 come only in A, B and C variants, with no plain ke018, ke019 or ke020
	/// entry.
	/// </summary>
	public const string KEY_EVENT_018A = "ke018A";
	public const string KEY_EVENT_018B = "ke018B";
	public const string KEY_EVENT_018C = "ke018C";
	public const string KEY_EVENT_019A = "ke019A";
	public const string KEY_EVENT_019B = "ke019B";
	public const string KEY_EVENT_019C = "ke019C";
	public const string KEY_EVENT_020A = "ke020A";
	public const string KEY_EVENT_020B = "ke020B";
	public const string KEY_EVENT_020C = "ke020C";
	public const string KEY_EVENT_021  = "ke021";
	public const string KEY_EVENT_022  = "ke022";
	public const string KEY_EVENT_023  = "ke023";
	public const string KEY_EVENT_024  = "ke024";
	public const string KEY_EVENT_025  = "ke025";
	public const string KEY_EVENT_025S = "ke025S";
	public const string KEY_EVENT_026  = "ke026";
	public const string KEY_EVENT_026S = "ke026S";
	/// <summary>
	/// From here the numbering runs plain to 040 with no suffixed variants.
	/// </summary>
	public const string KEY_EVENT_027 = "ke027";
	public const string KEY_EVENT_028 = "ke028";
	public const string KEY_EVENT_029 = "ke029";
	public const string KEY_EVENT_030 = "ke030";
	public const string KEY_EVENT_031 = "ke031";
	public const string KEY_EVENT_032 = "ke032";
	public const string KEY_EVENT_033 = "ke033";
	public const string KEY_EVENT_034 = "ke034";
	public const string KEY_EVENT_035 = "ke035";
	public const string KEY_EVENT_036 = "ke036";
	public const string KEY_EVENT_037 = "ke037";
	public const string KEY_EVENT_038 = "ke038";
	public const string KEY_EVENT_039 = "ke039";
	public const string KEY_EVENT_040 = "ke040";
	/// <summary>
	/// Like the opening entry, this one uses a lowercase two-letter tag and a digit instead of a
	/// three-digit number.
	/// </summary>
	public const string KEY_EVENT_ED1 = "keed1";//ED1

	/// <summary>
	/// A second series with a capital M and two digits, 01 to 19; every value in the class is
	/// distinct, so no two constants name the same key.
	/// </summary>
	public const string KEY_EVENT_M01 = "keM01";
	public const string KEY_EVENT_M02 = "keM02";
	public const string KEY_EVENT_M03 = "keM03";
	public const string KEY_EVENT_M04 = "keM04";
	public const string KEY_EVENT_M05 = "keM05";
	public const string KEY_EVENT_M06 = "keM06";
	public const string KEY_EVENT_M07 = "keM07";
	public const string KEY_EVENT_M08 = "keM08";
	public const string KEY_EVENT_M09 = "keM09";
	public const string KEY_EVENT_M10 = "keM10";
	public const string KEY_EVENT_M11 = "keM11";
	public const string KEY_EVENT_M12 = "keM12";
	public const string KEY_EVENT_M13 = "keM13";
	public const string KEY_EVENT_M14 = "keM14";
	public const string KEY_EVENT_M15 = "keM15";
	public const string KEY_EVENT_M16 = "keM16";
	public const string KEY_EVENT_M17 = "keM17";
	public const string KEY_EVENT_M18 = "keM18";
	public const string KEY_EVENT_M19 = "keM19";
}
