/*
 * States of an item-mixing flow, from intro through item and slot selection to finished.
 */
using UnityEngine;

public enum ItemsMixerStates
{
    NONE,
   
    INTRO,
    SELECT_ITEM,
    TRANSITION_TO_SLOTS,
    SELECT_SLOT,
    IN_PROGRESS,
    FINISHED,
};
