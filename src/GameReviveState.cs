/*
 * Revive state with no members; it keeps only what the base state provides.
 */
using UnityEngine;

public class GameReviveState : ZennoMexState 
{
}
