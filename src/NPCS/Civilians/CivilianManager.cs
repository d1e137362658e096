/*
 * Specializes NPCManager for civilians without adding or overriding any members.
 */
using UnityEngine;

public class CivilianManager : NPCManager
{
}
