/*
 * Holds references to the result lines for armored and spiked bugs killed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ResultsList : MonoBehaviour
{
    public GameObject armoredBugsKilledLine;
    public GameObject spikedBugsKilledLine;


}
