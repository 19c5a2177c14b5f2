/// <summary>
/// Kinds of popup, as the popupType ints CreatePopupItem switches on.
/// </summary>
public enum PopupType
{
	Message = 0,
	KeyItem = 1,
	SpareItem = 2,
	GimmickItem = 3,
	PrologueMessage = 4
}
