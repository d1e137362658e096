/*
 * Car type that adds nothing to DriveableCar.
 */
using UnityEngine;

public class DodgeNeon : DriveableCar {
}
