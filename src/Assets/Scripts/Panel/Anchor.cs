/*
 * Component that only holds an AnchorType value on its GameObject.
 */
using UnityEngine;

public class Anchor : MonoBehaviour
{
    //Anchor类型
    public AnchorType anchorType;
}
