/// <summary>
/// Values handed from one scene to the next: how the map was left, the stage chosen on it, and
/// whether the character walks to the next stage.
/// </summary>
public class GlobalValue
{
	/// <summary>How the player came back to the map.</summary>
	public enum enumMapRetType
	{
		type_non,
		type_boot,
		type_fb_connect,
		type_close,
		type_clear,
		type_failed,
		type_retry,
		type_tutorial,
	}

	private static GlobalValue instance_;

	public static GlobalValue Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new GlobalValue();
			}
			return instance_;
		}
	}

	public enumMapRetType mapRetType = enumMapRetType.type_non;

	public int selectedStageID;

	public bool CharacterAnimation { get; set; }
}
