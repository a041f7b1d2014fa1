using UnityEngine;

/// <summary>
/// One maze cell: its centre sprite, its four walls and what the cell holds.
/// </summary>
public class CellSC : MonoBehaviour
{
    public SpriteRenderer CenterSP;
    public GameObject Up, Dn, Le, Ri;
    public bool Exit, Key, Entrance;
}
