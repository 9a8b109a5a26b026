/*
 * When its option is toggled, swaps this menu item for its pieces: it activates them, moves them
 * under its own parent and then deactivates itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class BreakableMenuItem : MenuGeneric.MenuItem
{

	public List<GameObject> pieces = new List<GameObject>();

    protected override void OnOptionToggle(bool on)
    {
		base.OnOptionToggle (on);
		foreach(GameObject piece in pieces)
		{
			piece.SetActive(true);
			// Reparenting before the deactivation keeps the pieces active once this object is
			// turned off.
			piece.transform.parent = this.transform.parent;
		}
		gameObject.SetActive(false);
    }
}
