/// <summary>
/// Holds string identifiers for action events as compile-time constants, each "ac" plus a
/// three-digit number; the first twelve form four groups of three, one group per character, and the
/// thirteenth stands alone.
/// </summary>
public static class ActionEvent
{
	public const string ACT_EVENT_001 = "ac001"; //村長ワープ
	public const string ACT_EVENT_002 = "ac002"; //村長認識関連
	public const string ACT_EVENT_003 = "ac003"; //村長踊る関連
	public const string ACT_EVENT_004 = "ac004"; //老人ワープ
	public const string ACT_EVENT_005 = "ac005"; //老人認識関連
	public const string ACT_EVENT_006 = "ac006"; //老人踊る関連
	public const string ACT_EVENT_007 = "ac007"; //男ワープ
	public const string ACT_EVENT_008 = "ac008"; //男認識関連
	public const string ACT_EVENT_009 = "ac009"; //男踊る関連
	public const string ACT_EVENT_010 = "ac010"; //女ワープ
	public const string ACT_EVENT_011 = "ac011"; //女認識関連
	public const string ACT_EVENT_012 = "ac012"; //女踊る関連
	public const string ACT_EVENT_013 = "ac013"; //工場で保護依頼イベント
}
