/*
 * Only holds a NebulaColors reference assignable in the inspector.
 */
using UnityEngine;

//Currently unused
public class LerpMenuColor : MonoBehaviour
{
    public NebulaColors nebulaColors;
}
