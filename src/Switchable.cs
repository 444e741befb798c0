/*
 * Dims and disables an object whose colour matches the active filter: its sprites drop to 0.3
 * alpha and their box colliders become triggers, which the player's ground and wall rays ignore.
 * It polls ColorSwitcher.CurrentFilter each frame and reapplies only on change.
 */
using UnityEngine;

using Assets.GalvaTix.scripts;

public class Switchable : MonoBehaviour, Assets.GalvaTix.scripts.interfaces.Resettable {
	public ColorSwitcher.Filter myColor;
	public bool useChildren = false;
	private ColorSwitcher.Filter curFilter;
	SpriteRenderer[] renderers;

	// Use this for initialization
	void Start () {
		if(useChildren) {
			renderers = GetComponentsInChildren<SpriteRenderer>();
		}
		else {
			renderers = new SpriteRenderer[] {(SpriteRenderer)renderer};

		}
		Resetter.GetInstance().Register(this);
		switchColor();
	}
	
	// Update is called once per frame
	void Update () {
		if(curFilter != ColorSwitcher.CurrentFilter) {
			switchColor();
		}
	}

	private void switchColor() {
		curFilter = ColorSwitcher.CurrentFilter;
		bool filtered = curFilter == myColor;
		float alpha = filtered?0.3f : 1;
		foreach(SpriteRenderer l in renderers) {
			l.color = new Color(l.color.r, l.color.g, l.color.b, alpha);
			// Each renderer's object must carry a BoxCollider2D.
			l.GetComponent<BoxCollider2D>().isTrigger = filtered;
		}
	}

	public void Reset() {
		curFilter = ColorSwitcher.Filter.RED;
		switchColor();
	}
}
