/*
 * Photon behaviour subclass with no members or callbacks of its own.
 */
using UnityEngine;

public class PlayerPhotonTest : Photon.PunBehaviour
{
}
