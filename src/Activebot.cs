/*
 * Two static classes each hold the same five global bool flags, all false until assigned; nothing
 * here links the two sets.
 */
using UnityEngine;
public static class bbool {

	public static bool ghost;
	public static bool corpse;
	public static bool bear;
	public static bool facture;
	public static bool knight=false;

}

public static class Activebot {

	public static bool ghost;
	public static bool corpse;
	public static bool bear;
	public static bool facture;
	public static bool knight = false;

}
