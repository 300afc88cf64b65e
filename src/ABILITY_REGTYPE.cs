/*
 * Enumerates five ability categories: none, melt, charm, all and all2.
 */
using UnityEngine;

public enum ABILITY_REGTYPE
{
	none,
	melt,
	charm,
	all,
	all2,
}
