/*
 * Holds a structure's metal and science production amounts as plain fields.
 */
using UnityEngine;

public class ProductionChunk : MonoBehaviour
{
    public int metalsProduction;
    public int scienceProduction;

}
