/*
 * Defines three enum values for an AI driving state: normal, avoid and overtake.
 */
using UnityEngine;



public enum AI_State
{
    NORMAL,
    AVOID,
    OVERTAKE,
}
