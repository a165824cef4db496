/*
 * Base for mixer scene states; the default state sequence ends immediately.
 */
using UnityEngine;
using System.Collections;

public class ItemsMixerBaseState : MonoBehaviour
{
	public ItemsMixerSceneController ItemsMixer { get; set; }
	
	public virtual IEnumerator StartStateSequence()
	{ yield break; }
}
