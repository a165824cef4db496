using System.Collections.Generic;

/// <summary>
/// Keeps the open popups, newest last. Drawing them is left to the UI.
/// </summary>
public static class PopupManager
{
	public static readonly List<PopupDataModel> openPopups = new List<PopupDataModel>();

	public static void ShowPopup(PopupDataModel popup)
	{
		openPopups.Add(popup);
		Log.Info("Popup: {0} - {1}", popup.title, popup.message);
	}

	public static void DestroyAllPopups()
	{
		openPopups.Clear();
	}
}
