/*
 * Behaves as SaintMaizeHospital does: state 1 once checkpoint 2 is complete, otherwise a start
 * state of 0.
 */
using UnityEngine;

public class SaintMaizeGeneticsLab : SaintMaizeHospital {}
