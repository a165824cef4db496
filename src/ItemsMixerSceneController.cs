/*
 * An empty component class, declaring no fields, methods or Update.
 */
using UnityEngine;

public class ItemsMixerSceneController : MonoBehaviour
{
}
