/*
 * Activates the object before sliding it in, and deactivates it once sliding out completes.
 */
using UnityEngine;

public class EntryExitEffectExecuterAuto : EntryExitEffectExecuter {
	
	public void SlideIn() {
		this.gameObject.SetActive(true);
		this.SetVisible(true, () => { });
	}
	
	public void SlideOut() {
		this.SetVisible(false, () => { this.gameObject.SetActive(false); });
	}

}
