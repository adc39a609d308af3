/*
 * Adds nothing to SaintMaizeGeneticsLab: state 1 once checkpoint 2 is complete, otherwise 0.
 */
using UnityEngine;

public class HiddenGeneticsFacility : SaintMaizeGeneticsLab {}
