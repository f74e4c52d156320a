using UnityEngine;

/// <summary>
/// Raised by the menus and the surgeries just before they load another scene.
/// </summary>
public class Exit : MonoBehaviour {
	public static bool stopAtLoading;
}
