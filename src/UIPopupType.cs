/// <summary>
/// Picks UIPopup's buttons: Dialog shows only Ok, Response shows Yes and No.
/// </summary>
public enum UIPopupType
{
	Dialog,
	Response
}
