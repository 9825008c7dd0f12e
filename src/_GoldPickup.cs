using UnityEngine;

public class _GoldPickup : MonoBehaviour 
{
	public AudioClip GoldSound;
	public int GoldValue = 1;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player")
		{
			GetComponent<AudioSource>().PlayOneShot(GoldSound);
		
			int gold = PlayerPrefs.GetInt("Currency");
			PlayerPrefs.SetInt ("Currency", gold + GoldValue);

			// Hiding the renderer and turning off the collider keeps the AudioSource alive so the
			// pickup sound can finish before the object is destroyed, and pays only once.
			GetComponent<Renderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
			
			DestroyObject(this.gameObject, GoldSound.length);
		}
	}
}
