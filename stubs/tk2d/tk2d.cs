// Stand-in for the 2D Toolkit components the boost panel writes to; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}
