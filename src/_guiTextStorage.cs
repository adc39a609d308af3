/*
 * Fills a static list of assignment texts on Awake. The pause menu reads it by the progress index,
 * so entry 0 is the first assignment and entry 3 the hospital stake-out.
 */
using System.Collections.Generic;
using UnityEngine;

public class _guiTextStorage : MonoBehaviour
{
    public static List<string> assigmentText = new List<string>();

    void Awake()
    {
        assigmentText.Add("Assignment:\r\nReport to Chief Dole at the station. Pickup your equipment.");
        assigmentText.Add("Assignment:\r\nInvestigate the Patch, find the missing officers.");
        assigmentText.Add("Return to the station, and report to Chief Dole.");
        assigmentText.Add("Assignment:\r\nStake out the hospital. Find the doctor.");
    }
}
