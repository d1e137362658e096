/*
 * Adds no members to ATriggerStayDetector and exists only as a distinct component type.
 */
using UnityEngine;

public class CarTriggerManager : ATriggerStayDetector
{

}
