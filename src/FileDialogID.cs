/// <summary>
/// String keys for dialog backgrounds, two outer frames and three buttons, each value spelled
/// exactly as its constant's name.
/// </summary>
public class FileDialogID
{
	public const string DIALOG_BG = "DIALOG_BG";
	public const string DIALOG_STR_BG = "DIALOG_STR_BG";
	public const string DIALOG_OUT_FRAME1 = "DIALOG_OUT_FRAME1";
	public const string DIALOG_OUT_FRAME2 = "DIALOG_OUT_FRAME2";
	public const string DIALOG_CONFIRMBTN = "DIALOG_CONFIRMBTN";
	public const string DIALOG_CANCELBTN = "DIALOG_CANCELBTN";
	public const string DIALOG_IKNOWBTN = "DIALOG_IKNOWBTN";
}
