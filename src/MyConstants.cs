/// <summary>
/// Holds the string keys used with MyUtils to store settings and progress: sound, first launch,
/// no-ads, level, the selected character, and one flag per character name that the mini-games set
/// to true.
/// </summary>
public class MyConstants {
	public static readonly string KEY_SOUND 						= "keysound";
	public static readonly string SFX_KEY_SOUND 					= "SfxKeySound";
	public static readonly string KEY_IS_APP_LAUNCHED_FIRST_TIME 	= "isapplaunchedfirsttime";
	public static readonly string KEY_NO_ADS 						= "NoAds";
	public static readonly string LEVEL								= "Level";

	public static readonly string SELECTED_CHARACTER				= "SelectedCharacter";
	public static readonly string SMITH								= "Smith";
	public static readonly string JAMES								= "James";
	public static readonly string DIANA								= "Diana";
	public static readonly string JULIE 							= "Julie";
}
