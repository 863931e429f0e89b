/*
 * Holds the static save slot key that Intro uses for ES2 saves.
 */
using UnityEngine;

public class MyGlobals  {

	public static string SaveSlot = "A_gre";



}
