/*
 * Opens the shop by loading the level named Shop through Application.LoadLevel.
 */
using UnityEngine;

public class TopBarController : Singleton<TopBarController>
{
	public void LoadShop()
	{
		Application.LoadLevel("Shop");
	}
}
