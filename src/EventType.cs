/// <summary>
/// イベント種別
/// </summary>
public enum EventType
{
	/// <summary>
	/// Values are explicit; EVENT_NULL is 0, so default(EventType) means no target.
	/// </summary>
	EVENT_NULL          = 0,//ターゲットがない
	GET_ITEM            = 1,//アイテムを入手
	OBJECT_CHANGE_STATE = 2,//オブジェクトの見た目、テクスチャを変更
	MOVE_MAIN_ROOM      = 3,//メイン部屋から部屋を移動
	MOVE_SUB_ROOM       = 4,//サブ部屋に移動
	LOOK_SPARE          = 5,//スペア鏡のテキスト
	KEY_EVENT           = 6,//キーイベント
	ITEM_CHANGE_STATE   = 7,//アイテムの見た目、テクスチャを変更
	ITEM_SYNTHESIZE     = 8,//アイテムを合成
	ITEM_CHANGE_SELF    = 9,//アイテムが合成先を指定して合成
	OBJECT_ACTION       = 10,//オブジェクトを動かす。ドア開ける等
	ITEM_DISASSEMBLE    = 11,//アイテムを分解
	LOOK_GIMMICK        = 12,//スペア鏡のギミックテキスト
	DISPLAY_MESSAGE		= 13,//メッセージを表示
}
