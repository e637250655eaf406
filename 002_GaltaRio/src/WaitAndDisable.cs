/*
 * Deactivates its GameObject waitTime seconds after each enable, through a coroutine started in
 * OnEnable.
 */
using UnityEngine;
using System.Collections;

public class WaitAndDisable : UnityEngine.MonoBehaviour{
	public float waitTime;
	
	void OnEnable(){
		StartCoroutine(_WaitAndDisable());
	}
	
	IEnumerator _WaitAndDisable(){
		yield return new WaitForSeconds(waitTime);
		this.gameObject.SetActive(false);
	}
	
	void OnDisable(){
		this.gameObject.SetActive(false);
	}
}
